/*
 * Lowers the audio volume each physics step until it reaches 0, then stops the source and removes
 * this component.
 */
using UnityEngine;

public class EasyFadeOut : MonoBehaviour {

    public AudioSource audio;
    public int approxSecondsToFade = 2;
	
	// Update is called once per frame
	void FixedUpdate () 
    {
        if (audio.volume > 0)
        {
            // The default of 2 gives a step of deltaTime/3, so a fade from full volume takes about
            // three seconds.
            audio.volume = audio.volume - (Time.deltaTime / (approxSecondsToFade + 1));
        }
        else
        {
            audio.Stop();
            Destroy(this);
        }
	}
}
