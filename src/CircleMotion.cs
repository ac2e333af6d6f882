using UnityEngine;

/// <summary>
/// Moves the object round a circle about the place it starts at.
/// </summary>
public class CircleMotion : MonoBehaviour
{
	public float radius = 20f;
	public float speed = 1f;		// radians per second
	
	Vector3 _center;
	float _angle = 0f;
	
	void Awake()
	{
		_center = transform.position;
	}
	
	/// <summary>
	/// The radius is set for the 640 wide layout; this fits it to the screen width.
	/// </summary>
	public void resizeRadius()
	{
		radius = radius * (Screen.width / Utils.DestinityWidth);
	}
	
	void Update()
	{
		_angle += speed * Time.deltaTime;
		transform.position = new Vector3(_center.x + Mathf.Cos(_angle) * radius, _center.y + Mathf.Sin(_angle) * radius, _center.z);
	}
}
