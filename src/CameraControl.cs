/*
 * Places this object behind and above Target every LateUpdate, then turns it to look at Target.
 */
using UnityEngine;

public class CameraControl: MonoBehaviour 
{
	public Transform Target;
    private Transform _transform;

	public float Zoom = 70.0f;
	
	public float zoomMin = 10.0f;
	public float zoomMax = 100.0f;

	public float seekTime = 1.0f;
	
	void Start()
	{
        _transform = this.transform;
	}
	
	void LateUpdate () 
	{
		Zoom = Mathf.Clamp(Zoom, zoomMin, zoomMax);

        // Zoom 70 puts the camera 70 units back along Target's forward and 70 up, looking down at
        // 45 degrees.
        _transform.position = Target.position + Target.forward * -Zoom + Target.up * Zoom;
        _transform.rotation = Target.rotation;
        _transform.LookAt(Target);
    }

 }
