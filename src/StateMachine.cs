/*
 * Declares an empty MonoBehaviour with no per-frame behaviour.
 */
using UnityEngine;

public class StateMachine : MonoBehaviour 
{
	void Start () 
    {
	
	}

	void Update () 
    {
	
	}
}
