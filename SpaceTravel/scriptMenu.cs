/*
 * Runs the main menu. On start it reads saved scores, crystal counts, unlocked ships and shield
 * level from PlayerPrefs into button labels, may show an ad, and then freezes game time. Several
 * buttons share one yes/no dialog, canvasInfo with the askBtn text. The flags and whatShip decide
 * what that dialog means, and BtnYESandNO spends crystals through SaveDatas and refreshes the
 * labels. Scenes load asynchronously while a slider shows progress. Because Time.timeScale stays
 * 0, the sky scroll and the coroutines step per frame or by unscaled time.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
public class scriptMenu : MonoBehaviour
{
	AudioSource sound;
	/// <summary>
	/// Index 0 is the plain click, 1 plays on a successful purchase or ship pick, and 2 plays at
	/// volume 2 when crystals are short.
	/// </summary>
	public AudioClip[] click;

	public Canvas canvasChoiseNave, canvasInfo, canvasChallenges;
	public Canvas canvasCredits;
	public Image imageNave;
	public Sprite[] spritesNave;
	/// <summary>
	/// Label slots: 0 best score, 1 current score, 2 blue crystals, 3 red crystals, 4 neutral
	/// crystals, 5 shield level.
	/// </summary>
	public Button[] btn;
	/// <summary>
	/// btnLockeds[i] covers ship i and is hidden once ulNave[i] is 1.
	/// </summary>
	public Button[] btnLockeds;
	public Button infoBtn, askBtn, btnShowAdsOffLine, btnDelAds;
	public Text txtPlayLoad, txtProgress, idSpaceship;
	public Slider slLoad, sl2Intro;
	public GameObject skyPlane;
	float moveSky;
	/// <summary>
	/// Ship i is unlocked when ulNave[i] is 1; the values are loaded from the keys "ul0" to "ul4".
	/// </summary>
	int[] ulNave = new int[5];
	/// <summary>
	/// contNeutral caches the neutral crystal count for the shield check. whatShip is the ship
	/// index that the dialog is about to buy, set by Btns2Unlockeds.
	/// </summary>
	private int contNeutral, whatShip;
	/// <summary>
	/// These flags decide which question the shared confirmation dialog is asking; BtnYESandNO
	/// reads askAds first, then the other two in the order BtnAskUpgrades sets them.
	/// </summary>
	bool getUpgradeDefense, askIntro, askAds;
	void Start()
	{
		Application.targetFrameRate=30;
		Time.captureFramerate=30;
		sound=GetComponent<AudioSource>();
		// The music starts muted and InitSound fades it in.
		sound.volume=0;
		sound.Play();
		StartCoroutine(InitSound());


		// The field is replaced by the clone, so Update moves the spawned sky and not the prefab.
		skyPlane=Instantiate(skyPlane);
		skyPlane.gameObject.SetActive(true);

		canvasChoiseNave.gameObject.SetActive(false);
		canvasChallenges.gameObject.SetActive(false);
		canvasCredits.gameObject.SetActive(false);
		canvasInfo.gameObject.SetActive(false);
		infoBtn.gameObject.SetActive(false);

		// An unset key reads as 0, so the first sprite is shown until a ship is chosen.
		imageNave.sprite=spritesNave[PlayerPrefs.GetInt("TheCurrentNave")];
		writeNameShip();

		float bestScore=PlayerPrefs.GetFloat("BestScore");
		float currentScore=PlayerPrefs.GetFloat("CurrentScore");
		
		int cb=PlayerPrefs.GetInt("ContBlue");
		int cr=PlayerPrefs.GetInt("ContRed");
		contNeutral=PlayerPrefs.GetInt("ContNeutral");

		for(int i=0;i<ulNave.Length;i++)
			{
				ulNave[i]=PlayerPrefs.GetInt("ul"+i);
				if(ulNave[i]==1){
					btnLockeds[i].gameObject.SetActive(false);

				}
			}
			whatShip=0;

		btn[0].GetComponentInChildren<Text>().text="The Best: "+
					bestScore.ToString("##.00");
		btn[1].GetComponentInChildren<Text>().text="Current Score: \n"+
					currentScore.ToString("##.00");
		
		btn[2].GetComponentInChildren<Text>().text=cb.ToString();
		btn[3].GetComponentInChildren<Text>().text=cr.ToString();
		btn[4].GetComponentInChildren<Text>().text=contNeutral.ToString();

		// A run that matches or beats the stored best is saved as the new best and shown at once.
		if(currentScore>=bestScore){
			    SaveDatas.SaveBestScore(currentScore);
				btn[0].GetComponentInChildren<Text>().text="The Best: "+
					currentScore.ToString("##.00");
			}

		btn[5].GetComponentInChildren<Text>().text=PlayerPrefs.GetInt("DefenceLevel").ToString(); 

		askIntro=false;

		// BtnEraseAds saves 9 here once the ads are bought off, which skips every ad check and
		// hides the remove-ads button.
		if(PlayerPrefs.GetInt("CutAds")!=9)
			{
				int cadAds = PlayerPrefs.GetInt("CountAds");
				// An ad plays when CountAds reaches 3, or on the first play when it is 1; the
				// count is reset to 0 either way.
				if(cadAds==3 || (PlayerPrefs.GetInt("NumPlay")==1 && cadAds==1)) 
					{
						SaveDatas.SaveCountAds(0);
						if(Advertisement.IsReady())
						{
							Advertisement.Show(string.Empty,new ShowOptions{resultCallback=handleAdResult});
							// The music is paused during the ad; handleAdResult resumes it.
							sound.Pause();	
						}
						else 
							{StartCoroutine(ShowAdsOff());}
					}
			}
			else 
				{btnDelAds.gameObject.SetActive(false);}
		moveSky=30;
		// Game time is frozen from here on, which is why the movement and timers below avoid
		// Time.deltaTime.
		Time.timeScale=0;
	}
	void Update()
	{
		// The sky moves a fixed 0.014 units per frame, so it still scrolls at timeScale 0. Going
		// from 33.35 to -40 takes about 5240 frames, roughly three minutes at 30 fps.
		moveSky-=0.014f;
		skyPlane.transform.localPosition=new Vector3(moveSky,0,2.5f);
		if(moveSky<-40)
			{
				moveSky=33.35f;
			}
	}



	/// <summary>
	/// Shows the model label for the saved ship index 0 to 5; any other index leaves the text
	/// unchanged.
	/// </summary>
	public void writeNameShip()
	{
		int currentNave=PlayerPrefs.GetInt("TheCurrentNave");
		if(currentNave==0) {idSpaceship.text="Spaceship model:\nX-280";}
		else if(currentNave==1) {idSpaceship.text="Spaceship model:\nK-380";}
		else if(currentNave==2) {idSpaceship.text="Spaceship model:\nRX-122";}
		else if(currentNave==3) {idSpaceship.text="Spaceship model:\nRK-200";}
		else if(currentNave==4) {idSpaceship.text="Spaceship model:\nS-200";}
		else if(currentNave==5) {idSpaceship.text="Spaceship model:\nS-3000";}
	}

	/// <summary>
	/// cont grows with unscaled time, so each frame adds a bit more volume than the last. The loop
	/// ends once the volume reaches 0.21.
	/// </summary>
	IEnumerator InitSound()
	{
		float cont=0.015f;
		while(sound.volume<0.21f)
		{
			cont+=Time.unscaledDeltaTime;
			sound.volume+=0.02f*cont/5;
			yield return null;
		}
	}

	public void BtnPlayMission()
	{
		sound.PlayOneShot(click[0],0.25f);
		canvasChallenges.gameObject.SetActive(true);

	}

	public void BtnPlay()
	{
		// The first play marks the tutorial as seen and goes to the intro scene; later plays go
		// straight to scenePlay.
		if(PlayerPrefs.GetInt("TutorialOk")==0){
			 SaveDatas.SaveTutOk(1);
			 StartCoroutine(Progress2Scene("sceneIntro"));
		}
		else
			{StartCoroutine(Progress2Scene("scenePlay"));}
	}

	IEnumerator Progress2Scene(string nameScene)
	{
		AsyncOperation operation=SceneManager.LoadSceneAsync(nameScene);
		slLoad.gameObject.SetActive(true);
		while(!operation.isDone)
		{
			// Dividing by 0.8 and clamping makes any load progress of 0.8 or more read as full.
			// For example, progress 0.4 shows 0.5 on the slider and "50.00%".
			float progress=Mathf.Clamp01(operation.progress/0.8f);
			slLoad.value=progress;
			txtProgress.text=(progress*100).ToString("##.00")+"%";
			yield return null;
		}
	}

	/// <summary>
	/// askIntro must be set before the call so that BtnAskUpgrades(false) takes the tutorial branch
	/// instead of the ship branch.
	/// </summary>
	public void BtnIntrodunction()
	{
		askIntro=true;
		BtnAskUpgrades(false);
	}

	/// <summary>
	/// Does the same as Progress2Scene for the intro scene, but fills sl2Intro and writes no
	/// percentage text.
	/// </summary>
	IEnumerator Progress2SceneIntro()
	{
		AsyncOperation operation=SceneManager.LoadSceneAsync("sceneIntro");
		sl2Intro.gameObject.SetActive(true);
		while(!operation.isDone)
		{
			float progress=Mathf.Clamp01(operation.progress/0.8f);
			sl2Intro.value=progress;
			yield return null;
		}
	}

	/// <summary>
	/// Stands in for an ad that isn't ready. cont rises by 0.1 per unscaled second, so the bar
	/// fills from 0.015 to 1 in about 10 seconds, and then the panel closes.
	/// </summary>
	IEnumerator ShowAdsOff()
	{
		canvasInfo.gameObject.SetActive(true);
		btnShowAdsOffLine.gameObject.SetActive(true);
		sl2Intro.gameObject.SetActive(true);
		float cont=0.015f;
		while(cont<1f)
		{
			cont+=0.5f*Time.unscaledDeltaTime/5;
			sl2Intro.value=cont;
			yield return null;
		}
		sl2Intro.gameObject.SetActive(false); 
		btnShowAdsOffLine.gameObject.SetActive(false);
		canvasInfo.gameObject.SetActive(false);
	}
	public void BtnReturn()
	{
		sound.PlayOneShot(click[0],0.25f);
		canvasChoiseNave.gameObject.SetActive(false);
		canvasChallenges.gameObject.SetActive(false);
		canvasInfo.gameObject.SetActive(false);
		infoBtn.gameObject.SetActive(false);
	}
	/// <summary>
	/// Saves the chosen ship, swaps the preview sprite and closes the chooser; writeNameShip then
	/// reads the saved index back.
	/// </summary>
	public void BtnNAVE(int i)
	{
		sound.PlayOneShot(click[1],0.3f);
		SaveDatas.SaveCurrentNave(i);
		imageNave.sprite=spritesNave[i];
		canvasChoiseNave.gameObject.SetActive(false);
		
		writeNameShip();
	}

	/// <summary>
	/// Sets getUpgradeDefense and picks the dialog text. The shield and tutorial questions open
	/// canvasInfo, while the ship question opens the ship chooser instead.
	/// </summary>
	public void BtnAskUpgrades(bool bup)
	{
		sound.PlayOneShot(click[0],0.25f);
		getUpgradeDefense=bup;
		if(getUpgradeDefense)
			{
				askBtn.GetComponentInChildren<Text>().text="Do you wish to use 100 neutral crystals to add +1 shield?";
				canvasInfo.gameObject.SetActive(true);

			}
		else if(askIntro)
			{
				askBtn.GetComponentInChildren<Text>().text="Do you want to play the tutorial?";
				canvasInfo.gameObject.SetActive(true);
			}
		else
			{
				askBtn.GetComponentInChildren<Text>().text="Do you want to build this spaceship?";
				canvasChoiseNave.gameObject.SetActive(true);
			}
	}

	/// <summary>
	/// Handles the shared yes/no dialog; after the remove-ads branch, the order matches
	/// BtnAskUpgrades.
	/// </summary>
	public void BtnYESandNO(bool yes)
	{
		//*****************Remove Ads************************
		if(askAds)
			{
				// Yes tries again, and BtnEraseAds asks again while crystals are short.
				askAds=false;
				if(yes) BtnEraseAds();
				else
					{
						sound.PlayOneShot(click[0],0.25f);
						canvasInfo.gameObject.SetActive(false);
						infoBtn.gameObject.SetActive(false);
					}
			}
		//*****************Upgrade Shield********************
		else if(getUpgradeDefense)
			{
				// A shield level costs 100 neutral crystals; blue and red are saved back
				// unchanged.
				if(yes && contNeutral>=100)
					{
						sound.PlayOneShot(click[1],0.3f);
						int dl=PlayerPrefs.GetInt("DefenceLevel")+1;
						SaveDatas.SaveDefenceLevel(dl);
						SaveDatas.SaveCountCrystal(PlayerPrefs.GetInt("ContBlue"),
												   PlayerPrefs.GetInt("ContRed"),contNeutral-100);
						btn[4].GetComponentInChildren<Text>().text=PlayerPrefs.GetInt("ContNeutral").ToString(); 
						btn[5].GetComponentInChildren<Text>().text=dl.ToString(); 
						// The cache and the label are reread from PlayerPrefs after the save, so
						// later checks use the new count.
						contNeutral=PlayerPrefs.GetInt("ContNeutral");
						canvasInfo.gameObject.SetActive(false);
						infoBtn.gameObject.SetActive(false);
					}
				 else if(yes && contNeutral<100)
				 	{
				 		// With too few crystals the dialog stays open and only the info button
				 		// appears.
				 		sound.PlayOneShot(click[2],2);
				 		infoBtn.gameObject.SetActive(true);
				 	}
				 else 
				 	{
				 		sound.PlayOneShot(click[0],0.25f);
				 		canvasInfo.gameObject.SetActive(false);
				 		infoBtn.gameObject.SetActive(false);
				 	}			
			}
		else if(askIntro)
			{
				if(yes){
					SaveDatas.SaveTutOk(1);
					StartCoroutine(Progress2SceneIntro());
				  } 
				  else
				  {
				  	sound.PlayOneShot(click[0],0.25f);
				  	canvasInfo.gameObject.SetActive(false);
				  	infoBtn.gameObject.SetActive(false);
				  }

				  // Cleared after either answer, so the next dialog doesn't fall back into the
				  // tutorial branch.
				  askIntro=false;

			}
		//******************************canvasChoiseNave *************/
		else if(yes)
			{
				// Each ship costs the same amount of blue and of red: ship 0 costs 30, 1 costs 60,
				// 2 costs 100, 3 costs 150 and 4 costs 400. For example, 70 blue and 65 red can
				// buy ship 1 and leave 10 and 5.
				if(whatShip==0){
					if(PlayerPrefs.GetInt("ContBlue")>=30 && PlayerPrefs.GetInt("ContRed")>=30)
					{
						sound.PlayOneShot(click[1],0.3f);
						int cb=PlayerPrefs.GetInt("ContBlue")-30;
						int cr=PlayerPrefs.GetInt("ContRed")-30;
						SaveDatas.SaveCountCrystal(cb,cr,PlayerPrefs.GetInt("ContNeutral"));
						ulNave[0]=1;
						// All five flags are saved together, so ulNave must hold the state of
						// every ship, not just the one bought.
						SaveDatas.SaveUnlockeds(ulNave[0],ulNave[1],ulNave[2],ulNave[3],ulNave[4]);
						btn[2].GetComponentInChildren<Text>().text=cb.ToString();
						btn[3].GetComponentInChildren<Text>().text=cr.ToString();
						btnLockeds[whatShip].gameObject.SetActive(false);
						
						canvasInfo.gameObject.SetActive(false);
					}
					else
					{
						sound.PlayOneShot(click[2],2);
						infoBtn.gameObject.SetActive(true);
					}
				}
				else if(whatShip==1){
					if(PlayerPrefs.GetInt("ContBlue")>=60 && PlayerPrefs.GetInt("ContRed")>=60)
					{
						 sound.PlayOneShot(click[1],0.3f);
						 int cb=PlayerPrefs.GetInt("ContBlue")-60;
						 int cr=PlayerPrefs.GetInt("ContRed")-60;
						 SaveDatas.SaveCountCrystal(cb,cr,PlayerPrefs.GetInt("ContNeutral"));
					 	 ulNave[1]=1;
					  	 SaveDatas.SaveUnlockeds(ulNave[0],ulNave[1],ulNave[2],ulNave[3],ulNave[4]);
						 btn[2].GetComponentInChildren<Text>().text=cb.ToString();
						 btn[3].GetComponentInChildren<Text>().text=cr.ToString();
						 btnLockeds[whatShip].gameObject.SetActive(false);
						
						 canvasInfo.gameObject.SetActive(false);
					 }
					else
					{
						sound.PlayOneShot(click[2],2);
						infoBtn.gameObject.SetActive(true);
					}
				}
				else if(whatShip==2){
					if(PlayerPrefs.GetInt("ContBlue")>=100 && PlayerPrefs.GetInt("ContRed")>=100)
					{
						sound.PlayOneShot(click[1],0.3f);
						int cb=PlayerPrefs.GetInt("ContBlue")-100;
						int cr=PlayerPrefs.GetInt("ContRed")-100;
						SaveDatas.SaveCountCrystal(cb,cr,PlayerPrefs.GetInt("ContNeutral"));
					    ulNave[2]=1;
					    SaveDatas.SaveUnlockeds(ulNave[0],ulNave[1],ulNave[2],ulNave[3],ulNave[4]);
						btn[2].GetComponentInChildren<Text>().text=cb.ToString();
						btn[3].GetComponentInChildren<Text>().text=cr.ToString();
						btnLockeds[whatShip].gameObject.SetActive(false);
						
						canvasInfo.gameObject.SetActive(false);
					}
					else
					{
						sound.PlayOneShot(click[2],2);
						infoBtn.gameObject.SetActive(true);
					}

				}
				else if(whatShip==3){
					if(PlayerPrefs.GetInt("ContBlue")>=150 && PlayerPrefs.GetInt("ContRed")>=150)
					{
						 sound.PlayOneShot(click[1],0.3f);
						 int cb=PlayerPrefs.GetInt("ContBlue")-150;
						 int cr=PlayerPrefs.GetInt("ContRed")-150;
						 SaveDatas.SaveCountCrystal(cb,cr,PlayerPrefs.GetInt("ContNeutral"));
						 ulNave[3]=1;
						 SaveDatas.SaveUnlockeds(ulNave[0],ulNave[1],ulNave[2],ulNave[3],ulNave[4]);
						 btn[2].GetComponentInChildren<Text>().text=cb.ToString();
						 btn[3].GetComponentInChildren<Text>().text=cr.ToString();
						 btnLockeds[whatShip].gameObject.SetActive(false);
						
						 canvasInfo.gameObject.SetActive(false);
					}
					else
					{
						sound.PlayOneShot(click[2],2);
						infoBtn.gameObject.SetActive(true);
					}

				}

				else if(whatShip==4){
					if(PlayerPrefs.GetInt("ContBlue")>=400 && PlayerPrefs.GetInt("ContRed")>=400)
					{
						 sound.PlayOneShot(click[1],0.3f);
						 int cb=PlayerPrefs.GetInt("ContBlue")-400;
						 int cr=PlayerPrefs.GetInt("ContRed")-400;
						 SaveDatas.SaveCountCrystal(cb,cr,PlayerPrefs.GetInt("ContNeutral"));
						 ulNave[4]=1;
						 SaveDatas.SaveUnlockeds(ulNave[0],ulNave[1],ulNave[2],ulNave[3],ulNave[4]);
						 btn[2].GetComponentInChildren<Text>().text=cb.ToString();
						 btn[3].GetComponentInChildren<Text>().text=cr.ToString();
						 btnLockeds[whatShip].gameObject.SetActive(false);
						
						 canvasInfo.gameObject.SetActive(false);
					}
					else
					{
						sound.PlayOneShot(click[2],2);
						infoBtn.gameObject.SetActive(true);
					}

				}
			}
			else 
			{
				sound.PlayOneShot(click[0],0.25f);
				canvasInfo.gameObject.SetActive(false);
				infoBtn.gameObject.SetActive(false);
			}
	}

	/// <summary>
	/// Only records which ship is being offered and opens the dialog; the purchase happens in
	/// BtnYESandNO.
	/// </summary>
	public void Btns2Unlockeds(int n)
		{
			canvasInfo.gameObject.SetActive(true);
			whatShip=n;
		}


	public void BtnShowCredits(bool t)
		{
			sound.PlayOneShot(click[0],0.25f);
			canvasCredits.gameObject.SetActive(t);
		}

	void handleAdResult(ShowResult result)
	{
		// Every result falls through, so the music resumes whether the ad finished, was skipped or
		// failed.
		switch(result)
		{
			case ShowResult.Failed:	
				break;
			case ShowResult.Skipped:
				break;
			case ShowResult.Finished:
				break;
		}
		sound.Play();

	}
	//Bbtn btnDelAds
		public void BtnEraseAds()
		{
			// Buying off the ads needs at least 900 blue and 900 red crystals.
			if(PlayerPrefs.GetInt("ContBlue")>=900 && PlayerPrefs.GetInt("ContRed")>=900)
			{
				sound.PlayOneShot(click[1],0.35f);
				SaveDatas.SaveCutAds(9);
				int cb=PlayerPrefs.GetInt("ContBlue")-900;
				int cr=PlayerPrefs.GetInt("ContRed")-900;
				SaveDatas.SaveCountCrystal(cb,cr,PlayerPrefs.GetInt("ContNeutral"));
						 
				btn[2].GetComponentInChildren<Text>().text=cb.ToString();
				btn[3].GetComponentInChildren<Text>().text=cr.ToString();
				btnDelAds.gameObject.SetActive(false);

			}
			else
			{
				askBtn.GetComponentInChildren<Text>().text="Do you wish to use 900 blue and 900 red crystals to remove the ads?";
				askAds=true;
				canvasInfo.gameObject.SetActive(true);
				sound.PlayOneShot(click[2],2);
				infoBtn.gameObject.SetActive(true);
			}
		}
    }
