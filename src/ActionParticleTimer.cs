/*
 * Moves a short-lived effect object and removes it on a timer. Start scales a child particle
 * emitter's size range by screen width over Utils.DestinityWidth. Each Update spins the object
 * about Z at rotation degrees per second, drifts it vertically under random acceleration, and
 * destroys it once time passes endtTime.
 */
using UnityEngine;

public class ActionParticleTimer : MonoBehaviour {
	
	public float endtTime = 2.0f;
	public float myRandomMovement = 0;
	public float time = 0;
	
	private Vector3 myAcceleration = Vector3.zero;
	private Vector3 myVelocity = Vector3.zero;
	public float rotation = 0;
	private float deltaTime;
	
	public ParticleEmitter emiter;
	
	// Use this for initialization
	void  Start ()
	{
		// Each child overwrites emiter, so the last child's emitter, or null, is kept.
		foreach (Transform child in transform)
		{
			emiter = child.gameObject.GetComponent<ParticleEmitter>();
		}
		
		
		if (emiter == null)
			return;
		
		emiter.minSize = emiter.minSize * (Screen.width / Utils.DestinityWidth);
		emiter.maxSize = emiter.maxSize * (Screen.width / Utils.DestinityWidth);
		
	}
	
	void  Update ()
	{
		deltaTime = Time.deltaTime;
		transform.Rotate(0,0,rotation*deltaTime);

		
		myAcceleration = myAcceleration + (Random.insideUnitSphere * (Random.Range(-1f, 1f) * myRandomMovement)) * deltaTime;
		// Only vertical drift is kept.
		myAcceleration.x = 0;
		myAcceleration.z = 0;
		
		if (transform.position.y > Screen.height/2 || transform.position.y < -Screen.height/2)
		{
			myAcceleration = -myAcceleration;
			myVelocity = new Vector3 (0, (Random.value * myRandomMovement / 50) * myAcceleration.y, 0);

		}
		
		myVelocity = myVelocity + myAcceleration * deltaTime;
		transform.position = transform.position + myVelocity * deltaTime;
		
		if (time > endtTime)
			DestroyImmediate (gameObject);
		
		time += deltaTime;
	}
}
