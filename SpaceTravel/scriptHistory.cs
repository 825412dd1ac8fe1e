/*
 * Shows a story as a sequence of images, one at a time, while its audio fades in from silence.
 * BtnNext moves forward or back, plays a click and hides the back button on the first image.
 * Pressing next on index 3 loads the menu scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class scriptHistory : MonoBehaviour {

	AudioSource sound;
	public AudioClip click;
	public Image[] img;
	public Button prev;
	int wi=0;
	bool inc=false;

	// Use this for initialization
	void Start () {
		// Playback starts at volume 0 so InitSound can raise it gradually.
		sound=GetComponent<AudioSource>();
		sound.volume=0f;
		sound.Play();
		StartCoroutine(InitSound());
		for(int i=0; i<img.Length;i++)img[i].gameObject.SetActive(false);
		img[wi].gameObject.SetActive(true);
		prev.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Each frame adds 0.02*cont/5, and cont grows with real elapsed time, so the fade speeds up
	/// until the volume reaches 0.37.
	/// </summary>
	IEnumerator InitSound(){
		float cont=0.015f;
		while(sound.volume<0.37f){
			cont+=Time.unscaledDeltaTime;
			sound.volume+=0.02f*cont/5f;
			yield return null;
		}
	}

	public void BtnNext(bool next){
		// Index 3 is the last page, so img needs at least four entries, and next there leaves this
		// scene.
		if(next && wi==3){
			SceneManager.LoadScene("sceneMenu");
		}
		else if(next){wi++;img[wi].gameObject.SetActive(true);img[wi-1].gameObject.SetActive(false);sound.PlayOneShot(click,0.9f);}
		else { wi--;img[wi].gameObject.SetActive(true);img[wi+1].gameObject.SetActive(false);sound.PlayOneShot(click,0.9f);}
		// The back button is hidden on the first page so wi cannot go below 0.
		if(wi==0)prev.gameObject.SetActive(false);
		else if(wi<4)prev.gameObject.SetActive(true);
	}
}
