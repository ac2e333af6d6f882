/*
 * Builds the Shoop scene object by object. It creates the view with a disabled motion blur, the
 * managers, the shop view around x 0 and the buy view around x 1280. The flat Items table, read
 * three entries at a time, gives one MenuPowerUpItem button per power-up, stored in
 * ShoopManager.menuPUpItem in table order. The tutorial gets direct references to the first item,
 * both exit buttons and the two circles. The HUD and SceneKit.WireScene come last, once every
 * other object exists.
 */
using UnityEngine;

// Scene "Shoop", the power-up shop. World = screen pixels (640x960). The shop view is at 0,0 (the items in two columns,
// the HUD slots below); the buy view is at 1280,0, where the code moves the view for an item.
public static class ShoopScene
{
	// The shop items: object name (the power-ups find theirs by it), power-up type, description.
	static readonly object[] Items = {
		"BackTimeUpItem", Utils.POWER_UP_ELEMENT_TYPE.BACK_TIME, "Turns time back: the dream rises for a while.",
		"SlowMotion", Utils.POWER_UP_ELEMENT_TYPE.SLOW_MOTION, "Slows the dream down.",
		"AnihilationUpItem", Utils.POWER_UP_ELEMENT_TYPE.ANIHILATION, "Clears every element but the nightmares.",
		"NightmareDestroy", Utils.POWER_UP_ELEMENT_TYPE.NIGHTMARE_DESTROY, "Destroys every nightmare.",
		"DandelionDream", Utils.POWER_UP_ELEMENT_TYPE.DANDYLION_MULTI, "Dandelions give more mana.",
		"ManaMultiplayer", Utils.POWER_UP_ELEMENT_TYPE.MANA_MULTI, "Lines give more mana.",
		"StopTime", Utils.POWER_UP_ELEMENT_TYPE.STOP_TIME, "Stops every element.",
		"StrongDream", Utils.POWER_UP_ELEMENT_TYPE.STRONG_DREAM, "Failed moves and lost elements do not count.",
		"NightmareProtector", Utils.POWER_UP_ELEMENT_TYPE.NIGHTMARE_PROTECTOR, "No new nightmares for a while.",
		"DestroyElement", Utils.POWER_UP_ELEMENT_TYPE.DESTROY_ELE, "Destroys the elements near the bottom." };

	public static void Build()
	{
		OTView view = SceneKit.Root();
		// The blur starts disabled on the view's GameObject, and its reference goes to
		// ShoopManager through mblure below.
		MotionBlur blur = view.gameObject.AddComponent<MotionBlur>();
		blur.enabled = false;
		SceneKit.Add<LevelManager>("LevelManager", null);
		SceneKit.Add<AssetsManager>("AssetsManager", null);

		ShoopManager shop = SceneKit.Obj("ShoopManager", null, typeof(AudioSource), typeof(ShoopManager)).GetComponent<ShoopManager>();
		shop.mblure = blur;
		// Depth 1000 puts both backgrounds far behind everything else, because lower depth is
		// nearer the camera.
		SceneKit.Sprite<OTFilledSprite>("Background", null, 0, 0, 640, 960).depth = 1000;
		SceneKit.Sprite<OTFilledSprite>("BuyBackground", null, 1280, 0, 640, 960).depth = 1000;
		OTSprite back = SceneKit.Button<OTSprite>("BackButton", null, -220, 430, 160, 90);
		SceneKit.Text("info", null, 0, 430, "");
		SceneKit.Add<CircleMotion>("CircleMotion", null).transform.position = new Vector3(0, 0, 500);
		SceneKit.Add<CircleMotion>("SmallCircle", null).transform.position = new Vector3(0, 0, 500);
		SceneKit.Add<ClockElementRotater>("Rotater", null);

		// There is one button per table row: Items holds 30 entries read three at a time, so there
		// are 10 items.
		shop.menuPUpItem = new MenuPowerUpItem[Items.Length / 3];
		for (int i = 0; i < shop.menuPUpItem.Length; i++)
		{
			// Items fill two columns row by row from the top. Item 0 sits at (-150, 340), item 1
			// at (150, 340) and item 9 at (150, -140), since i / 2 is integer division.
			float x = i % 2 == 0 ? -150 : 150, y = 340 - 120 * (i / 2);
			MenuPowerUpItem item = SceneKit.Button<MenuPowerUpItem>((string)Items[3 * i], null, x, y, 120, 90);
			item.itemType = (Utils.POWER_UP_ELEMENT_TYPE)Items[3 * i + 1];
			item.cost = 100;
			item.upgradeCost = 250;
			item.secondUpgradeCost = 500;
			// Each item uses two consecutive texture indices; for example, item 3 uses 6 and 7.
			item.textureIndex = 2 * i;
			item.textureOffindex = 2 * i + 1;
			item.TextInfoNone = (string)Items[3 * i + 2];
			// The charm and enchant texts extend the base description rather than replace it.
			item.TextInfoCharm = item.TextInfoNone + " Charmed: it lasts longer.";
			item.TextInfoEnchant = item.TextInfoNone + " Enchanted: it comes back sooner.";
			item.botton = SceneKit.Sprite<OTSprite>("ItemButton", item.gameObject, x, y - 55, 120, 20);
			shop.menuPUpItem[i] = item;
		}
		UnlockSlotMenuPowerUpItem unlock = SceneKit.Button<UnlockSlotMenuPowerUpItem>("UnlockSlotItem", null, 220, 430, 160, 90);
		unlock.cost = 500;
		unlock.botton = SceneKit.Sprite<OTSprite>("UnlockSlotButton", unlock.gameObject, 220, 380, 120, 24);

		// The buy view: the item, its texts, the three purchase buttons with their prices, the way back.
		shop.itemSlot = SceneKit.Sprite<OTSprite>("ItemSlot", null, 1280, 260, 200, 200);
		SceneKit.Text("ItemName", null, 1280, 400, "");
		SceneKit.Text("ItemTxtInfo", null, 1280, 80, "");
		string[] tiers = { "Posses", "Charm", "Enchant" };
		for (int i = 0; i < 3; i++)
		{
			// The buttons sit at x 1080, 1280 and 1480, centred on the buy view, and each price
			// text sits 120 px below its button.
			SceneKit.Button<OTSprite>(tiers[i] + "Button", null, 1080 + 200 * i, -150, 180, 180);
			SceneKit.Text(tiers[i] + "Price", null, 1080 + 200 * i, -270, "");
		}
		SceneKit.Text("YourMana", null, 1280, -350, "");
		// Bottom left, away from the shop view's BackButton: the release of a tap here must not land on what is there.
		OTSprite buyExit = SceneKit.Button<OTSprite>("BuyExitButton", null, 1280 - 220, -420, 160, 90);

		// The first-visit tutorial: the dimming layer, the arrow on the pointed-at button, the hint and its places.
		ShoopTutorial tutorial = SceneKit.Add<ShoopTutorial>("ShoopTutorial", null);
		OTFilledSprite layer = SceneKit.Sprite<OTFilledSprite>("TutorialLayer", null, 0, 0, 640, 960);
		// Negative depths put the tutorial in front: the arrow (-120) is over the black plain
		// (-110), which is over the dimming layer (-100). OT gives a tap only to the nearest
		// objects under it, so the arrow takes taps at its spot.
		layer.depth = -100;
		layer.gameObject.AddComponent<MeshRenderer>().enabled = false;
		OTAnimatingSprite arrow = SceneKit.Button<OTAnimatingSprite>("Arrow", null, 0, 0, 188, 184);
		arrow.depth = -120;
		arrow.gameObject.AddComponent<MeshRenderer>().enabled = false;
		tutorial.arrow = arrow;
		OTSprite plain = SceneKit.Sprite<OTSprite>("BlackPlain", null, 0, 0, 400, 200);
		plain.depth = -110;
		plain.gameObject.AddComponent<MeshRenderer>().enabled = false;
		// The tutorial points at the first table entry, BackTimeUpItem.
		tutorial.menuItem = shop.menuPUpItem[0];
		tutorial.BackBuyButton = buyExit;
		tutorial.BackShoopButton = back;
		// These objects are found by name, so this lookup must come after the two CircleMotion
		// objects are created above.
		tutorial.bigCircle = GameObject.Find("CircleMotion").GetComponent<CircleMotion>();
		tutorial.smalCircle = GameObject.Find("SmallCircle").GetComponent<CircleMotion>();
		TextMesh hint = SceneKit.Text("TutorialTxt", null, 0, 0, "");
		hint.renderer.enabled = false;
		tutorial.tutorialTxt = hint;
		// Places 2 and 3 lie in the buy view (x 1280) and the others in the shop view. The object
		// named tutNPos takes the N-th place.
		Vector2[] places = { new Vector2(-150, 200), new Vector2(1280, 0), new Vector2(1280, 200), new Vector2(0, 200), new Vector2(0, 0), new Vector2(-150, 200) };
		Transform[] pos = new Transform[6];
		for (int i = 0; i < 6; i++)
		{
			pos[i] = SceneKit.Obj("tut" + (i + 1) + "Pos", null).transform;
			pos[i].position = new Vector3(places[i].x, places[i].y, 0);
		}
		tutorial.tut1Pos = pos[0]; tutorial.tut2Pos = pos[1]; tutorial.tut3Pos = pos[2];
		tutorial.tut4Pos = pos[3]; tutorial.tut5Pos = pos[4]; tutorial.tut6Pos = pos[5];
		tutorial.opis1 = "Tap a spell to see what it does.";
		tutorial.opis2 = "Possess the spell with your mana.";
		tutorial.opis3 = "Go back to the spells.";
		tutorial.opis4 = "Go back to your dream.";
		tutorial.opis5 = "Your spells wait in the slots below.";
		tutorial.opis6 = "Charm and enchant your spells later.";

		// The HUD is built after the shop's own objects, and WireScene is called last, once every
		// object of the scene exists.
		DreamsScene.Hud();
		SceneKit.WireScene();
	}
}
