using UnityEngine;

/// <summary>
/// Start and Update hold no logic, so this component does nothing.
/// </summary>
public class DataManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	
	
	}
	
	// Update is called once per frame
	void Update () {
	}
}
