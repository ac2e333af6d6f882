using UnityEngine;

/// <summary>
/// Line subtype that only passes calls on to the base class.
/// </summary>
public class GoldLine : Line
{
	// Use this for initialization
	protected override void Start ()
    {
        base.Start();
	}

    public void Inicialize()
    {

    }
	
	// Update is called once per frame
	protected override void Update ()
    {
        base.Update();
	}
}
