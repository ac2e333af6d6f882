/*
 * Waits until accumulated frame time exceeds endtTime, then deactivates gObject with all its
 * children and destroys its own object.
 */
using UnityEngine;

public class DisActiveObjectTimer : MonoBehaviour {
	
	public float endtTime = 2.0f;
	public float time = 0;
	public GameObject gObject;
	// Use this for initialization
	void  Start ()
	{
		
	}
	
	void  Update ()
	{
		if (time > endtTime)
		{
			gObject.SetActiveRecursively (false);
			DestroyImmediate (gameObject);         
		}
		
		
		time += Time.deltaTime;
	}
}
