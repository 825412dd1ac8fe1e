/*
 * Runs the player ship: it eases toward the height of the slpos slider, switches the shield colour
 * or fires during a boss, applies the pickup and hit codes held in theCollider, and ends the run.
 * Awake publishes the instance through SC, and most shared game state is read and written through
 * scriptRun.SR. Each frame Update moves the ship, then either refreshes the indestructible bar or
 * handles a pending colour press, and only then consumes theCollider. GameOver saves lifetime
 * totals and challenge flags, shows the game-over canvas and destroys this object, which stops its
 * Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class scriptCaracter : MonoBehaviour {
    
    /// <summary>
    /// Static handle set in Awake; other scripts read countBoss, tcolorBlue, shield, matShield and
    /// effectClip through it.
    /// </summary>
    public static scriptCaracter SC;
    
    public GameObject[] spaceship;
    public GameObject shield;    
    public GameObject firePlayer;
    /// <summary>
    /// Index 0 is the blue shield, 1 the other colour and 2 the indestructible look, so three
    /// entries are needed.
    /// </summary>
    public Material[] matShield;
    /// <summary>
    /// Used by index: 0 colour switch, 1 game over, 2 fire, 3 hit, 4 crystal pickup, 5 info popup,
    /// 6 power pickup, so at least seven clips.
    /// </summary>
    public AudioClip[] effectClip;
    /// <summary>
    /// Three labels in order blue, red, neutral, matching codes 1, 2 and 3.
    /// </summary>
    public Text[] btnCountCrystals;
    public Text txtShieldPlayer;
    public Slider slpos, slIndestruct;

    /// <summary>
    /// Per-run tallies that GameOver adds to saved totals and testChallenges compares to
    /// thresholds.
    /// </summary>
    public int countBlue, countRed, countNeutral, countBoss, countMeteor;
    /// <summary>
    /// tcolorBlue true means the shield shows matShield[0].
    /// </summary>
    public bool tcolorBlue, playerIndestruct;

    float initRot_x, initRot_y, initRot_z, posX, posZ;
    /// <summary>
    /// Score when indestructible mode began; the bar measures score gained since then.
    /// </summary>
    float rateIndestruct;
    /// <summary>
    /// Collision code written by ColliderPlayer: 0 means none, 1 to 9 are specific events, and
    /// anything else costs a shield.
    /// </summary>
    public int theCollider;
    /// <summary>
    /// Current eased height; it starts at 0 and carries over between frames.
    /// </summary>
    float uc;

    void Awake () {
        SC = this;
    }
    
    void Start () {
        // Locks the game to 30 frames; captureFramerate also makes Time.deltaTime a fixed 1/30.
        Application.targetFrameRate = 30;
        Time.captureFramerate = 30;

        slpos.value = 0;
        initRot_x = transform.localEulerAngles.x;
        initRot_y = transform.localEulerAngles.y;
        initRot_z = transform.localEulerAngles.z;
        posX = transform.localPosition.x;
        posZ = transform.localPosition.z;
        btnCountCrystals[0].text = string.Empty;
        btnCountCrystals[1].text = string.Empty;
        btnCountCrystals[2].text = string.Empty;
        txtShieldPlayer.text = scriptRun.SR.defenceLevel.ToString();
        playerIndestruct = false;
        countBoss = 0;
        countMeteor = 0;
        slIndestruct.gameObject.SetActive(false);
        // The spaceship array needs an entry at every typeOfNave index; the ship keeps the
        // prefab's x and becomes a child of this object.
        Instantiate(spaceship[scriptRun.SR.typeOfNave],new Vector3 (spaceship[scriptRun.SR.typeOfNave].transform.localPosition.x,0,0),Quaternion.Euler(0,90,-90), transform);
        
        // Replaces the prefab reference with the spawned instance, so later material changes apply
        // to the live shield.
        shield = Instantiate(shield, new Vector3(-17,0,0), Quaternion.identity, transform);
        tcolorBlue = true;
        shield.transform.GetComponentInChildren<Renderer>().material = matShield[0];
    }
    
    void Update () {
        positionPI();
        // While indestructible, a pending colour press is not handled here and changeColorNow
        // stays set.
        if (playerIndestruct == true) {
            // The bar drains as the score rises since pickup; at 110 points past pickup it reads
            // 20 and turns red.
            slIndestruct.value = 130 + (rateIndestruct - scriptRun.SR.score);
            slIndestruct.transform.localPosition = new Vector3(slIndestruct.transform.localPosition.x, transform.position.y * 32 - 37, slIndestruct.transform.localPosition.z);
            if (Mathf.Round(slIndestruct.value) == 20) {
                slIndestruct.fillRect.GetComponentInChildren<Image>().color = Color.red;
            }
        } else if (scriptRun.SR.changeColorNow == true) {
            // During a boss, the colour button fires instead of switching the shield colour.
            if (scriptRun.SR.theBoss == true) {
                fireNow();
            } else {
                fcnChangeColor();
            }
            scriptRun.SR.changeColorNow = false;
        }
        // Runs on every frame, after movement, in both branches above.
        testCollider();
    }

    void positionPI() {
        // Step per frame; at 30 frames a second this is about 0.058.
        float velocity = 1.75f * scriptRun.SR.dt;
        // Eases toward the slider height at 1.75 per second, and the tilt follows the remaining
        // gap.
        float dify = slpos.value * 1.02f - transform.localPosition.y; uc = uc + velocity * dify + 4e-11f * velocity * dify;
        transform.localPosition = new Vector3(posX, uc, posZ);
        transform.localEulerAngles = new Vector3(initRot_x, initRot_y, initRot_z + dify * 7);
    }
    
    void fcnChangeColor() {
        scriptRun.SR.sound.PlayOneShot(effectClip[0],0.7f);
        // scriptBoss also sets tcolorBlue to true and the blue material when a boss ends, so the
        // two stay matched.
        tcolorBlue = !tcolorBlue;
        if (tcolorBlue == true) {
            shield.transform.GetComponentInChildren<Renderer>().material = matShield[0];
        } else {
            shield.transform.GetComponentInChildren<Renderer>().material = matShield[1];
        }
    }

    void fireNow() {
        scriptRun.SR.sound.PlayOneShot(effectClip[2],0.55f);
        // The rotation (1,0,0,0) turns the shot 180 degrees about x; it starts at x -14 at the
        // ship's current height.
        Instantiate(firePlayer, new Vector3(-14,transform.position.y,0), new Quaternion (1,0,0,0));
    }

    /// <summary>
    /// Counts real frame time; with captureFramerate at 30, each second is 30 frames, so a 2-second
    /// notice lasts 60 frames.
    /// </summary>
    IEnumerator theInformation(int secTime, string theText) {
        scriptRun.SR.sound.PlayOneShot(effectClip[5],2); 
        float count = 0;
        scriptRun.SR.btnInfo.GetComponentInChildren<Text>().text = theText;
        scriptRun.SR.btnInfo.gameObject.SetActive(true);
        while (count < secTime) {
            count = count + Time.deltaTime;
            yield return null;
        }
        scriptRun.SR.btnInfo.gameObject.SetActive(false);
    }

    /// <summary>
    /// Reached from testCollider when a hit lands with no shield left.
    /// </summary>
    public void GameOver() {
        scriptRun.SR.finalGame = true;
        // Lifetime totals are read, incremented and written before the challenge check, which uses
        // the updated play count.
        int play = PlayerPrefs.GetInt("NumPlay") + 1;
        int ContBlue = PlayerPrefs.GetInt("ContBlue") + countBlue;
	    int ContRed = PlayerPrefs.GetInt("ContRed") + countRed;
	    int ContNeutral = PlayerPrefs.GetInt("ContNeutral") + countNeutral;
	
	    SaveDatas.SaveNumPlay(play);
        SaveDatas.SaveCountCrystal(ContBlue, ContRed, ContNeutral);
	    SaveDatas.SaveLastScore(scriptRun.SR.score);
        scriptRun.SR.sound.PlayOneShot(effectClip[1],5.2f);
        // Runs after the saves, so the new play count is checked against the plays challenge.
        testChallenges(play);
        scriptRun.SR.canvasGameOver.gameObject.SetActive(true);
        Instantiate(scriptRun.SR.ps[1], transform.localPosition, Quaternion.identity);
        // Destroying the ship ends its Update, so no further collisions are processed.
        Destroy(gameObject);
    }

	/// <summary>
	/// Example: with UPALL at 2, challenge 0 needs at least 12 blue and 12 red in one run, and
	/// challenges 1, 3 and 5 need 7, 7 and 12.
	/// </summary>
	public void testChallenges(int plays) {
		int countUnlocked = 0;
		int ch0 = PlayerPrefs.GetInt("Challenge0");
		int ch1 = PlayerPrefs.GetInt("Challenge1");
		int ch2 = PlayerPrefs.GetInt("Challenge2");
		int ch3 = PlayerPrefs.GetInt("Challenge3");
		int ch4 = PlayerPrefs.GetInt("Challenge4");
		int ch5 = PlayerPrefs.GetInt("Challenge5");
        // Thresholds are the base values plus the saved upgrade bonuses.
        int cginit = 10 + PlayerPrefs.GetInt("UPALL");
        int ciinit = 2 + PlayerPrefs.GetInt("UPBOSS");
        int citime = 5 + PlayerPrefs.GetInt("UPALL");
        int ciscore = 600 + PlayerPrefs.GetInt("UPSCORE");
        int ciplays = 10 + PlayerPrefs.GetInt("UPALL");
		
		// Challenges already at 1 stay unlocked and are not counted again.
		if (countBlue >= cginit && countRed >= cginit && ch0 != 1) {ch0 = 1; countUnlocked = countUnlocked + 1;}
		if (countNeutral >= citime && ch1 != 1) {ch1 = 1; countUnlocked = countUnlocked + 1;}
		if (countBoss >= ciinit && ch2 != 1) {ch2 = 1; countUnlocked = countUnlocked + 1;}
		if (countMeteor >= citime && ch3 != 1) {ch3 = 1; countUnlocked = countUnlocked + 1;}
		if (scriptRun.SR.score >= ciscore && ch4 != 1) {ch4 = 1; countUnlocked = countUnlocked + 1;}
		if (plays >= ciplays && ch5 != 1) {ch5 = 1; countUnlocked = countUnlocked + 1;}
		SaveDatas.SaveChallenges(ch0, ch1, ch2, ch3, ch4, ch5);
		// The count covers only challenges newly unlocked by this run; the notice stays visible
		// because nothing here hides it.
		scriptRun.SR.btnInfo.GetComponentInChildren<Text>().text = "->  " + countUnlocked.ToString() + " Challenge(s) unlocked  <-";
		scriptRun.SR.btnInfo.gameObject.SetActive(true);	
	}

	public void testCollider() {
	    // Each branch resets the code to 0, so an event is applied once and the next frame does
	    // nothing until a new code is written.
	    if (theCollider != 0) {
		    if (theCollider == 1) {
			    countBlue = countBlue + 1;
			    scriptRun.SR.sound.PlayOneShot(effectClip[4],0.23f);
			    btnCountCrystals[0].text = countBlue.ToString();
			    theCollider = 0;
		    } else if (theCollider == 2) {
			    countRed = countRed + 1;
			    scriptRun.SR.sound.PlayOneShot(effectClip[4],0.23f);
			    btnCountCrystals[1].text = countRed.ToString();	
			    theCollider = 0;
            } else if (theCollider == 3) {
			    countNeutral = countNeutral + 1;
			    scriptRun.SR.sound.PlayOneShot(effectClip[4],0.23f);
			    btnCountCrystals[2].text = countNeutral.ToString();	
			    theCollider = 0;
		    } else if (theCollider == 4) {
			    // Meteors only raise the tally that challenge 3 checks; no sound or label changes.
			    countMeteor = countMeteor + 1;
                theCollider = 0;
            } else if (theCollider == 5) {
                scriptRun.SR.sound.PlayOneShot(effectClip[6],1.8f);
                scriptRun.SR.defenceLevel = scriptRun.SR.defenceLevel + 1;
                // Restores the white shield icon that a drop to zero turned red.
                scriptRun.SR.imgShield.GetComponentInChildren<Image>().color = Color.white;
                txtShieldPlayer.text = scriptRun.SR.defenceLevel.ToString();
                StartCoroutine(theInformation(2, "+1 Shield."));
				theCollider = 0;	
            } else if (theCollider == 6) {
                countNeutral = countNeutral + 3;
                scriptRun.SR.sound.PlayOneShot(effectClip[6],1.8f);
			    btnCountCrystals[2].text = countNeutral.ToString();
                StartCoroutine(theInformation(2, "+3 Neutral crystals"));
				theCollider = 0;	
            } else if (theCollider == 7) {
                scriptRun.SR.sound.PlayOneShot(effectClip[6],1.8f);
                // Switches to the indestructible material and records the current score as the
                // bar's start point.
                shield.transform.GetComponentInChildren<Renderer>().material = matShield[2];
                rateIndestruct = scriptRun.SR.score;
                slIndestruct.gameObject.SetActive(true);
                playerIndestruct = true;
                StartCoroutine(theInformation(2, "Indestructible mode -> ON!!!"));
                theCollider = 0;	
            } else if (theCollider == 8) {
                countBlue = countBlue + 3;
                countRed = countRed + 3;
                scriptRun.SR.sound.PlayOneShot(effectClip[6],1.8f);
                btnCountCrystals[0].text = countBlue.ToString();
			    btnCountCrystals[1].text = countRed.ToString();	
                StartCoroutine(theInformation(2, "+3 Blue and Red crystals"));
                theCollider = 0;	
            } else if (theCollider == 9) {
                // Code 9 and every unlisted code follow the same path: burst effect, then lose a
                // shield or end the game.
                Instantiate(scriptRun.SR.ps[2], transform.localPosition, Quaternion.identity);
                theCollider = 0;
                // With no shield left, a hit ends the game.
                if (scriptRun.SR.defenceLevel > 0) {
                    scriptRun.SR.sound.PlayOneShot(effectClip[3],0.55f);
                    scriptRun.SR.defenceLevel = scriptRun.SR.defenceLevel - 1;
                    txtShieldPlayer.text = scriptRun.SR.defenceLevel.ToString();
                    // The warning fires only on the step from 1 to 0; the next hit after that
                    // calls GameOver.
                    if (scriptRun.SR.defenceLevel == 0) {
                        scriptRun.SR.imgShield.GetComponentInChildren<Image>().color = Color.red;
					    StartCoroutine(theInformation(3, "You don't have shield. Be careful!"));
                    }
			    } else {
				    GameOver();
			    }
            } else { //qualquer outra coisa
                Instantiate(scriptRun.SR.ps[2], transform.localPosition, Quaternion.identity);
                theCollider = 0;
                if (scriptRun.SR.defenceLevel > 0) {
                    scriptRun.SR.sound.PlayOneShot(effectClip[3],0.55f);
                    scriptRun.SR.defenceLevel = scriptRun.SR.defenceLevel - 1;
                    txtShieldPlayer.text = scriptRun.SR.defenceLevel.ToString();
                    if (scriptRun.SR.defenceLevel == 0) {
                        scriptRun.SR.imgShield.GetComponentInChildren<Image>().color = Color.red;
					    StartCoroutine(theInformation(3, "You don't have shield. Be careful!"));
                    }
			    } else {
				    GameOver();
			    }
		    }
	    }
    }    
}
