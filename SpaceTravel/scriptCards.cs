/*
 * Runs a pick-one-of-three card bonus in which mysort secretly marks the winning card, and a
 * winning pick reveals one of three powers and later grants it. It also measures an average frame
 * time into scriptRun.SR.dt. The reveal finishes only after that measurement, ramping time scale
 * back to 1 and clearing pauseAllSystemNow.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class scriptCards : MonoBehaviour {
	
	public GameObject[] power;
    public Canvas canvas;
    public Button[] btn;
    public Sprite[] imgs;
    public AudioClip[] effectClip;
    public int mysort, bc;

    bool dtOK, choiseTheCard;
    int countInit, wp;

    void Start () {
        canvas.gameObject.SetActive(true);
        countInit = 0;
        // 9 means no chosen card is waiting to be resolved.
        bc = 9;
        mysort = Random.Range(0, 3);
        choiseTheCard = false;
        dtOK = false;
    }
    
    void Update() {
        if (countInit < 10) {
            countInit++;
        } else if (countInit == 10) {
            StartCoroutine(getDT());
            countInit++;
        }
        if (bc != 9 && dtOK == true) {
            StartCoroutine(finishCard(bc));
            bc = 9;
        }
    }

    public void choiseCard(int wc) {
        if (choiseTheCard == false) {
            bc = wc;
            if (bc == mysort) {
                // wp, from 1 to 3, picks the sprite here and power[wp-1] in finishCard.
                wp = Random.Range(1, 4);
                btn[bc].GetComponentInChildren<Image>().sprite = imgs[wp];
                scriptRun.SR.sound.PlayOneShot(effectClip[0],0.4f);
            } else {
                btn[bc].GetComponentInChildren<Image>().sprite = imgs[0];
                scriptRun.SR.sound.PlayOneShot(effectClip[1],3.5f);
            }
            choiseTheCard = true;
        }
    }

    /// <summary>
    /// Averages 100 unscaled frame durations, so 1.6 s in total gives a dt of 0.016.
    /// </summary>
    IEnumerator getDT() {
        scriptRun.SR.dt = 0;
        int count = 0;
        while (count < 100) {
            scriptRun.SR.dt = scriptRun.SR.dt + Time.unscaledDeltaTime;
            count++;
            yield return null;
        }
        scriptRun.SR.dt = scriptRun.SR.dt / count;
        dtOK = true;
    }

    IEnumerator finishCard(int i) {
        float count = 0.015f;
        // Raises time scale from 0.015 by real elapsed time, so it reaches 1 after about one
        // second.
        while (count < 1) {
            count = count + Time.unscaledDeltaTime;
            Time.timeScale = count; 
            yield return null;    
        }
        canvas.gameObject.SetActive(false);
        Instantiate(scriptRun.SR.ps[0], transform.localPosition, Quaternion.identity);
        scriptRun.SR.sound.PlayOneShot(effectClip[2],1.3f);
        if (i == mysort) {
            Instantiate(power[wp-1]);
        }
        Time.timeScale = 1;
        scriptRun.SR.pauseAllSystemNow = false;
        Destroy(gameObject);
    }
}
