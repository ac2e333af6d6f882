/*
 * Plays a particle system for one particle lifetime, then stops it and deactivates its game
 * object; Stop ends playback early without deactivating it.
 */
using UnityEngine;

public class ParticleDisabler : MonoBehaviour {
	
	public ParticleSystem particles;
	public bool isPlaying = false;
	public float playTime =0.0f;

	void Start () {
	
	}

	
	void Update () {
		if(isPlaying)
		{
			playTime -=Time.deltaTime;

			if(playTime<0.0f)
			{
				isPlaying =false;
				particles.Stop();
				gameObject.active =false;
			}
		}
	}

	public void Play(){
		if(particles!=null){
			particles.Play();
			playTime =particles.startLifetime;
			isPlaying =true;
		}
	}

	public void Stop(){
		if(particles!=null){
			particles.Stop();
			isPlaying =false;
		}
	}
}
