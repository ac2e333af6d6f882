using UnityEngine;

/// <summary>
/// Turns the object round its z axis.
/// </summary>
public class ClockElementRotater : MonoBehaviour
{
	public float speed = -30f;		// degrees per second
	
	void Update()
	{
		transform.Rotate(0f, 0f, speed * Time.deltaTime);
	}
}
