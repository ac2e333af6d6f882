/*
 * Train variant of the falling element. InitData sets health 100, speed 1, the train type and
 * rotation speed 1, and Start loops Idle.
 */
using UnityEngine;

public class TrainFreeElement : FreeElement
{
	public TrainFreeElement()
	{
		
	}
	
	protected override string GetTypeName()
	{
		return "TrainFreeElement";
	}
	
	public override void CreateObject()
	{
		
	}
	
	public override void InitData()
	{
		SetHealthPoint(100);
		SetSpeed(1.0f);
		SetTouched(false);
		SetElementType(Utils.FREE_ELEMENT_TYPE.TRAIN);
		rotationSpeed = 1;

		base.InitData();
	}
	
	protected override void Start()
	{
		base.Start();
	    PlayLoop("Idle");
	}
}
