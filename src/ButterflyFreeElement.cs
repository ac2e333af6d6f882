/*
 * Defines the butterfly free element. InitData sets health 100, speed 1 and the BUTTERFLY type
 * before calling the base InitData, and Start begins the looping Idle animation.
 */
using UnityEngine;

public class ButterflyFreeElement : FreeElement 
{
	public	ButterflyFreeElement () 
	{
		
	}
	
	protected override string GetTypeName ()
	{
		return "Butterfly_Element";
	}
	
	public override void CreateObject ()
	{
		
	}
	
	public override void InitData ()
	{
		this.SetHealthPoint(100);
		this.SetSpeed(1f);
		this.SetTouched(false);
		this.SetElementType(Utils.FREE_ELEMENT_TYPE.BUTTERFLY);
		
		base.InitData();
	}
	
	protected override void Start ()
	{
		base.Start();
		
		this.PlayLoop("Idle");
	}
}
