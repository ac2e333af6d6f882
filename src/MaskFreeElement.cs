/*
 * Mask variant of the falling element. InitData sets health 100, speed 1, the mask type and
 * rotation speed 1 before the base sizing, and Start loops Idle.
 */
using UnityEngine;

public class MaskFreeElement : FreeElement
{
    public MaskFreeElement()
    {}

    protected override string GetTypeName()
    {
        return "MaskFreeElement";
    }

    public override void CreateObject()
    {
    }

    public override void InitData()
    {
        SetHealthPoint(100);
        SetSpeed(1.0f);
        SetTouched(false);
		SetElementType(Utils.FREE_ELEMENT_TYPE.MASK);
        rotationSpeed = 1;

        base.InitData();
    }

    protected override void Start()
    {
        base.Start();
        PlayLoop("Idle");
    }
}
