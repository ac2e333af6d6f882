/*
 * Waits until accumulated frame time exceeds endtTime, then turns off gManager.mblure if it is set
 * and destroys its own object.
 */
using UnityEngine;

public class ActionTimer : MonoBehaviour {
	
	public float endtTime = 2.0f;
	public float time = 0;
	public GameManager gManager;
	// Use this for initialization
	void  Start ()
	{
		
	}
	
	void  Update ()
	{
		if (time > endtTime)
		{
			if (gManager.mblure != null)
				gManager.mblure.enabled = false;
			DestroyImmediate (gameObject);
		}

		time += Time.deltaTime;
	}
}
