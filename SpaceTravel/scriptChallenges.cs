/*
 * Builds the challenge screen from saved progress. ShowChallenges adds the stored upgrade counters
 * to base targets to word six goals. It shows each goal's icon as done or grayed from its saved
 * flag. When all six flags are set, it saves raised counters, zero flags, a zero play count and a
 * higher defence level, then reveals the button that returns to the menu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class scriptChallenges : MonoBehaviour {

	public Text[] txts;
	public Button btnUp;
	public Image[] imgs;
	public Sprite[] sprite;

	void Start(){
		// The return button stays hidden unless ShowChallenges finds all six challenges complete.
		btnUp.gameObject.SetActive(false);
		ShowChallenges();
	}

	public void ShowChallenges(){
		// Each target is a base plus a saved increment. PlayerPrefs.GetInt gives 0 for an absent
		// key, so a first run asks for 10, 2, 5, 600 and 10. With UPALL at 5, a and e become 15
		// and c becomes 10.
		int a=10+PlayerPrefs.GetInt("UPALL");
		int b=2+PlayerPrefs.GetInt("UPBOSS");
		int c=5+PlayerPrefs.GetInt("UPALL");
		int d=600+PlayerPrefs.GetInt("UPSCORE");
		int e=10+PlayerPrefs.GetInt("UPALL");
			txts[0].text="1) Get "+a.ToString()+" blue and "+a.ToString()+" red crystals in this travel.";
			txts[1].text="2) Get "+c.ToString()+" neutral crystals in this travel.";
			txts[2].text="3) Destroy "+b.ToString()+" enemy spaceships in this travel.";
			txts[3].text="4) Destroy "+c.ToString()+" asteroids while in Indestructible mode in this travel.";
			txts[4].text="5) Reach "+d.ToString()+" scores in this travel.";
			txts[5].text="6) Play "+e.ToString()+" travels. ("+PlayerPrefs.GetInt("NumPlay").ToString()+")";


		// The loop runs over txts but indexes imgs and the flags, so imgs needs at least as many
		// entries as txts.
		for(int i=0; i<txts.Length;i++){
			if(PlayerPrefs.GetInt("Challenge"+i)==1){
				imgs[i].GetComponentInChildren<Image>().sprite=sprite[1];
			}else{
				imgs[i].GetComponentInChildren<Image>().sprite=sprite[0];
				imgs[i].GetComponentInChildren<Image>().color=Color.gray;
			}
		}

		if(PlayerPrefs.GetInt("Challenge0")==1 &&  PlayerPrefs.GetInt("Challenge1")==1 &&  PlayerPrefs.GetInt("Challenge2")==1
			 &&  PlayerPrefs.GetInt("Challenge3")==1 &&  PlayerPrefs.GetInt("Challenge4")==1  &&  PlayerPrefs.GetInt("Challenge5")==1){
			// Passes the current counters plus 5, 300 and 1. From UPALL 0, UPSCORE 0 and UPBOSS 0,
			// the values passed are 5, 300 and 1.
			SaveDatas.SaveUps(PlayerPrefs.GetInt("UPALL")+5,PlayerPrefs.GetInt("UPSCORE")+300,PlayerPrefs.GetInt("UPBOSS")+1);
			SaveDatas.SaveChallenges(0,0,0,0,0,0);
			SaveDatas.SaveNumPlay(0);
			SaveDatas.SaveDefenceLevel(PlayerPrefs.GetInt("DefenceLevel")+1);

			btnUp.gameObject.SetActive(true);
		}

	}

	public void BtnUpChallenges(){
		SceneManager.LoadScene("sceneMenu");
	}

}
