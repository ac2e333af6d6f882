/*
 * Defines the firefly free element. InitData sets its stats and the FIREFLY type before base
 * initialization, Start loops the Idle animation, and Update only runs the base update.
 */
using UnityEngine;

public class FireflyFreeElement : FreeElement 
{
	public	FireflyFreeElement ()
	{

	}
	
	protected override string GetTypeName ()
	{
		return "Firefly_Element";
	}
	
	public override void CreateObject ()
	{
		
	}
	
	public override void InitData ()
	{
		this.SetHealthPoint(100);
		this.SetSpeed(1f);
		this.SetTouched(false);
		this.SetElementType(Utils.FREE_ELEMENT_TYPE.FIREFLY);
		
		base.InitData();
	}
	
	protected override void Start ()
	{
		base.Start();
		
		this.PlayLoop("Idle");
	}
	
	protected override void Update ()
	{
		base.Update();	
	}
}
