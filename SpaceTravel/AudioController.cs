/*
 * Loops a random one of the first three clips in cs from startup; BtnFadeOut loads the menu scene
 * asynchronously while fading this audio out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AudioController : MonoBehaviour {
    public AudioClip[] cs;

    AudioSource sound;

    void Awake () {
        sound = GetComponent<AudioSource>();
        sound.clip = cs[Random.Range(0,3)];
        sound.loop = true;
        sound.Play();
    }

    public void BtnFadeOut() {
        StartCoroutine(Progress2Scene());
    }

    IEnumerator Progress2Scene() {
        AsyncOperation operation = SceneManager.LoadSceneAsync("sceneMenu");
        while(!operation.isDone) {
            float progress = Mathf.Clamp01(operation.progress);
            // Subtracts the current load progress (0 to 1) every frame, so the fade speeds up as
            // loading advances.
            sound.volume = sound.volume - progress;
            yield return null;
        }
    }
}
