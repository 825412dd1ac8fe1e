/*
 * Runs the playable tutorial as a step machine held in QualEtapa. After a language and a card are
 * chosen, each step moves one object to the origin, shows a message and usually freezes
 * Time.timeScale at 0. Buttons, taps or trigger hits then set the next step and resume time.
 * Coroutines that must run while frozen use unscaled time. The frame time averaged by getDT drives
 * the finger-following motion in positionPI, and SI points to the instance set in Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class scriptIntro : MonoBehaviour {

	public static scriptIntro SI;

	public GameObject[] power;
	public GameObject firePlayer,shield,skyPlane,boss;
	public GameObject asteroid1;
	public ParticleSystem psDestroy;
	public Material[] matShield;
	public Canvas canvas;
	public Sprite imgs;
	public Image imgShield;
	public Text[] btnCountCrystals;
	public Text txtShieldPlayer,initText;
	public Slider slpos,slLifeBoss;
	public AudioSource sound;
	public AudioClip[] effectClip;
	public int mysort=0,countInit=0;
	/// <summary>
	/// oneChoise limits the card pick to one press. dtOK and btnChoisePress must both be true
	/// before finishCard starts.
	/// </summary>
	bool dtOK=false,btnChoisePress=false,oneChoise=true,whichLanguage=false;
	int countBlue=0,countRed=0,countNeutral=0;
	/// <summary>
	/// uc is the accumulated vertical position that positionPI builds up from the slider error.
	/// </summary>
	float initRot_x,initRot_y,initRot_z,posX,posZ,dt=0f,moveSky,uc=0f;
	public GameObject[] crystal;
	public Canvas canvasMenuPause,canvasGameOver,canvasInit;
	public Button btnActionNow,btnTapArea;
	public int QualEtapa;

	void Awake(){
		SI=this;
	}

	void Start () {
		Application.targetFrameRate=30;
		Time.captureFramerate=30;
		// The scene stays frozen from the start until the card transition ramps time up.
		Time.timeScale=0f;
		canvasMenuPause.gameObject.SetActive(false);
		canvasGameOver.gameObject.SetActive(false);
		btnActionNow.gameObject.SetActive(false);
		btnTapArea.gameObject.SetActive(false);
		slpos.gameObject.SetActive(false);
		slLifeBoss.gameObject.SetActive(false);
		oneChoise=true;
		dtOK=false;
		QualEtapa=0;
		countInit=0;
		canvas.gameObject.SetActive(false);
		countBlue=0;
		countRed=0;
		countNeutral=0;
		btnCountCrystals[0].text=string.Empty;
		btnCountCrystals[1].text=string.Empty;
		btnCountCrystals[2].text=string.Empty;
		slpos.value=0f;
		initRot_x=transform.localEulerAngles.x;
		initRot_y=transform.localEulerAngles.y;
		initRot_z=transform.localEulerAngles.z;
		posX=transform.localPosition.x;
		posZ=transform.localPosition.z;
		imgShield.GetComponentInChildren<Image>().color=Color.red;
		moveSky=58f;
		canvasInit.gameObject.SetActive(true);


	}

	void Update () {
		
		//velocidade horizontal
		moveSky-=0.016f;
		// Sky movement is a fixed step per frame, so it keeps scrolling while timeScale is 0. It
		// wraps from below -75.35 back to 58.
		skyPlane.transform.localPosition=new Vector3(moveSky,0f,19f);
		if(moveSky<(-75.35f)){
			moveSky=58f;
		}

		//countInit
		if(countInit<10)countInit++;
		else if(countInit==10){
			// After ten frames, getDT starts measuring once; countInit then passes 10 so it is not
			// restarted.
			StartCoroutine(getDT());countInit++;}
		else if(dtOK && btnChoisePress){
			// A card may be picked before the measurement ends. The transition then waits until
			// dtOK is set, and both flags are cleared so it runs once.
			StartCoroutine(finishCard());btnChoisePress=false;dtOK=false;
		}

	}

	public void btnChoiseCard(Button btn){//fim initialization
		if(oneChoise){
			btn.GetComponentInChildren<Image>().sprite=imgs;
			sound.PlayOneShot(effectClip[9],0.3f);
			btnChoisePress=true;oneChoise=false;
		}
	}

	/// <summary>
	/// Averages real frame time over 100 frames. Summing 3.3 s over 100 frames gives dt 0.033.
	/// </summary>
	IEnumerator getDT(){
		dt=0f;
		int count=0;
		while(count<100){
			dt+=Time.unscaledDeltaTime;
			count++;
			yield return null;
		}
		dt=dt/count;
		dtOK=true;
	}

	IEnumerator finishCard(){
		float cont=0.015f;
		// timeScale ramps from 0.015 to 1 over about one real second, so the card screen eases out
		// before the first power is shown.
		while(cont<1f){
			cont+=Time.unscaledDeltaTime;
			Time.timeScale=cont;
			yield return null;
		}
		canvas.gameObject.SetActive(false);
		if(whichLanguage)BtnAction("This is a Power Up. There are 3 types of powers in cards and 3 types with alien enemies.\n\n(Click to continue)");
		else BtnAction("Power Up. Existem 3 poderes nas cartas e 3 que podem ser adquiridos ao derrotar os alienigenas.\n\n(Clique para continuar)");
		power[0].transform.localPosition=new Vector3(0f,0f,0f);
		QualEtapa=4;
		// Frozen again until the message is dismissed, so the power waits at the origin.
		Time.timeScale=0f;
	}

	/// <summary>
	/// Runs only while step 12 lasts. Once BtnTheAction moves on to step 13, the ship snaps back to
	/// its start x, y 0 and z.
	/// </summary>
	IEnumerator slider2Move(){
		while(QualEtapa==12){
			positionPI();
			yield return null;
		}
		transform.localPosition=new Vector3(posX,0f,posZ);
	}
	
	void positionPI(){//equacao para deixar nave mais integrada ao dedo
		float dtt=dt*1.75f;
		// The error is the slider target (scaled by 1.02) minus the current height. With dt 0.033,
		// dtt is about 0.058, and error 2.04 adds about 0.118 to uc per frame.
		float errop=(slpos.value*1.02f-transform.localPosition.y);
		uc=uc+(dtt*errop)+4e-11f*dtt*errop;
		transform.localPosition=new Vector3(posX,uc,posZ);
		// The ship tilts in proportion to the remaining error, 7 degrees per unit, and levels out
		// as it reaches the finger.
		transform.localEulerAngles=new Vector3(initRot_x+errop*7f,initRot_y,initRot_z);
	}

	void BtnAction(string theText){
		sound.PlayOneShot(effectClip[5],1.8f);
		btnActionNow.GetComponentInChildren<Text>().text=theText;
		btnActionNow.gameObject.SetActive(true);
	}

	public void tapChangeShield(){
		// At step 7 the tap switches to the red shield, reveals the red crystal and freezes. At
		// step 11 it returns to the blue shield and resumes time.
		if(QualEtapa==7){
			sound.PlayOneShot(effectClip[0]);
			shield.transform.GetComponentInChildren<Renderer>().material=matShield[1];
			QualEtapa=8;
			if(whichLanguage)BtnAction("Red Crystal!\nOnly the red shield can get this crystal.\n\n(Click to continue)");
			else BtnAction("Cristal vermelho!\nSomente o escudo vermelho da nave consegue coletar este cristal.\n\n(Clique para continuar)");
			crystal[1].transform.localPosition=new Vector3(0f,0f,0f);
			Time.timeScale=0f;
		}else if(QualEtapa==11){
			sound.PlayOneShot(effectClip[0]);
			btnActionNow.gameObject.SetActive(false);
			shield.transform.GetComponentInChildren<Renderer>().material=matShield[0];
			Time.timeScale=1f;
		}
		// The tap area is hidden after every tap; step 13 turns it back on so firing can continue.
		btnTapArea.gameObject.SetActive(false);
		if(QualEtapa==13 && slLifeBoss.value!=0){
			sound.PlayOneShot(effectClip[2],0.8f);
			Instantiate(firePlayer);
			btnActionNow.gameObject.SetActive(false);
			btnTapArea.gameObject.SetActive(true);
			// Each shot removes a quarter of the boss bar, so four taps empty it. A maximum of 100
			// goes 75, 50, 25, 0.
			slLifeBoss.value-=(slLifeBoss.maxValue/4f);
			// An empty bar ends the fight: the boss is destroyed, the next power moves to the
			// origin and the template shot is moved to x 8.
			if(slLifeBoss.value==0){
				QualEtapa=14;
				firePlayer.transform.localPosition=new Vector3(8f,0f,0f);
				power[1].transform.localPosition=new Vector3(0f,0f,0f);
				sound.PlayOneShot(effectClip[0]);
				shield.transform.GetComponentInChildren<Renderer>().material=matShield[0];
				Instantiate(psDestroy,new Vector3(0f,0f,0f),Quaternion.identity);
				Destroy(boss);
				slLifeBoss.gameObject.SetActive(false);
				btnTapArea.gameObject.SetActive(false);
				BtnAction("Power up!");
			}
		}
	}

	public void BtnTheAction(){
		// At step 5, dismissing the message starts the blue crystal step. Steps 7, 11 and 13
		// ignore the button, so only a tap or a hit can advance them.
		if(QualEtapa==5){
			QualEtapa=6;
			if(whichLanguage)BtnAction("Blue Crystal!\nOnly the blue shield can get this crystal.\n\n(Click to continue)");
			else BtnAction("Cristal Azul!\nSomente o escudo azul da nave consegue coletar este cristal.\n\n(Clique para continuar)");
			crystal[0].transform.localPosition=new Vector3(0f,0f,0f);
			Time.timeScale=0f;
		}else if(QualEtapa==7 || QualEtapa==11){
		}else if(QualEtapa==12){
			QualEtapa=13;
			slpos.gameObject.SetActive(false);
			sound.PlayOneShot(effectClip[7],1.2f);
			shield.transform.GetComponentInChildren<Renderer>().material=matShield[2];
			firePlayer.transform.localPosition=new Vector3(-14f,0f,0f);
			if(whichLanguage)BtnAction("Destroy the alien enemy!\n\nFire! Fire! Fire!");
			else BtnAction("Destrua o alienigena inimigo!\n\nFogo! Fogo! Fogo!");
			btnTapArea.gameObject.SetActive(true);
			boss.transform.localPosition=new Vector3(-0.5f,0f,0f);
			slLifeBoss.gameObject.SetActive(true);
			Time.timeScale=1f;
		}else if(QualEtapa==13){
		}else if(QualEtapa==15){
			QualEtapa=16;
			if(whichLanguage)BtnAction("Asteroids and nuclear mergers damage the spaceship shield!\n\n(Click to continue)");
			else BtnAction("Meteoros e fusoes nucleares causam dano ao escudo da nave! Cuidado!\n\n(Clique para continuar)");
			asteroid1.transform.localPosition=new Vector3(0f,0f,0f);
			Time.timeScale=0f;
		}else{
			// Any other step just closes the message and resumes time.
			Time.timeScale=1f;
			btnActionNow.gameObject.SetActive(false);
		}

	}

	IEnumerator FinishTraining(){
		Instantiate(psDestroy,new Vector3(-14f,0f,0f),Quaternion.identity);
		transform.localPosition=new Vector3(-30f,0f,0f);
		float cont=1f;
		// cont falls by unscaled time/15, and the loop ends when it rounds to 0, near 0.5. That
		// takes roughly 7.5 real seconds of slowing time and fading sound.
		while(Mathf.Round(cont)!=0f){
			cont-=Time.unscaledDeltaTime/15f;
			sound.volume-=0.1f*cont/20f;
			Time.timeScale=cont;
			yield return null;
		}
		canvasGameOver.gameObject.SetActive(true);
	}

	void OnTriggerEnter(Collider collider){
		if(collider.tag=="BLUE"){
			sound.PlayOneShot(effectClip[4],0.5f);
			countBlue++;btnCountCrystals[0].text=countBlue.ToString();
			QualEtapa=7;
			btnTapArea.gameObject.SetActive(true);
			if(whichLanguage)BtnAction("Change the shield!\n\n");
			else BtnAction("Para mudar o escudo da nave, clique na area indicada abaixo!\n\n");
			Time.timeScale=0f;
		}else if(collider.tag=="RED"){
			sound.PlayOneShot(effectClip[4],0.5f);
			countRed++;btnCountCrystals[1].text=countRed.ToString();
			QualEtapa=10;
			if(whichLanguage)BtnAction("Neutral Crystal!\nBlue and red shield can get this crystal.\n\n(Click to continue)");
			else BtnAction("Cristal neutro!\nOs escudos azul e vermelho podem coletar este cristal.\n\n(Clique para continuar)");
			crystal[2].transform.localPosition=new Vector3(0f,0f,0f);
			Time.timeScale=0f;
		}else if(collider.tag=="NEUTRAL"){
			sound.PlayOneShot(effectClip[4],0.5f);
			countNeutral++;btnCountCrystals[2].text=countNeutral.ToString();
			// The first neutral crystal (step 10) leads to a shield change. A neutral hit at any
			// other step starts the slider step 12.
			if(QualEtapa==10){
				QualEtapa=11;
				btnTapArea.gameObject.SetActive(true);
				if(whichLanguage)BtnAction("Change the shield!\nBlue and red shield can get neutral crystals.\n\n");
				else BtnAction("Mudar o escudo!\nNovamente: os escudos azul e vermelho podem coletar este cristal.\nClique na area indicada abaixo");
				crystal[3].transform.localPosition=new Vector3(0f,0f,0f);
				Time.timeScale=0f;
			}else{
				QualEtapa=12;
				StartCoroutine(slider2Move());
				slpos.value=slpos.maxValue/2f;
				slpos.gameObject.SetActive(true);
				if(whichLanguage)BtnAction("Slide to move the spaceship.\n\n(Click to continue)");
				else BtnAction("Deslize seu dedo na area indicada para mover a nave.\n\n(Clique para continuar)");
			}
		}else if(collider.tag=="WHITE"){
			// The asteroid hit ends the tutorial either way: with shield "1" it zeroes the shield
			// and slows to the game-over screen, otherwise the ship is destroyed at once.
			if(txtShieldPlayer.text=="1"){
				txtShieldPlayer.text=0.ToString();
				sound.PlayOneShot(effectClip[3],0.5f);
				imgShield.GetComponentInChildren<Image>().color=Color.red;
				StartCoroutine(FinishTraining());
			}else{
				sound.PlayOneShot(effectClip[1],4f);
				Instantiate(psDestroy,new Vector3(-14f,0f,0f),Quaternion.identity);
				transform.localPosition=new Vector3(-30f,0f,0f);
				canvasGameOver.gameObject.SetActive(true);
			}
		}else if(collider.tag=="POWER1"){
			sound.PlayOneShot(effectClip[6],1.5f);
			QualEtapa=15;
			// Setting the shield to "1" lets the later asteroid hit take the FinishTraining path.
			txtShieldPlayer.text=1.ToString();
			imgShield.GetComponentInChildren<Image>().color=Color.white;
			if(whichLanguage)BtnAction("This power up adds +1 defense level. The shield sign changed to yellow!\n\n(Click to continue)");
			else BtnAction("Este poder adiciona +1 de escudo. O indicador do escudo esta na cor amarela agora!\n\n(Clique para continuar)");
			Time.timeScale=0f;
		}else if(collider.tag=="POWER4"){
			sound.PlayOneShot(effectClip[6],1.5f);
			// The labels are set to 3 directly, not to countBlue and countRed.
			countBlue+=3;countRed+=3;
			btnCountCrystals[0].text=3.ToString();
			btnCountCrystals[1].text=3.ToString();
			if(whichLanguage)BtnAction("Look at the markers above: the power increase 3 blue and 3 red crystals.\n\n(Click to continue)");
			else BtnAction("Olhe os marcadores acima: o poder adicionou 3 cristais azuis e 3 vermelhos.\n\n(Clique para continuar)");
			QualEtapa=5;
			Time.timeScale=0f;
		}
	}

	/// <summary>
	/// Pauses time and sound behind the pause canvas.
	/// </summary>
	public void BTNReturn2Menu(){
		Time.timeScale=0f;
		canvasMenuPause.gameObject.SetActive(true);
		sound.Pause();
	}
	
	/// <summary>
	/// Continue always resumes at timeScale 1; quit loads the menu scene.
	/// </summary>
	public void BTNContinueQuit(bool continueGame){
		if(continueGame){
			sound.Play();
			canvasMenuPause.gameObject.SetActive(false);
			Time.timeScale=1f;
		}else{
			SceneManager.LoadScene("sceneMenu");
		}
		
	}

	/// <summary>
	/// true selects the English texts and false the Portuguese ones, for every later message. The
	/// call then swaps the language canvas for the card canvas.
	/// </summary>
	public void btnWhichLanguage(bool b){
		whichLanguage=b;
		if(whichLanguage)initText.text="Space Travel! There is a power up in a card below... choose:";
		else initText.text="Viagem espacial! Voce pode encontrar um 'power up' nas cartas abaixo... escolha:";
		canvasInit.gameObject.SetActive(false);
		canvas.gameObject.SetActive(true);
	}
}
