using UnityEngine;

/// <summary>
/// A power-up on the shop shelf, with its prices and texts. A tap on an unlocked item opens its
/// buy view.
/// </summary>
public class MenuPowerUpItem : OTSprite
{
	public OTSprite botton;							// the item's button, its frame shows the level
	public Utils.POWER_UP_ELEMENT_TYPE itemType;
	public Utils.POWER_UP_LEVEL level;
	public bool isUnlock = false;
	public int cost;
	public int upgradeCost;
	public int secondUpgradeCost;
	public int textureIndex;						// frame of a known item
	public int textureOffindex;						// frame of an item not bought yet
	public string TextInfoNone = string.Empty;
	public string TextInfoCharm = string.Empty;
	public string TextInfoEnchant = string.Empty;
	
	protected override string GetTypeName()
	{
		return "MenuPowerUpItem";
	}
	
	protected override void Start()
	{
		base.Start();
		
		onInput = OnInput;
	}
	
	public void OnInput(OTObject owner)
	{
		if(!isUnlock || !StateGPManager.CanDrawn())
			return;
		
		if(PlayerStatInfo.IsSoundOn)
		{
			ShoopManager.SAudioSource.PlayOneShot(ShoopManager.instance.tapSound);
		}
		ShoopManager.ActualMenuItem = this;
		OT.view.position = ShoopManager.BuyBackground.position;
		StateGPManager.SetCanDrawn(false);
		
		ShoopManager.SetBuyInfo(frameIndex, level, cost, upgradeCost, secondUpgradeCost);
	}
}
