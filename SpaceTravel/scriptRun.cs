/*
 * Runs one play session: it picks and fades in a random music track, applies the chosen ship's
 * perks, scrolls the sky, raises the score and spawns obstacles and crystals, and triggers the
 * boss at a score threshold. Everything else talks to it through the static SR, and it reaches the
 * player through scriptCaracter.SC. The session starts paused with timeScale at 0, and
 * ContinueQuit(true) resumes it. Update only advances the score and spawns while the game is not
 * paused, the boss is not active and the game is not over.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class scriptRun : MonoBehaviour {
	//referências:
	public static scriptRun SR;
	/// <summary>
	/// Awake picks indices 0 to 4 from this array, so it needs at least five clips.
	/// </summary>
	public AudioClip[] audioScene;
	public AudioClip[] effectClip;
	public AudioSource sound;
	public GameObject crystal;
	public GameObject meteor;
	public GameObject Boss;
	public GameObject skyPlane;
	public GameObject theNewObs;
	public Canvas canvasMenuPause;
	public Canvas canvasGameOver;
	public Text btnTextOuput;
	public Slider slboss;
	public Image imgShield;
	public Button btnInfo;
	public ParticleSystem[] ps;
	public Button BockBtn;
	//referências de controle:
	public bool finalGame;
	public bool theBoss;
	public bool pauseAllSystemNow;
	public bool changeColorNow;
	public bool playerNeutral;
	public float score;
	/// <summary>
	/// Per-frame step used for score, spawn timers and fades; this class only resets it to zero in
	/// Start.
	/// </summary>
	public float dt;
	public float nave2_StopMeteor;
	public float timeUpSpeed;
	public float moveSky;
	public int typeOfNave;
	public int defenceLevel;
	public int nave1_sortNeutral;
	public int time2BOSS;
	float metheoreSpeed;
	float crystalSpeed;
	float time2meteor;
	float time2crystal;
	/// <summary>
	/// Shared counter across both CreateObject calls; every 30th spawn is theNewObs instead.
	/// </summary>
	int time2newObs;

	void Awake(){
		SR = this;
		sound = GetComponent <AudioSource> ();
		// The track starts at volume 0, and InitSound fades it up.
		sound.clip = audioScene[Random.Range (0, 5)];
		sound.volume = 0;
		sound.Play();
		StartCoroutine(InitSound());
		typeOfNave = PlayerPrefs.GetInt("TheCurrentNave");
		defenceLevel = PlayerPrefs.GetInt("DefenceLevel");
	}
	void Start () {
		SaveDatas.SaveCountAds(PlayerPrefs.GetInt("CountAds") + 1);//atualiza a variável a cada vez que executa o applicativo
		skyPlane = Instantiate(skyPlane);
		skyPlane.gameObject.SetActive(true);
		canvasMenuPause.gameObject.SetActive(false);
		canvasGameOver.gameObject.SetActive(false);
		slboss.gameObject.SetActive(false);
		// The round begins frozen until ContinueQuit(true) sets timeScale back to 1.
		Time.timeScale = 0;
		pauseAllSystemNow = true;
		changeColorNow = false;
		playerNeutral = false;
		finalGame = false;
		theBoss = false;
		score = 0;
		dt = 0;
		time2BOSS = 200;
		time2meteor = 0;
		time2crystal = 0;
		time2newObs = 0;
		metheoreSpeed = 1.6f;
		crystalSpeed = 1.8f;
		nave1_sortNeutral = 0;
		nave2_StopMeteor = 0;
		BockBtn.gameObject.SetActive(true);
		// Each ship type changes one starting value; type 5 also hides BockBtn and uses the third
		// shield material.
		if(typeOfNave == 0){
		}else if(typeOfNave == 1){
			nave1_sortNeutral = 1;
		}else if(typeOfNave == 2){
			nave2_StopMeteor = 0.018f;
		}else if(typeOfNave == 3){
			crystalSpeed = 1.68f;
		}else if(typeOfNave == 4){
			defenceLevel += 1;
		}else if(typeOfNave == 5){
			BockBtn.gameObject.SetActive(false);
			scriptCaracter.SC.shield.transform.GetComponentInChildren<Renderer>().material = scriptCaracter.SC.matShield[2];
			defenceLevel += 2;
		}
		// The int overload gives a whole start offset from -5 to 30.
		moveSky = Random.Range(-5, 31);
		if(defenceLevel == 0){
			imgShield.GetComponentInChildren<Image>().color = Color.red;
		}
		scriptCaracter.SC.txtShieldPlayer.text = defenceLevel.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		// The offset moves per frame, not per second, so it keeps moving while timeScale is 0.
		moveSky -= 0.016f;
		skyPlane.transform.localPosition = new Vector3(moveSky, 0, 2.5f);
		if(moveSky < -42.34f){
			moveSky = 31;
		}
		if(pauseAllSystemNow == false && theBoss == false && finalGame == false){
			score += dt * 10;
			// Spawn intervals shrink as the score grows; at score 900 the meteor interval is 1.6 -
			// 0.5 = 1.1.
			timeUpSpeed = score / 1800;
			time2meteor = CreateObject(meteor, metheoreSpeed - timeUpSpeed, (time2meteor + dt));
			time2crystal = CreateObject(crystal, crystalSpeed - timeUpSpeed, (time2crystal + dt));
			btnTextOuput.text = score.ToString();
			//criação do chefão
			if(score > time2BOSS){
				scriptCaracter.SC.shield.transform.GetComponentInChildren<Renderer>().material = scriptCaracter.SC.matShield[2];
				time2meteor = 0.005f;
				time2crystal = 0.005f;
				sound.PlayOneShot(effectClip[1], 1.7f);
				theBoss = true;
				Instantiate(Boss, new Vector3(0, 0, 0), Quaternion.Euler(new Vector3(0, 90, -90)));
				BockBtn.gameObject.SetActive(true);
				playerNeutral = true;
				StartCoroutine(theInformation(2, "Destroy the Enemy... Now!!!"));
			}else if(scriptCaracter.SC.playerIndestruct && Mathf.Round(score) > time2BOSS - 150){
				if(typeOfNave == 5){
					scriptCaracter.SC.shield.transform.GetComponentInChildren<Renderer>().material = scriptCaracter.SC.matShield[2];
				}else{
					changeColorNow = true;
				}
				scriptCaracter.SC.playerIndestruct = false;
				StartCoroutine(theInformation(2, "Indestructible mode -> OFF"));
				scriptCaracter.SC.slIndestruct.gameObject.SetActive(false);
				scriptCaracter.SC.slIndestruct.fillRect.GetComponentInChildren<Image>().color = Color.yellow;
				scriptCaracter.SC.slIndestruct.value = scriptCaracter.SC.slIndestruct.maxValue;
			}
		}else if(finalGame && sound.volume > 0){
			// Fades the music by 0.06 * dt per frame after the game ends.
			sound.volume -= 0.3f * dt / 5;
		}
	}
	/// <summary>
	/// Adds to a timer and returns it. When the timer passes limitTime, it spawns one object and
	/// returns 0. The spawn x is a whole number from 5 to 15, and y is anywhere from -6.65 to 6.65.
	/// </summary>
	float CreateObject(GameObject theObject, float limitTime, float time){
		if(time > limitTime){
			time = 0;
			time2newObs += 1;
			if(time2newObs == 30){
				Instantiate(theNewObs, new Vector3(Random.Range(5,16), Random.Range(-6.65f,6.65f), 0), new Quaternion(1,0,0,0));
				time2newObs = 0;
			}else{
				Instantiate(theObject, new Vector3(Random.Range(5,16), Random.Range(-6.65f,6.65f), 0), new Quaternion(1,0,0,0));
			}
		}
		return time;    
	}
	public void btnChangeColorNow(){
		changeColorNow = true;
	}
	/// <summary>
	/// Uses unscaled time so the fade-in still runs while timeScale is 0. The step grows as count
	/// builds up, until the volume reaches 0.22.
	/// </summary>
	IEnumerator InitSound() {
		float count = 0.015f;
		while(sound.volume < 0.22f){
            count += Time.unscaledDeltaTime;
			sound.volume += 0.01f * count / 5;
			yield return null;
		}
	}
	/// <summary>
	/// Freezes time and shows the pause canvas with a warning; ContinueQuit either undoes this or
	/// loads the menu scene.
	/// </summary>
	public void Return2Menu() {
		btnInfo.GetComponentInChildren<Text>().text = "If choose QUIT... you will lose this round!";
		btnInfo.gameObject.SetActive(true);
		Time.timeScale = 0;
		pauseAllSystemNow = true;
		canvasMenuPause.gameObject.SetActive(true);
		sound.Pause();
	}
	public void ContinueQuit(bool continueGame){
		if(continueGame){
			sound.Play();
			btnInfo.gameObject.SetActive(false);//mensagem botão desativada
			canvasMenuPause.gameObject.SetActive(false);
			Time.timeScale = 1;
			pauseAllSystemNow = false;
		}else{
			SceneManager.LoadScene("sceneMenu");
		}
	}
	/// <summary>
	/// Shows theText on btnInfo until the dt added up reaches secTime, then hides it again.
	/// </summary>
	IEnumerator theInformation (int secTime, string theText){
		sound.PlayOneShot(scriptCaracter.SC.effectClip[5], 2f);
        float count = 0;
		btnInfo.GetComponentInChildren<Text>().text = theText;
		btnInfo.gameObject.SetActive(true);//mensagem botão ativada
		while(count < secTime){
			count += dt;
			yield return null;
		}
		btnInfo.gameObject.SetActive(false);//mensagem botão desativada´
    }
}
