/*
 * Runs the shop screen, where power-ups are bought with mana through three tiers: possess
 * (NORMAL), charm (UPGRADE) and enchant (SECOND_UPGRADE). On Start, ClearData copies each unlocked
 * power-up's saved level onto its matching menu item, then Initialize wires the button handlers
 * once. Static wrappers forward to the instance set in Awake, so they work only after Awake has
 * run. SetBuyInfo fills the buy panel for actualMenuItem and enables only the next affordable
 * tier. Each purchase handler subtracts mana, raises the item's level, refreshes the buttons and
 * calls _SavePowerUpInfo, which writes the menu levels back to PlayerStatInfo and saves.
 */
using UnityEngine;

public class ShoopManager : MonoBehaviour 
{
	/// <summary>
	/// These are frame indices for an item's slot button, one per level: NONE uses unknowButton,
	/// NORMAL uses normalButton, UPGRADE uses charmButtonIndex and SECOND_UPGRADE uses
	/// EnchantButton. ClearData and the purchase handlers assign them.
	/// </summary>
	public int unknowButton = 16;
	public int offButton = 17;
	public int normalButton = 18;
	public int charmButtonIndex = 19;
	public int EnchantButton = 20;
	
	//for sounds and music buttons
	private bool touched = false;
	public AudioClip tapSound;
	private AudioSource audioSource;

	public MotionBlur mblure;

	//GPGUI
	//BUTTONS
	public OTSprite		backButton;
	public OTSprite		itemSlot;
	public OTSprite 	buyExitButton;
	public OTSprite 	charmButton;
	public OTSprite     enchantButton;
	public OTSprite 	possesButton;
	//TEXTS
	public TextMesh		possesPrice;
	public TextMesh		charmPrice;
	public TextMesh		enchantPrice;
	public TextMesh		itemName;
	public TextMesh		itemTxtInfo;
	public TextMesh		yourMana;
	//TEXTURES
	public Texture		charmActive;
	public Texture		charmInActive;
	public Texture		enchantActive;
	public Texture		enchantInActive;
	public Texture		possesActive;
	public Texture		possesInActive;
	public Texture		enchantLock;
	public Texture		charmLock;
	public Texture		enchantBuyed;
	public Texture		possesBuyed;
	public Texture		charmBuyed;
	
	public MenuPowerUpItem[] menuPUpItem;
	/// <summary>
	/// Keeps Initialize from running a second time on the same component when Start runs.
	/// </summary>
	private bool initialized = false;
	public OTFilledSprite _background;
	public OTFilledSprite buyBackground;
	
	/// <summary>
	/// The item currently shown in the buy panel. Every _SetBuyInfo* method and purchase handler
	/// reads it, so it must be set through ActualMenuItem before SetBuyInfo or any buy click.
	/// </summary>
	private MenuPowerUpItem actualMenuItem;

	/// <summary>
	/// Holds the last ShoopManager to run Awake. All static wrappers and properties dereference it.
	/// </summary>
	public static ShoopManager instance = null;
	void Awake()
	{
		instance = this;
	}
	void OnLevelWasLoaded(int level)
	{

	}
	// Use this for initialization
	void Start () 
	{
		// ClearData runs before the initialized check, so menu items resync with saved levels on
		// every Start.
		ClearData();

		if (!initialized)
		{
			Initialize();
		}
		
		GUIManager.ShoopMode();
	}
	
	/// <summary>
	/// For each menu item, ClearData scans the power-up array for entries of the same type. For an
	/// unlocked match it sets the shown frame, isUnlock, the button frame and the level. NONE shows
	/// textureOffindex; the other levels show textureIndex. Example: a NORMAL match gets
	/// textureIndex and button frame normalButton (18 by default). Items with no unlocked match
	/// keep their current values.
	/// </summary>
	public void ClearData()
	{
		PowerUp[] powerUps = PlayerStatInfo.PowerUpInf.powersUp;
		for (int i = 0; i < menuPUpItem.Length; ++i)
		{
			for (int j = 0; j < powerUps.Length; ++j)
			{
				if (menuPUpItem[i].itemType == powerUps[j].type)
				{
					if (!powerUps[j].isUnlock)
					{
						// This leaves the inner loop, so a locked match ends the search for this
						// menu item and any later entries of the same type are not examined.
						break;
					}
					switch (powerUps[j].level)
					{
					case Utils.POWER_UP_LEVEL.NONE:
						menuPUpItem[i].frameIndex = menuPUpItem[i].textureOffindex;
						menuPUpItem[i].isUnlock = true;
						menuPUpItem[i].botton.frameIndex = unknowButton;
						menuPUpItem[i].level = Utils.POWER_UP_LEVEL.NONE;
						break;
					case Utils.POWER_UP_LEVEL.NORMAL:
						menuPUpItem[i].frameIndex = menuPUpItem[i].textureIndex;
						menuPUpItem[i].isUnlock = true;
						menuPUpItem[i].botton.frameIndex = normalButton;
						menuPUpItem[i].level = Utils.POWER_UP_LEVEL.NORMAL;
						break;
					case Utils.POWER_UP_LEVEL.UPGRADE:
						menuPUpItem[i].frameIndex = menuPUpItem[i].textureIndex;
						menuPUpItem[i].isUnlock = true;
						menuPUpItem[i].botton.frameIndex = charmButtonIndex;
						menuPUpItem[i].level = Utils.POWER_UP_LEVEL.UPGRADE;
						break;
					case Utils.POWER_UP_LEVEL.SECOND_UPGRADE:
						menuPUpItem[i].frameIndex = menuPUpItem[i].textureIndex;
						menuPUpItem[i].isUnlock = true;
						menuPUpItem[i].botton.frameIndex = EnchantButton;
						menuPUpItem[i].level = Utils.POWER_UP_LEVEL.SECOND_UPGRADE;
						break;
					}
				}
			}
		}
	}
	
	private void Initialize()
	{
		InicializeBackground();
		_InicializeButton();
		
		TextMesh manaText = GameObject.Find("info").GetComponent<TextMesh>();
		// The check covers an "info" object that has no TextMesh; otherwise the text shows the
		// current mana.
		if (manaText)
		{
			manaText.text = PlayerStatInfo.Mana.ToString();
		}

		GameObject.Find("CircleMotion").GetComponent<CircleMotion>().resizeRadius();
		GameObject.Find("SmallCircle").GetComponent<CircleMotion>().resizeRadius();
		// audioSource is only assigned here, so the sound calls in the handlers depend on
		// Initialize having run.
		audioSource = GetComponent<AudioSource>();
		initialized = true;
	}
	//invokes
	public static	void InicializeBackground()
	{
		instance._InicializeBackground();
	}
	
	public static 	void SetBackground(string bcName)
	{
		instance._SetBackground(bcName);
	}
	public static 	void SetBuyInfo(int imageIndex, Utils.POWER_UP_LEVEL level, int cost, int upgrade_cost, int second_up_cost)
	{
		instance._SetBuyInfo(imageIndex, level, cost, upgrade_cost, second_up_cost);
	}
	
	public static	void SavePowerUpInfo()
	{
		instance._SavePowerUpInfo();
	}
	
	public static	void PossesButtonClick(OTObject owner = null)
	{
		instance.OnInputPossesButton(owner);
	}
	public static void BackBuyButtonClick(OTObject owner = null)
	{
		instance.OnInputBuyExitbutton(owner);
	}
	public static void BackShoopButtonClick(OTObject owner = null)
	{
		instance.OnInputBackButton(owner);
	}
	//GETTERS
	public static OTFilledSprite BuyBackground
	{
		get{return instance.buyBackground;}
		set{instance.buyBackground = value;}
	}
	public static MenuPowerUpItem ActualMenuItem
	{
		get{return instance.actualMenuItem;}
		set{instance.actualMenuItem = value;}
	}
	
	public static AudioSource SAudioSource
	{
		get{return instance.audioSource;}
		set{instance.audioSource = value;}
	}
	// Update is called once per frame
	void Update()
	{	
		// Space or Escape leaves the shop when the view is on the main background. Otherwise the
		// view is on the buy panel, and the key returns from it through BackBuyButtonClick, which
		// still checks CanDrawn.
		if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Escape))
		{
			// This comparison matches because OnInputBuyExitbutton moves the view to exactly
			// _background.position.
			if (OT.view.position == _background.position)
			{
				ExitScene();
			}
			else
				ShoopManager.BackBuyButtonClick();
		}
	}
	
	/// <summary>
	/// Charm and enchant are wired only here; unlike the others, they have no static wrapper.
	/// </summary>
	private void _InicializeButton()
	{		
		backButton.onInput = OnInputBackButton;
		buyExitButton.onInput = OnInputBuyExitbutton;
		charmButton.onInput = OnInputCharmButton;
		enchantButton.onInput = OnInputEnchantButton;
		possesButton.onInput = OnInputPossesButton;
	}
	
	/// <summary>
	/// Both backgrounds are sized to the screen in pixels and do not scroll. Only the main
	/// background is moved to the origin and given depth 1000; buyBackground keeps its scene
	/// position.
	/// </summary>
	private void _InicializeBackground()
	{
		_background.scrollSpeed = new Vector2(0.0f,0.0f);
		_background.size		= new Vector2(Screen.width, Screen.height);
		_background.fillSize	= new Vector2(Screen.width, Screen.height);
		_background.position	= Vector2.zero;
		_background.depth = 1000;
		
		buyBackground.scrollSpeed = new Vector2(0.0f,0.0f);
		buyBackground.size		= new Vector2(Screen.width, Screen.height);
		buyBackground.fillSize	= new Vector2(Screen.width, Screen.height);
	}
	
	private void _SetBackground(string bcName)
	{
		instance._background.image = AssetsManager.GetTexture(bcName);
		instance._background.materialReference = "Stage1";
	}
	
	/// <summary>
	/// The tier is chosen from the current level, and affordability compares mana with the next
	/// tier's price passed in. Example: at level NORMAL with mana 50 and upgrade_cost 60, canBuy is
	/// false. The charm button then stays disabled, and the mana text turns red if charm upgrades
	/// are allowed. The displayed price texts come from actualMenuItem's fields, not from these
	/// parameters.
	/// </summary>
	private void _SetBuyInfo(int imageIndex, Utils.POWER_UP_LEVEL level, int cost, int upgrade_cost, int second_up_cost)
	{
		itemSlot.frameIndex = imageIndex;


		int playerMana = PlayerStatInfo.Mana;
		
		switch (level)
		{
		case Utils.POWER_UP_LEVEL.NONE:
			_SetBuyInfoNone(cost, (playerMana >= cost) ? true : false);
			break;
		case Utils.POWER_UP_LEVEL.NORMAL:
			_SetBuyInfoNormal(upgrade_cost, (playerMana >= upgrade_cost) ? true : false);
			break;
		case Utils.POWER_UP_LEVEL.UPGRADE:
			_SetBuyInfoUpgrade(second_up_cost, (playerMana >= second_up_cost) ? true : false);
			break;
		case Utils.POWER_UP_LEVEL.SECOND_UPGRADE:
			_SetBuyInfoSecondUpgrade();
			break;
		}
		
		_SetTextToDescription(level);

		// Every time an item is shown, the shop tutorial is moved to step 2.
		ShoopTutorial.instance.actualTutorial = ShoopTutorial.SHOOP_TUTORIAL.TUTORIAL_2;
	}

	/// <summary>
	/// The description shows the next tier's text only when that tier is allowed for the player,
	/// and otherwise the current tier's text. Example: at NORMAL it shows the charm text if
	/// IsUpgradeCharm is true and the NONE text if not. Each text is passed to Func.BreakText with
	/// 17.
	/// </summary>
	private void _SetTextToDescription(Utils.POWER_UP_LEVEL level)
	{

		switch (level)
		{
		case Utils.POWER_UP_LEVEL.NONE:	//Initial state
			itemTxtInfo.text = Func.BreakText(actualMenuItem.TextInfoNone, 17);
			break;
		case Utils.POWER_UP_LEVEL.NORMAL:	//Posess state
			if (PlayerStatInfo.IsUpgradeCharm)
				itemTxtInfo.text = Func.BreakText(actualMenuItem.TextInfoCharm, 17);
			else
				itemTxtInfo.text = Func.BreakText(actualMenuItem.TextInfoNone, 17);

			break;
		case Utils.POWER_UP_LEVEL.UPGRADE:	//Charm state
			if (PlayerStatInfo.IsUpgrateEnchant)
				itemTxtInfo.text = Func.BreakText(actualMenuItem.TextInfoEnchant, 17);
			else
				itemTxtInfo.text = Func.BreakText(actualMenuItem.TextInfoCharm, 17);

			break;

		case Utils.POWER_UP_LEVEL.SECOND_UPGRADE:	//Enchant state
			itemTxtInfo.text = Func.BreakText(actualMenuItem.TextInfoEnchant, 17);
			break;
		}
	}

	/// <summary>
	/// At NONE, only the possess button can take input, and only when mana covers the cost. Charm
	/// and enchant show inactive or lock images depending on the player flags, but their input
	/// stays off.
	/// </summary>
	private void _SetBuyInfoNone(int cost, bool canBuy)
	{
		if (canBuy)
		{
			possesButton.image = possesActive;
			possesButton.registerInput = true;
			possesPrice.GetComponent<Renderer>().material.color = Color.white;
			yourMana.GetComponent<Renderer>().material.color = Color.white;
		}
		else
		{
			possesButton.image = possesInActive;
			possesButton.registerInput = false;
			possesPrice.GetComponent<Renderer>().material.color = Color.black;
			yourMana.GetComponent<Renderer>().material.color = Color.red;
		}
		
		possesPrice.gameObject.GetComponent<Renderer>().enabled = true;
		possesPrice.text = actualMenuItem.cost.ToString();
		
		charmPrice.gameObject.GetComponent<Renderer>().enabled = false;
		enchantPrice.gameObject.GetComponent<Renderer>().enabled = false;
		
		
		if (PlayerStatInfo.IsUpgradeCharm)
			charmButton.image = charmInActive;
		else
			charmButton.image = charmLock;

		if (PlayerStatInfo.IsUpgrateEnchant)
			enchantButton.image = enchantInActive;
		else 
			enchantButton.image = enchantLock;
		
		charmButton.registerInput = false;
		enchantButton.registerInput = false;
	}
	
	/// <summary>
	/// Possess is shown as bought. Charm takes input only when it is affordable and IsUpgradeCharm
	/// is true. The mana text turns red only when charm is allowed but too expensive.
	/// </summary>
	private void _SetBuyInfoNormal(int upgrade_cost, bool canBuy)
	{
		
		if (canBuy && PlayerStatInfo.IsUpgradeCharm)
		{
			charmPrice.gameObject.GetComponent<Renderer>().enabled = true;
			charmButton.image = charmActive;
			charmButton.registerInput = true;
			charmPrice.GetComponent<Renderer>().material.color = Color.white;
			yourMana.GetComponent<Renderer>().material.color = Color.white;
		}
		else
		{
			if (PlayerStatInfo.IsUpgradeCharm)
			{
				charmButton.image = charmInActive;
				charmPrice.gameObject.GetComponent<Renderer>().enabled = true;
				yourMana.GetComponent<Renderer>().material.color = Color.red;
			}
			else
			{
				charmButton.image = charmLock;
				charmPrice.gameObject.GetComponent<Renderer>().enabled = false;
				yourMana.GetComponent<Renderer>().material.color = Color.white;
			}

			charmButton.registerInput = false;
			charmPrice.GetComponent<Renderer>().material.color = Color.black;
		}
		charmPrice.text = actualMenuItem.upgradeCost.ToString();
			
		possesButton.image = possesBuyed;
			
		possesPrice.gameObject.GetComponent<Renderer>().enabled = false;
		enchantPrice.gameObject.GetComponent<Renderer>().enabled = false;
		
		if (PlayerStatInfo.IsUpgrateEnchant)
			enchantButton.image = enchantInActive;
		else
			enchantButton.image = enchantLock;
		
		possesButton.registerInput = false;
		enchantButton.registerInput = false;
	}
	
	/// <summary>
	/// The same pattern moves one tier up: possess and charm are shown as bought, and enchant takes
	/// input only when it is affordable and IsUpgrateEnchant is true.
	/// </summary>
	private void _SetBuyInfoUpgrade(int second_up_cost, bool canBuy)
	{
		
		if (canBuy && PlayerStatInfo.IsUpgrateEnchant)
		{
			enchantPrice.gameObject.GetComponent<Renderer>().enabled = true;
			enchantButton.image = enchantActive;
			enchantButton.registerInput = true;
			enchantPrice.GetComponent<Renderer>().material.color = Color.white;
			yourMana.GetComponent<Renderer>().material.color = Color.white;
		}
		else
		{
			if (PlayerStatInfo.IsUpgrateEnchant)
			{
				enchantButton.image = enchantInActive;
				enchantPrice.gameObject.GetComponent<Renderer>().enabled = true;
				yourMana.GetComponent<Renderer>().material.color = Color.red;
			}
			else
			{
				enchantButton.image = enchantLock;
				enchantPrice.gameObject.GetComponent<Renderer>().enabled = false;
				yourMana.GetComponent<Renderer>().material.color = Color.white;

			}
			enchantButton.registerInput = false;
			enchantPrice.GetComponent<Renderer>().material.color = Color.black;
		}
		enchantPrice.text = actualMenuItem.secondUpgradeCost.ToString();
		
		possesButton.image = possesBuyed;
		
		possesPrice.gameObject.GetComponent<Renderer>().enabled = false;
		charmPrice.gameObject.GetComponent<Renderer>().enabled = false;
		charmButton.image = charmBuyed;
		possesButton.registerInput = false;
		charmButton.registerInput = false;

	}
	
	/// <summary>
	/// Every tier is bought, so all prices are hidden and no button takes input.
	/// </summary>
	private void _SetBuyInfoSecondUpgrade()
	{
		charmButton.image = charmBuyed;
		enchantButton.image = enchantBuyed;
		possesButton.image = possesBuyed;
		
		possesPrice.gameObject.GetComponent<Renderer>().enabled = false;
		charmPrice.gameObject.GetComponent<Renderer>().enabled = false;
		enchantPrice.gameObject.GetComponent<Renderer>().enabled = false;
		
		possesButton.registerInput = false;
		charmButton.registerInput = false;
		enchantButton.registerInput = false;
	}
	
	/// <summary>
	/// Each menu item's level is copied into every power-up entry of the same type, including a
	/// NONE level. The array is stored back, then slot info and stat info are saved. Entries
	/// without a matching menu item keep their level.
	/// </summary>
	private void _SavePowerUpInfo()
	{
		PowerUp[] powerUps = PlayerStatInfo.PowerUpInf.powersUp;
		
		for (int i = 0; i < menuPUpItem.Length; ++i)
		{
			for (int j = 0; j < powerUps.Length; ++j)
			{
				if (menuPUpItem[i].itemType == powerUps[j].type)
				{
					powerUps[j].level = menuPUpItem[i].level;
				}
			}
		}
		PlayerStatInfo.PowerUpInf.powersUp = powerUps;
		
		GUIManager.SaveSlotInfo();
		PlayerStatInfo.SaveStatInfo();
	}
	
	/// <summary>
	/// The power-up levels and stats are saved before loading the next scene. MainMenu is loaded
	/// when switchToLayer is "EndlessLayer", and Dreams for any other value.
	/// </summary>
	private void ExitScene()
	{
		if (PlayerStatInfo.IsSoundOn)
			audioSource.PlayOneShot(tapSound);
		
		_SavePowerUpInfo();
		PlayerStatInfo.SaveStatInfo();
		
		if (MainMenuManager.switchToLayer == "EndlessLayer")
		{
			LoadingManager.LoadScene("MainMenu");
		}
		else
		{
			LoadingManager.LoadScene("Dreams");
		}
	}
	
	//INPUTS
	public void OnInputBackButton(OTObject owner)
	{
		if (Input.GetMouseButtonDown(0))
		{
			touched = true;
		}
		if (Input.GetMouseButtonUp(0) && touched && StateGPManager.CanDrawn())
		{
			ExitScene();
		}
	}
	
	/// <summary>
	/// The view goes back to the main shop background. CanDrawn is cleared, so the other handlers
	/// gated on it do nothing until it is set true again. The tutorial moves to step 4 if isActive4
	/// is set, otherwise to step 5 when the slot is not empty.
	/// </summary>
	public void OnInputBuyExitbutton(OTObject owner)
	{
		if (StateGPManager.CanDrawn())
		{
			StateGPManager.SetCanDrawn(false);
			if (PlayerStatInfo.IsSoundOn)
			{
				audioSource.PlayOneShot(tapSound);
			}
			OT.view.position = _background.position;
			
			if (ShoopTutorial.instance.isActive4)
			{
				ShoopTutorial.instance.actualTutorial = ShoopTutorial.SHOOP_TUTORIAL.TUTORIAL_4;
			}
			else if (!ShoopTutorial.instance.EmptySlot)
			{
				ShoopTutorial.instance.actualTutorial = ShoopTutorial.SHOOP_TUTORIAL.TUTORIAL_5;
			}
		}
		

	}

	/// <summary>
	/// The order matters here. The level and frame change first, so the description and slot image
	/// show the NORMAL state. Mana is reduced before the charm check, so charm availability uses
	/// the remaining mana. Example: with mana 100, cost 40 and upgradeCost 50, mana drops to 60 and
	/// charm becomes active if IsUpgradeCharm is true. GUIManager is then told of the change, and
	/// the result is saved.
	/// </summary>
	public void OnInputPossesButton(OTObject owner)
	{
		if (StateGPManager.CanDrawn())
		{
			
			if (PlayerStatInfo.IsSoundOn)
			{
				audioSource.PlayOneShot(tapSound);
			}
			StateGPManager.SetCanDrawn(false);
			
			actualMenuItem.level = Utils.POWER_UP_LEVEL.NORMAL;
			actualMenuItem.frameIndex = actualMenuItem.textureIndex;
			
			_SetTextToDescription(actualMenuItem.level);
			
			itemSlot.frameIndex = actualMenuItem.frameIndex;
			
			PowerUpPrefabFactory.SetPowerUpLevel(actualMenuItem.itemType, Utils.POWER_UP_LEVEL.NORMAL);
			// There is no mana check here; the purchase relies on _SetBuyInfoNone having left
			// possess input off when mana was below the cost.
			PlayerStatInfo.Mana -= actualMenuItem.cost;
			possesButton.image = possesBuyed;
			possesPrice.gameObject.GetComponent<Renderer>().enabled = false;
			possesButton.registerInput = false;
			
			actualMenuItem.botton.frameIndex = normalButton;

			if (PlayerStatInfo.Mana >= actualMenuItem.upgradeCost && PlayerStatInfo.IsUpgradeCharm)
			{
				charmButton.image = charmActive;
				charmButton.registerInput = true;
				charmPrice.gameObject.GetComponent<Renderer>().enabled = true;
				charmPrice.GetComponent<Renderer>().material.color = Color.white;
			}
			else
			{
				if (PlayerStatInfo.IsUpgradeCharm)
				{
					charmButton.image = charmInActive;
					charmPrice.gameObject.GetComponent<Renderer>().enabled = true;
					yourMana.GetComponent<Renderer>().material.color = Color.red;
				}
				else
				{
					charmButton.image = charmLock;
					charmPrice.gameObject.GetComponent<Renderer>().enabled = false;
					yourMana.GetComponent<Renderer>().material.color = Color.white;
				}

				charmPrice.GetComponent<Renderer>().material.color = Color.black;
			}
			
			charmPrice.text = actualMenuItem.upgradeCost.ToString();
			
			GUIManager.SetPowerUPFromBuyClick(actualMenuItem);
			_SavePowerUpInfo();
			
			ShoopTutorial.instance.actualTutorial = ShoopTutorial.SHOOP_TUTORIAL.TUTORIAL_3;
		}
	}
	
	/// <summary>
	/// Buying charm follows the possess pattern one tier up. It deducts upgradeCost and sets the
	/// UPGRADE button frame. Enchant availability is then decided with the reduced mana.
	/// </summary>
	public void OnInputCharmButton(OTObject owner)
	{
		if (StateGPManager.CanDrawn())
		{
			if (PlayerStatInfo.IsSoundOn)
			{
				audioSource.PlayOneShot(tapSound);
			}
			StateGPManager.SetCanDrawn(false);
			
			actualMenuItem.level = Utils.POWER_UP_LEVEL.UPGRADE;
			PowerUpPrefabFactory.SetPowerUpLevel(actualMenuItem.itemType, Utils.POWER_UP_LEVEL.UPGRADE);
			_SetTextToDescription(actualMenuItem.level);
			
			
			// Like possess, this relies on _SetBuyInfoNormal having enabled charm input only when
			// it was affordable.
			PlayerStatInfo.Mana -= actualMenuItem.upgradeCost;
			charmButton.image = charmBuyed;
			charmPrice.gameObject.GetComponent<Renderer>().enabled = false;
			charmButton.registerInput = false;
			
			actualMenuItem.botton.frameIndex = charmButtonIndex;

			if (PlayerStatInfo.Mana >= actualMenuItem.secondUpgradeCost && PlayerStatInfo.IsUpgrateEnchant)
			{
				enchantButton.image = enchantActive;
				enchantButton.registerInput = true;
				enchantPrice.gameObject.GetComponent<Renderer>().enabled = true;
				enchantPrice.GetComponent<Renderer>().material.color = Color.white;
			}
			else
			{
				if (PlayerStatInfo.IsUpgrateEnchant)
				{
					enchantButton.image = enchantInActive;
					enchantPrice.gameObject.GetComponent<Renderer>().enabled = true;
					yourMana.GetComponent<Renderer>().material.color = Color.red;
				}
				else
				{
					enchantButton.image = enchantLock;
					enchantPrice.gameObject.GetComponent<Renderer>().enabled = false;
					yourMana.GetComponent<Renderer>().material.color = Color.white;
				}

				enchantPrice.GetComponent<Renderer>().material.color = Color.black;
			}
			enchantPrice.text = actualMenuItem.secondUpgradeCost.ToString();
			
			GUIManager.SetPowerUPFromBuyClick(actualMenuItem);
			_SavePowerUpInfo();
		}
		
	}
	
	/// <summary>
	/// Enchant is the last tier, so no further button is enabled. All three price texts are hidden
	/// after secondUpgradeCost is deducted.
	/// </summary>
	public void OnInputEnchantButton(OTObject owner)
	{
		if (StateGPManager.CanDrawn())
		{
			if (PlayerStatInfo.IsSoundOn)
			{
				audioSource.PlayOneShot(tapSound);
			}
			StateGPManager.SetCanDrawn(false);
			
			actualMenuItem.level = Utils.POWER_UP_LEVEL.SECOND_UPGRADE;
			
			PowerUpPrefabFactory.SetPowerUpLevel(actualMenuItem.itemType, Utils.POWER_UP_LEVEL.SECOND_UPGRADE);
			_SetTextToDescription(actualMenuItem.level);
			
			PlayerStatInfo.Mana -= actualMenuItem.secondUpgradeCost;
			enchantButton.image = enchantBuyed;
			enchantButton.registerInput = false;
			possesPrice.gameObject.GetComponent<Renderer>().enabled = false;
			charmPrice.gameObject.GetComponent<Renderer>().enabled = false;
			enchantPrice.gameObject.GetComponent<Renderer>().enabled = false;
			actualMenuItem.botton.frameIndex = EnchantButton;
			
			GUIManager.SetPowerUPFromBuyClick(actualMenuItem);
			_SavePowerUpInfo();
		}
		
		
	}
}
