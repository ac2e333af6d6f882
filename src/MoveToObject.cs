/*
 * Flies an object in a straight line toward target. Once it is within deltaCollision of target on
 * both x and y, it waits endtTime seconds and then calls element's mana or plain particle-destroy
 * method, as isMana selects, before removing itself.
 */
using UnityEngine;

public class MoveToObject : MonoBehaviour {
	public float endtTime = 2.0f;
	public float time = 0;
	
	
	public Vector3 target = Vector3.zero;
	private Vector3 direction = Vector3.zero;
	public float	moveSpeed = 10.0f;
	
	public FreeElement element;
	
	public float deltaCollision = 50.0f;
	
	private bool isCollision;
	public bool isMana;
	public int startMana = 1;

	private Vector3 _position = Vector3.zero;
	
	public ParticleEmitter emiter;
	
	// Use this for initialization
	void  Start ()
	{
		
		direction = target - transform.position;
		direction.Normalize();
		_position = transform.position;
		
		foreach (Transform child in transform)
		{
			emiter = child.gameObject.GetComponent<ParticleEmitter>();
		}
		
		
		// Without a child emitter Start stops here, so moveSpeed keeps its field value instead of
		// the screen-scaled 1000.
		if (emiter == null)
			return;
		
		emiter.minSize = emiter.minSize * (Screen.width / Utils.DestinityWidth);
		emiter.maxSize = emiter.maxSize * (Screen.width / Utils.DestinityWidth);
		
		moveSpeed = 1000.0f * (Screen.width / Utils.DestinityWidth);
		
	}
	
	void  Update ()
	{
		
		if (isCollision == false)
		{
		
			_position +=  direction * moveSpeed * Time.deltaTime;
			transform.position = _position;
			
			// This is a box test on x and y only; z is ignored.
			if (Mathf.Abs(target.x - _position.x) < deltaCollision && Mathf.Abs(target.y - _position.y) < deltaCollision)
			{
				isCollision = true;
			}
			
		}
		else
		{
			if (time > endtTime)
			{
				if (isMana)
					element.DestroyWithParticleAndGetMana(startMana, true, null);
				else
				{
					element.DestroyWithParticle(true, null, false);
				}
				DestroyImmediate (gameObject);
			}

			
			
			time += Time.deltaTime;
		}
	}
	
	
}
