/*
 * Builds the main menu as a tree of Orthello sprites, texts and managers: each layer is a
 * full-screen sprite whose buttons and pictures are its children, and the managers get their
 * hand-set references as they are created. SceneKit.WireScene runs last and fills every other
 * unset field from objects named like it. The challenge wheel button and the gallery box are built
 * as ordinary objects, then marked inactive as prefabs for the managers to copy. Depth orders the
 * stack: lower values draw in front, from the background at 1000 to the fade at -100.
 */
using UnityEngine;

// Scene "MainMenu", the first scene: the menu layers, their managers and the objects they find by name.
// World = screen pixels (640x960, view at 0,0). Every layer sits at the view; hidden layers are inactive.
public static class MainMenuScene
{
	/// <summary>
	/// A 640x960 sprite centred on the view, so it covers the whole screen; the layer's buttons and
	/// pictures are made its children.
	/// </summary>
	static GameObject Layer(string name)
	{
		return SceneKit.Sprite<OTSprite>(name, null, 0, 0, 640, 960).gameObject;
	}

	public static void Build()
	{
		OTView view = SceneKit.Root();
		view.gameObject.AddComponent<EdgeDetectEffect>().enabled = false;
		SceneKit.Add<LevelManager>("LevelManager", null);
		SceneKit.Add<StoreAssets>("StoreAssets", null);
		// An empty object: only its name matters, for a lookup by name or a GameObject field that
		// Wire matches to it.
		SceneKit.Obj("PlayerStatInfo", null);
		SceneKit.Obj("MenuSounds", null, typeof(AudioSource), typeof(MenuSounds));
		// The in-game HUD, hidden here (MainMenuManager.Start hides it); GUIManager builds it around its boost sprite.
		SceneKit.Sprite<BoostPowerUpElement>("boost", null, 0, -400, 100, 100);
		SceneKit.Add<GUIManager>("GUIManager", null);

		OTFilledSprite background = SceneKit.Sprite<OTFilledSprite>("BackgroundLayer", null, 0, 0, 640, 960);
		background.depth = 1000;

		// Fall Asleep layer: the mode buttons, each with room of its own, and the wheels and pictures over them.
		GameObject main = Layer("MainMenuLayer");
		// Places are world pixels from the view centre with y up, so 250 is in the upper part and
		// -330 near the bottom of the 960-high screen.
		SceneKit.Button<OTSprite>("FallAsleepButton", main, 0, 250, 300, 140);
		SceneKit.Button<OTSprite>("TakeANapButton", main, -210, 60, 180, 140);
		SceneKit.Button<OTSprite>("ChallengesButton", main, 0, 60, 180, 140);
		SceneKit.Button<OTSprite>("EndlessDreamButton", main, 210, 60, 180, 140);
		SceneKit.Button<OTSprite>("DreamGalleryButton", main, -210, -140, 180, 140);
		SceneKit.Button<OTSprite>("OptionsButton", main, 0, -140, 180, 140);
		SceneKit.Button<OTSprite>("DonateButton", main, 210, -140, 180, 140);
		SceneKit.Button<OTSprite>("FacebookButton", main, -210, -330, 180, 120);
		SceneKit.Button<OTSprite>("TwitterButton", main, 0, -330, 180, 120);
		SceneKit.Button<OTSprite>("GameCenterButton", main, 210, -330, 180, 120);
		SceneKit.Sprite<OTSprite>("FAwheel1", main, -120, 250, 80, 80);
		SceneKit.Sprite<OTSprite>("FAwheel2", main, 120, 250, 80, 80);
		SceneKit.Sprite<OTSprite>("TNwheel1", main, -210, 60, 80, 80);
		SceneKit.Sprite<OTSprite>("klepsydra", main, -210, 100, 40, 40);
		SceneKit.Sprite<OTSprite>("pictext-OnTakeANap", main, -210, 20, 120, 30);
		SceneKit.Sprite<OTSprite>("CHwheel1", main, -40, 60, 60, 60);
		SceneKit.Sprite<OTSprite>("CHwheel2", main, 40, 60, 60, 60);
		SceneKit.Sprite<OTSprite>("eyes", main, 0, 100, 60, 30);
		SceneKit.Sprite<OTSprite>("pictext-OnChallenges", main, 0, 20, 120, 30);
		SceneKit.Sprite<OTSprite>("EDwheel1", main, 170, 60, 60, 60);
		SceneKit.Sprite<OTSprite>("EDwheel2", main, 250, 60, 60, 60);
		SceneKit.Sprite<OTSprite>("television", main, 210, 100, 60, 40);
		SceneKit.Sprite<OTSprite>("pictext-OnEndlessDream", main, 210, 20, 120, 30);
		SceneKit.Sprite<OTSprite>("DRwheel1", main, -250, -140, 60, 60);
		SceneKit.Sprite<OTSprite>("DRwheel2", main, -170, -140, 60, 60);

		GameObject challenge = Layer("ChallengeLayer");
		OTSprite challengeBack = SceneKit.Button<OTSprite>("ChallengeBackButton", challenge, -220, 430, 180, 90);
		OTSprite challengeDragger = SceneKit.Button<OTSprite>("ChallengeDragger", challenge, 0, 0, 640, 700);
		// The dragger is wide and sits behind sprites at lower depths, so the back button above it
		// still takes its own taps.
		challengeDragger.depth = 10;
		// An empty marker; the challenge manager gets it as its limit below.
		GameObject challengeLimit = SceneKit.Obj("ChallengeLimit", challenge);
		GameObject wheelInfo = Layer("WheelInfoLayer");
		SceneKit.Button<OTSprite>("WheelInfoBackButton", wheelInfo, -220, -430, 180, 90);
		SceneKit.Button<OTSprite>("WheelInfoEnterButton", wheelInfo, 220, -430, 180, 90);

		GameObject endless = Layer("EndlessLayer");
		OTSprite endlessBack = SceneKit.Button<OTSprite>("EndlessBackButton", endless, -220, 430, 180, 90);
		SceneKit.Button<OTSprite>("PlayEndless", endless, 0, 100, 240, 140);
		SceneKit.Button<OTSprite>("ShopEndless", endless, 0, -150, 240, 140);
		OTSprite endlessWheel = SceneKit.Sprite<OTSprite>("EndlessWheel", endless, 0, 300, 100, 100);
		SceneKit.Sprite<OTAnimatingSprite>("nightmare", endless, 200, 300, 100, 100);
		TextMesh endlessScore = SceneKit.Text("EndlessScore", endless, 0, -300, "");

		GameObject nap = Layer("TakeANapLayer");
		OTSprite napBack = SceneKit.Button<OTSprite>("TakeANapLayerBackButton", nap, -220, 430, 180, 90);
		SceneKit.Button<OTSprite>("Game1", nap, -150, 100, 240, 200);
		SceneKit.Button<OTSprite>("Game2", nap, 150, 100, 240, 200);
		SceneKit.Sprite<OTSprite>("wheel1", nap, -150, 300, 80, 80);
		SceneKit.Sprite<OTSprite>("wheel2", nap, 150, 300, 80, 80);
		SceneKit.Text("score1", nap, -150, -100, "");
		SceneKit.Text("score2", nap, 150, -100, "");

		GameObject blocked = Layer("BlockedInfoLayer");
		SceneKit.Button<OTSprite>("BlockedLayerBackButton", blocked, -220, 430, 180, 90);

		GameObject gallery = Layer("GalleryLayer");
		// The top bar and its back button show over an open picture (its layers at -50).
		SceneKit.Sprite<OTSprite>("top", gallery, 0, 430, 640, 100).depth = -60;
		SceneKit.Button<OTSprite>("GalleryBackButton", gallery, -220, 430, 180, 90).depth = -60;
		OTSprite galleryDragger = SceneKit.Button<OTSprite>("GalleryDragger", gallery, 0, 0, 640, 700);
		galleryDragger.depth = 10;
		GameObject galleryLimit = SceneKit.Obj("GalleryLimit", gallery);
		for (int i = 1; i <= 3; i++)
		{
			// For i = 1, 2 and 3 the x is -640, 0 and 640, and y = -960 puts all three one screen
			// below the view, so they start off screen.
			OTFilledSprite picture = SceneKit.Button<OTFilledSprite>("PictureLayer" + i, gallery, (i - 2) * 640, -960, 640, 960);
			picture.depth = -50;
			SceneKit.Text("text", picture.gameObject, (i - 2) * 640, -960, "");
		}

		OTSprite fade = SceneKit.Sprite<OTSprite>("FadeLayer", null, 0, 0, 640, 960);
		// The renderer stays enabled here; depth -100 puts the fade in front of the gate at -60
		// and the pictures at -50.
		fade.gameObject.AddComponent<MeshRenderer>();
		fade.gameObject.AddComponent<FadeManager>();
		fade.depth = -100;

		SceneKit.Text("LevelText", null, 0, 420, "");
		// With its renderer off, show leaves this text out until the code enables it.
		SceneKit.Text("IntroText", null, 0, 100, "(intro text)").renderer.enabled = false;
		SceneKit.Text("helperText", null, 0, -400, "").renderer.enabled = false;
		SceneKit.Text("helperText2", null, 0, -420, "").renderer.enabled = false;
		foreach (string n in new string[] { "cloudParticle", "cloudParticle2", "SparkleParticles", "SparkleParticlesSecondary", "sparks1", "sparks2" })
			SceneKit.Add<ParticleEmitter>(n, null);
		SceneKit.Add<ParticleSystem>("SparksHolder", null).gameObject.AddComponent<OTObject>();
		// The trial gate's screen takes the taps in front of the menu.
		FlowBuyFullVersion gate = SceneKit.Button<FlowBuyFullVersion>("FullVersionScreen", null, 0, 0, 640, 960);
		gate.depth = -60;
		// Inactive objects are skipped by show and by Driver's name lookup, so the gate cannot be
		// tapped until the code activates it.
		gate.gameObject.SetActiveRecursively(false);

		// Prefabs the managers instantiate: the challenge wheel button and the gallery box.
		WheelElement wheelButton = SceneKit.Sprite<WheelElement>("ChallengeButton", null, 0, 0, 130, 130);
		// Sprite leaves registerInput off; setting it here makes the wheel button take taps, as
		// Button would.
		wheelButton.registerInput = true;
		// Set by hand because several objects are named "text" (one under each picture too), and
		// Wire, which takes the first object matching a name, leaves set fields alone.
		wheelButton.textObj = SceneKit.Text("text", wheelButton.gameObject, 0, 0, "").gameObject;
		// Made inactive here; the challenge manager instantiates copies of it.
		SceneKit.Prefab(wheelButton.gameObject);
		BoxElement box = SceneKit.Sprite<BoxElement>("GalleryBox", null, 0, 0, 180, 180);
		box.registerInput = true;
		SceneKit.Sprite<OTSprite>("boxSprite", box.gameObject, 0, 0, 170, 170);
		SceneKit.Prefab(box.gameObject);

		// Managers; their Start runs in this order, LayerManager's last (it reads the begin positions the others keep).
		ChallengeMenuManager challenges = SceneKit.Add<ChallengeMenuManager>("ChallengeMenuManager", null);
		challenges.dragger = challengeDragger;
		challenges.limit = challengeLimit;
		challenges.buttonPrefab = wheelButton.gameObject;
		GalleryMenuManager galleryManager = SceneKit.Add<GalleryMenuManager>("GalleryMenuManager", null);
		galleryManager.dragger = galleryDragger;
		galleryManager.limit = galleryLimit;
		galleryManager.imagePrefab = box.gameObject;
		// A non-empty array, even of nulls, is left alone by Wire, so the manager starts with
		// IMAGE_COUNT empty slots and not with every object named images.
		galleryManager.images = new GameObject[GalleryMenuManager.IMAGE_COUNT];
		EndlessMenuManager endlessManager = SceneKit.Add<EndlessMenuManager>("EndlessMenuManager", null);
		endlessManager.backButton = endlessBack;
		endlessManager.wheel = endlessWheel;
		endlessManager.score = endlessScore;
		endlessManager.gameText = "Play as long as you can. How far can you dream?";
		// On its layer: its Update (Esc/Space back) runs only while that layer is shown.
		NapMenuManager napManager = nap.AddComponent<NapMenuManager>();
		napManager.backButton = napBack;
		napManager.gameTexts = new string[] { "Nap: a short dream.", "Slumber: a deeper dream." };
		SceneKit.Obj("MainMenuManager", null, typeof(MainMenuManager), typeof(OptionsManager), typeof(Toast));
		SceneKit.Add<LayerManager>("LayerManager", null);
		// Last, so every object and prefab made above already exists when fields are matched by
		// name.
		SceneKit.WireScene();
	}
}
