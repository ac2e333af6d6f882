/*
 * Defines a dandelion element that pays out mana when tapped. Start caches the bonus value and the
 * label prefab, and RegisterInputs routes taps from child sprites into OnInput. OnInput either
 * clears the current selection or destroys the dandelion and awards mana scaled by its screen
 * height, spawning three floating labels.
 */
using UnityEngine;

public class DandelionFreeElement : FreeElement 
{
	private GameObject _manaPoint;
	
	private int manaAddValue;
	
	
	public	DandelionFreeElement () 
	{
		
	}
	
	protected override string GetTypeName ()
	{
		return "Dandelion_Element";
	}
	
	public override void CreateObject ()
	{
		
	}
	
	public override void InitData ()
	{
		this.SetHealthPoint(100);
		this.SetSpeed(1f);
		this.SetTouched(false);
		this.SetElementType(Utils.FREE_ELEMENT_TYPE.DANDELION);
		
		base.InitData();
	}
	
	protected override void Start ()
	{
		// Both values are read once here, so later changes to GameManager.ManaMultiAddValue or
		// LineManager.ManaPoint do not affect this element.
		this.manaAddValue = GameManager.ManaMultiAddValue;
		
		this._manaPoint = LineManager.ManaPoint;
		
		base.Start();
		
		this.PlayLoop("Idle");
	}
	
	public override void RegisterInputs()
	{
		// Every child carrying an OTObject forwards its input here. If several do, the child field
		// ends up holding the last one found.
		foreach(Transform child in transform)
		{
			OTObject temp = child.gameObject.GetComponent<OTObject>();
		 	
			if(temp != null)
			{
				temp.onInput = this.OnInput;
				this.child = temp;
			}
		}
		
		this.onUnityCollision = OnUnityCollision;
		this.onCollision = OnCollision;
	}
	
	public override void OnInput (OTObject owner)
	{
		// Taps are ignored while drawing is not allowed.
		if(!StateGPManager.CanDrawn())  return;
		
		if(GameManager.FiniteStateMachine.GetCurrentState() == FlowChallenge.Instance)
		{
			GameManager.AddOneToDestroyElementCount(false);
		}
		
		AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.DANDYLION, false);
		
		// A non-empty selection means this tap cancels the selection: the dandelion, the line and
		// every chosen element are destroyed, and no mana is awarded.
		if(GameManager.GetChousenListElement().Count > 0)
		{
			this.DestroyWithParticle(false, null, false);
			
			LineManager.DestroyImmediately();
			
			GameManager.DestroyChousenElement(false);
		}
		else
		{
			DestroyWithAnimation("Destroy");
		
			// Drawing is switched off so that no line can start while the dandelion is being
			// destroyed.
			StateGPManager.SetStartCanDrawn(false);
			StateGPManager.SetCanDrawn(false);
		
			float yPos = OT.view.camera.WorldToScreenPoint(this.transform.position).y;
			
			// Mana grows with screen height, scaled to the reference height, and the int cast
			// truncates the result. For example, a y of 450 with a height ratio of 2 gives 4.5 × 2
			// = 9.
			int manaPointEarn = (int)(yPos / 100 * (Utils.DestinityHeight / Screen.height));
			
			if(GameManager.IsDandelionMulti)
			{
				manaPointEarn += this.manaAddValue;
			}
			
			if(LevelManager.isMiniGame || LevelManager.isEndless || LevelManager.isChallenge)
			{
				// Score, store mana and player mana all add three times the displayed per-label
				// amount, matching the three labels spawned below.
				PlayerStatInfo.Score += manaPointEarn * 3;
			}
			
			// Three labels show the same amount and fly off in three different directions.
			GameObject go = (GameObject)Object.Instantiate(this._manaPoint);
			go.transform.position = this.gameObject.transform.position;
			go.GetComponent<ManaPointEarn>().direction = new Vector2(1,1);
			go.GetComponent<TextMesh>().text = "+" + manaPointEarn;
			
			GameObject go1 = (GameObject)Object.Instantiate(this._manaPoint);
			go1.transform.position = this.gameObject.transform.position;
			go1.GetComponent<ManaPointEarn>().direction = new Vector2(1,-1.5f);
			go1.GetComponent<TextMesh>().text = "+" + manaPointEarn;
			
			GameObject go2 = (GameObject)Object.Instantiate(this._manaPoint);
			go2.transform.position = this.gameObject.transform.position;
			go2.GetComponent<ManaPointEarn>().direction = new Vector2(-1,0);
			go2.GetComponent<TextMesh>().text = "+" + manaPointEarn;
			
			if(GameManager.SGameType == EndType.ManaStore)
			{
				if(GameManager.GetCurrentState == Flow4Gameplay.Instance)
				{
					Flow4Gameplay.Instance.AddMana(manaPointEarn * 3);
				}
				else if(GameManager.GetCurrentState == FlowChallenge.Instance)
				{
					FlowChallenge.Instance.AddMana(manaPointEarn * 3);
				}
			}
			
			// Player mana is not added in mini-games or challenges, although those modes still add
			// to the score above.
			if(!LevelManager.isMiniGame && !LevelManager.isChallenge)
			{
				PlayerStatInfo.AddManaPoint(manaPointEarn * 3);
			}
		}
		
		// Set on both branches, so every handled tap marks the element as destroyed through this
		// path.
		this._destroyWithPowerUp = true;
	}
	
	protected override void Update ()
	{
		base.Update();	
	}
}
