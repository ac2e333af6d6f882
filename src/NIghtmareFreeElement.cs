/*
 * A falling element the player must avoid. Touching it or colliding with it ends the current
 * drawing and drops the chosen element without destroying this one. It keeps the base falling and
 * rotation but uses a smaller input collider and turns the collider-radius switching into no-ops.
 * In ElementSurvival games every Destroy also adds a nightmare to the current flow.
 */
using UnityEngine;

public class NightmareFreeElement : FreeElement
{
	bool isTouchedNightmare = false;

    public NightmareFreeElement()
    {

	}

	protected override string GetTypeName()
	{
		return "Nightmare_Element";
	}
	
	public override void CreateObject()
	{
	
	}

    protected override void Awake()
    {
        // base.Awake sets the child radius to 0.7 first, and this line then shrinks it to 0.2.
        base.Awake();
        SphereCollider sc2 = ((SphereCollider)child.gameObject.GetComponent(typeof(SphereCollider)));

        if (sc2 != null)
        {
            sc2.radius = CHOUSEN_INPUT_RADIUS_SIZE;
        }

    }

	public override void InitData()
	{
		SetHealthPoint(100);
		SetSpeed(1.0f);
		SetTouched(false);
		SetElementType(Utils.FREE_ELEMENT_TYPE.NIGHTMARE);
		
		base.InitData();
	}

	protected override void Start()
	{
		base.Start();
	    PlayLoop("Idle");
	}
	
    /// <summary>
    /// Same wiring as the base method, without the idle particle lookup.
    /// </summary>
    public override void RegisterInputs()
    {
        foreach (Transform child1 in transform)
        {
            OTObject currentChild = ((OTObject)child1.gameObject.GetComponent(typeof(OTObject)));
            if (currentChild != null)
            {
                currentChild.onInput = OnInput;
                child = currentChild;
            }
        }

        onUnityCollision = OnUnityCollision;

        onCollision = OnCollision;

    }

    public override void OnInput(OTObject owner)
	{
		// Ignored while drawing is not allowed. Otherwise it stops drawing, drops the chosen
		// element and calls DestroyOnNightmareTouch.
		if (!StateGPManager.CanDrawn())
		{
			return;
		}
		StateGPManager.SetStartCanDrawn(false);
		StateGPManager.SetCanDrawn(false);
		GameManager.DestroyChousenElement(true);
		LineManager.DestroyOnNightmareTouch();
	}
	
	public override void OnUnityCollision(GameObject owner)
	{
        // Unlike the base method, the element itself is not destroyed.
        if (!IsTouched() && !isDestroy)
        {
            StateGPManager.SetCanDrawn(false);
            GameManager.DestroyChousenElement(true);
            LineManager.DestroyImmediately();

            if (LevelManager.actualLevel == Utils.LEVEL.LEVEL_1)
            {
                GameManager.TutorialLauncher.UpdateForTut(10, 2);
            }
        }
	}

    public override void SetFreeParameters()
    {

    }

    public override void SetChousenParameters()
	{
	
	}

    public override void OnCollision(OTObject owner)
    {
        // Non-nightmare contact drops the chosen element, and the line is cleared in every case
        // that gets past the check. Neither element is destroyed here.
        if ((owner as FreeElement).isDestroy == true)
            return;

		if ((owner.collisionObject as FreeElement).GetElementType() != Utils.FREE_ELEMENT_TYPE.NIGHTMARE)
		{
		    GameManager.DestroyChousenElement(true);
		}
        
		LineManager.DestroyImmediately();
    }

    public override void Destroy()
    {
        base.Destroy();

        // Adds the nightmare to FlowChallenge when that is the current state, and to Flow4Gameplay
        // otherwise.
        if (GameManager.SGameType == EndType.ElementSurvival)
        {
            if (GameManager.GetCurrentState == FlowChallenge.Instance)
                FlowChallenge.Instance.AddNightmare();
            else
                Flow4Gameplay.Instance.AddNightmare();
        }
    }
}
