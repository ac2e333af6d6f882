/*
 * Tombstone variant of the falling element. InitData sets health 100, speed 1 and the tombstone
 * type, leaves rotation speed unset, and Start loops Idle.
 */
using UnityEngine;

public class TombstoneFreeElement : FreeElement
{	
    public TombstoneFreeElement()
    {

	
	}

	protected override string GetTypeName()
	{
		return "Tombstone_Element";
	}
	
	public override void CreateObject()
	{
	
	}

	public override void InitData()
	{
		SetHealthPoint(100);
		SetSpeed(1.0f);
		SetTouched(false);
		SetElementType(Utils.FREE_ELEMENT_TYPE.TOMBSTONE);
		
		base.InitData();
	}

	protected override void Start()
	{
		base.Start();
	    PlayLoop("Idle");
	}
	
	protected override void Update()
	{
	    base.Update();
	}
}
