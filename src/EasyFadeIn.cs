/*
 * Raises the audio volume each physics step until it reaches 1, then removes this component.
 */
using UnityEngine;

public class EasyFadeIn : MonoBehaviour {

    public AudioSource audio;
    public int approxSecondsToFade = 10;
	
	// Update is called once per frame
	void FixedUpdate () 
    {
        if (audio.volume < 1)
        {
            // With approxSecondsToFade 10 each step adds deltaTime/11, so a fade from silence
            // takes about 11 seconds.
            audio.volume = audio.volume + (Time.deltaTime / (approxSecondsToFade + 1));
        }
        else
        {
            Destroy(this);
        }
	}
}
