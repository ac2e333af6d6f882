/*
 * Defines the doll free element. InitData sets health, speed and untouched state before base
 * initialization, and Start loops Idle.
 */
using UnityEngine;

public class DollFreeElement : FreeElement 
{
	public	DollFreeElement ()
	{
	
	}
	
	protected override string GetTypeName ()
	{
		return "Doll_Element";
	}
	
	public override void CreateObject ()
	{
		
	}
	
	public override void InitData ()
	{
		this.SetHealthPoint(100);
		this.SetSpeed(1f);
		this.SetTouched(false);
		
		base.InitData();
	}
	
	protected override void Start ()
	{
		base.Start();
		
		this.PlayLoop("Idle");
	}
}
