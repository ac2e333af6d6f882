using UnityEngine;

/// <summary>
/// Empty behaviour; it adds no logic to the object it is on.
/// </summary>
public class Shoop : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
