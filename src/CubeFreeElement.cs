/*
 * Defines the cube free element. InitData sets health, speed, untouched state and the CUBE type
 * before base initialization, and Start loops the Idle animation.
 */
using UnityEngine;

public class CubeFreeElement : FreeElement 
{
	public CubeFreeElement ()
	{
		
	}
	
	protected override string GetTypeName ()
	{
		return "CubeFreeElement";
	}
	
	public override void CreateObject ()
	{
		
	}
	
	public override void InitData ()
	{
		this.SetHealthPoint(100);
		this.SetSpeed(1f);
		this.SetTouched(false);
		this.SetElementType(Utils.FREE_ELEMENT_TYPE.CUBE);
		
		base.InitData();
	}
	
	protected override void Start ()
	{
		base.Start();
		
		this.PlayLoop("Idle");
	}
}
