/*
 * Defines the car free element. InitData sets health, speed, untouched state and the CAR type
 * before base initialization, Start loops Idle, and Update only defers to the base class.
 */
using UnityEngine;

public class CarFreeElement : FreeElement 
{
	public	CarFreeElement () {
		
	}
	
	protected override string GetTypeName ()
	{
		return "Cary_Element";
	}
	
	public override void CreateObject ()
	{
		
	}
	
	public override void InitData ()
	{
		this.SetHealthPoint(100);
		this.SetSpeed(1f);
		this.SetTouched(false);
		this.SetElementType(Utils.FREE_ELEMENT_TYPE.CAR);
		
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
