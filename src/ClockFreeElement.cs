/*
 * Defines the clock free element. InitData sets health 100, speed 1, untouched and the CLOCK type
 * before base initialization, Start plays Idle in a loop, and Update adds nothing to the base.
 */
using UnityEngine;

public class ClockFreeElement : FreeElement 
{
	public	ClockFreeElement () 
	{
		
	}
	
	protected override string GetTypeName ()
	{
		return "Clock_Element";
	}
	
	public override void CreateObject ()
	{
		
	}
	
	public override void InitData ()
	{
		this.SetHealthPoint(100);
		this.SetSpeed(1f);
		this.SetTouched(false);
		this.SetElementType(Utils.FREE_ELEMENT_TYPE.CLOCK);
		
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
