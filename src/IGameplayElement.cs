using UnityEngine;

/// <summary>
/// Empty component with no behaviour.
/// </summary>
public class IGameplayElement : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
    void Update()
    {

    }
}
