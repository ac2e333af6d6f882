/*
 * A menu item that spends mana to unlock one disabled slot when tapped. Its tap handler is wired
 * after base.Start and is gated by CanDrawn. CanDrawn is cleared even if the unlock fails.
 */
using UnityEngine;

public class UnlockSlotMenuPowerUpItem : MenuPowerUpItem 
{    
	protected override string GetTypeName()
    {
        return "MenuPowerUpItem";
    }
	
	//---------------------------------------------------------------------
	
	protected override void Start()
	{
		base.Start();
		
		onInput = OnInput;
	}
	
	//---------------------------------------------------------------------
	
	private void _UnlockSlot() {
		// Mana must be strictly greater than cost, so 50 mana against a cost of 50 fails.
		if(PlayerStatInfo.Mana > cost && GUIManager.DisActiveSlot > 0) {
			PlayerStatInfo.Mana -= cost;
			GUIManager.DisActiveSlot--;
		}
	}
	
	//---------------------------------------------------------------------
	
	//OnInput for button
    public void OnInput(OTObject owner)
    {
		if(!StateGPManager.CanDrawn())
				return;
		
		_UnlockSlot();
        StateGPManager.SetCanDrawn(false);
    }
}
