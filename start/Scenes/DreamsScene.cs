using System;
using System.Collections.Generic;
using UnityEngine;

// Scene "Dreams": the story levels, minigames, challenges and endless mode. World = screen pixels (640x960, view at 0,0).
// The level menu, the intro texts and the play field share the view; the game-over screen sits to the right (the code
// moves the view to it); overlays that the code shows later start inactive.
public static class DreamsScene
{
	// One falling-element class for each Utils.FREE_ELEMENT_TYPE from CLOCK to DANDELION, in the enum's order.
	static readonly Type[] ElementClasses = {
		typeof(ClockFreeElement), typeof(ButterflyFreeElement), typeof(NightmareFreeElement), typeof(MaskFreeElement),
		typeof(CubeFreeElement), typeof(CatFreeElement), typeof(BrainFreeElement), typeof(TrainFreeElement),
		typeof(EyeFreeElement), typeof(ClownFreeElement), typeof(CarFreeElement), typeof(FireflyFreeElement),
		typeof(TombstoneFreeElement), typeof(SkullFreeElement), typeof(DandelionFreeElement) };

	// One HUD power-up for each Utils.POWER_UP_ELEMENT_TYPE from BOOST to ANIHILATION, in the enum's order.
	static readonly Type[] PowerUpClasses = {
		typeof(BoostPowerUpElement), typeof(BackTimePowerUpElement), typeof(DestroyElementPowerUpElement),
		typeof(DestroyNightmaresPowerUp), typeof(StopTimePowerUpElement), typeof(SlowMotionPowerUpElement),
		typeof(NightmareProtectorPowerUp), typeof(ManaMultiplayerPowerUpElement), typeof(DandylionPowerUpElement),
		typeof(StrongDreamPowerUpElement), typeof(AnihilationPoweerUpElement) };

	static GameObject Off(Component c)
	{
		c.gameObject.SetActiveRecursively(false);
		return c.gameObject;
	}

	// A particle prefab: a ParticleSystem with its ParticleDisabler, or a legacy emitter with its animator.
	static GameObject Particles(string name, bool system)
	{
		GameObject go = SceneKit.Obj(name, null, typeof(MeshRenderer), typeof(MeshFilter));
		if (system)
			go.AddComponent<ParticleDisabler>().particles = go.AddComponent<ParticleSystem>();
		else
		{
			go.AddComponent<ParticleEmitter>();
			go.AddComponent<ParticleAnimator>();
		}
		return go;
	}

	// A sprite sheet and its animation with the framesets the code plays.
	static OTAnimation Animation(string name, GameObject parent, params string[] framesets)
	{
		OTSpriteSheet sheet = SceneKit.Add<OTSpriteSheet>(name + "Sheet", parent);
		sheet.texture = SceneKit.Blank(name);
		sheet.framesXY = new Vector2(4, framesets.Length);
		sheet.frameSize = new Vector2(128, 128);
		OTAnimation anim = SceneKit.Add<OTAnimation>(name, parent);
		anim.framesets = new OTAnimationFrameset[framesets.Length];
		for (int i = 0; i < framesets.Length; i++)
		{
			anim.framesets[i] = new OTAnimationFrameset();
			anim.framesets[i].name = framesets[i];
			anim.framesets[i].container = sheet;
			anim.framesets[i].startFrame = i * 4;
			anim.framesets[i].endFrame = i * 4 + 3;
		}
		anim.duration = 1f;
		return anim;
	}

	// The HUD of Dreams and Shoop: the power-up factory with one sprite for each power-up (built once: it outlives the
	// scene), the boost and four slots with their cooldown masks along the bottom, and the GUIManager over them.
	public static GUIManager Hud()
	{
		GameObject factory = GameObject.Find("PowerUpPrefabFactory");
		if (factory == null)
		{
			PowerUpPrefabFactory powerUps = SceneKit.Add<PowerUpPrefabFactory>("PowerUpPrefabFactory", null);
			factory = powerUps.gameObject;
			powerUps.elementPrototypes = new PowerUpElementStorage[PowerUpClasses.Length];
			for (int i = 0; i < PowerUpClasses.Length; i++)
			{
				PowerUpElement element = (PowerUpElement)SceneKit.Obj(PowerUpClasses[i].Name, factory, PowerUpClasses[i]).GetComponent(PowerUpClasses[i]);
				element.image = SceneKit.Blank(element.name);
				element.size = new Vector2(90, 90);
				element.position = i == 0 ? new Vector2(-260, -420) : new Vector2(0, -800);
				element.depth = -40;
				element.registerInput = true;
				powerUps.elementPrototypes[i] = new PowerUpElementStorage();
				powerUps.elementPrototypes[i].name = (Utils.POWER_UP_ELEMENT_TYPE)(1 << i);
				powerUps.elementPrototypes[i].powerUpElementResources = element;
			}
		}
		GUIManager gui = SceneKit.Add<GUIManager>("GUIManager", null);
		gui.boost = factory.GetComponentsInChildren<BoostPowerUpElement>()[0];
		for (int i = 0; i < 4; i++)
		{
			PowerUpSlot slot = SceneKit.Add<PowerUpSlot>("Slot" + i, gui.gameObject);
			slot.transform.position = new Vector3(-140 + 100 * i, -420, 0);
			slot.slotName = slot.name;
			slot._index = i;
			slot._cooldownMask = SceneKit.Sprite<OTSprite>("CooldownMask", slot.gameObject, slot.transform.position.x, -420, 90, 90).gameObject.AddComponent<Transparent>();
			gui.powerUpSlots.Add(slot);
		}
		return gui;
	}

	public static void Build()
	{
		OTView view = SceneKit.Root();
		MotionBlur blur = view.gameObject.AddComponent<MotionBlur>();
		blur.enabled = false;

		SceneKit.Add<LevelManager>("LevelManager", null);
		SceneKit.Add<StoreAssets>("StoreAssets", null);
		GameObject audio = SceneKit.Obj("AudioManager", null, typeof(AudioManager));
		foreach (string n in new string[] { "backgroundSource", "effectSource", "drawSoulLine", "drawGoldLine", "drawPurpureLine", "drawSoulLine2", "endDrawLine", "destroyLine", "ChElSource" })
			SceneKit.Add<AudioSource>(n, audio);
		SceneKit.Add<AssetsManager>("AssetsManager", null);
		SceneKit.Prefab(SceneKit.Add<ActionTimer>("ActionTime", null).gameObject);

		// Lines: the pool of four (the inspector list, each a Line with its Colliders child), the particles, the mana point.
		LineManager lines = SceneKit.Add<LineManager>("LineManager", null);
		lines.lineRendererList = new List<Line>();
		foreach (Type t in new Type[] { typeof(SoulLine), typeof(GoldLine), typeof(PurpureLine), typeof(SoulLine2) })
		{
			GameObject line = SceneKit.Obj(t.Name, null, t, typeof(LineRenderer));
			((Line)line.GetComponent(t)).Colliders = SceneKit.Obj("Colliders", line);
			lines.lineRendererList.Add((Line)line.GetComponent(t));
		}
		GameObject destroyLine = Particles("destroyLineParticle", false);
		SceneKit.Obj("Mesh", destroyLine, typeof(MeshFilter));
		SceneKit.Prefab(destroyLine);
		SceneKit.Prefab(Particles("goodDestroyParticle", true));
		SceneKit.Prefab(Particles("badDestroyParticle", true));
		GameObject manaPoint = SceneKit.Text("ManaPoint", null, 0, 0, "").gameObject;
		manaPoint.AddComponent<ManaPointEarn>();
		SceneKit.Prefab(manaPoint);
		lines.manaPoint = manaPoint;
		Particles("LeafEmiter", false);
		Particles("BlastEmiter", false);
		Particles("GlimmerEmiter", false);
		GameObject moveTo = SceneKit.Obj("FreeElementParticle", null, typeof(MoveToObject));
		Particles("Trail", false).transform.parent = moveTo.transform;
		SceneKit.Prefab(moveTo);
		// The power-ups' spinning particle: an ActionParticleTimer over its emitter.
		GameObject particle = SceneKit.Obj("Particle", null, typeof(ActionParticleTimer));
		Particles("Emiter", false).transform.parent = particle.transform;
		SceneKit.Prefab(particle);

		// Elements: a prefab for each type (its class, a collider, and a child OT object with the input collider), with a
		// sprite sheet and the Idle / Destroy animation.
		ElementPrefabFactory elements = SceneKit.Add<ElementPrefabFactory>("ElementPrefabFactory", null);
		elements.elementPrototypes = new ElementStorage[ElementClasses.Length];
		Array types = Enum.GetValues(typeof(Utils.FREE_ELEMENT_TYPE));
		for (int i = 0; i < ElementClasses.Length; i++)
		{
			string name = ElementClasses[i].Name.Replace("FreeElement", "");
			GameObject prefab = SceneKit.Obj(name, null, ElementClasses[i], typeof(SphereCollider));
			SceneKit.Obj("Touch", prefab, typeof(OTObject), typeof(SphereCollider)).GetComponent<OTObject>().registerInput = true;
			ElementStorage storage = new ElementStorage();
			storage.name = (Utils.FREE_ELEMENT_TYPE)types.GetValue(i + 1);
			storage.prefab = (OTObject)prefab.GetComponent(ElementClasses[i]);
			storage.animationResources = Animation(name + "Animation", elements.gameObject, "Idle", "Destroy");
			storage.cointainerResources = (OTSpriteSheet)storage.animationResources.framesets[0].container;
			elements.elementPrototypes[i] = storage;
			SceneKit.Prefab(prefab);
		}
		Animation("ArrowAnimation", null, "Arrow");

		Hud();

		// The level menu: its buttons, the mana text and the new-spell notice.
		SceneKit.Add<MenuManager>("MenuManager", null);
		SceneKit.Button<OTSprite>("IntoDreamButton", null, 0, -80, 320, 120);
		SceneKit.Button<OTSprite>("WakeUpButton", null, 0, -240, 320, 120);
		SceneKit.Button<OTSprite>("ShoopButton", null, 200, 300, 160, 120);
		SceneKit.Button<OTSprite>("PauseButton", null, 270, 430, 80, 80);
		SceneKit.Text("ManaText", null, -200, 430, "0");
		Off(SceneKit.Sprite<OTSprite>("NewSpellInfo", null, 0, 150, 400, 150));

		// Texts the states find by name.
		SceneKit.Text("levelText", null, 0, 0, "").renderer.enabled = false;
		SceneKit.Text("levelTextLetter", null, 0, 0, "").renderer.enabled = false;
		SceneKit.Text("goalText", null, 0, 100, "").renderer.enabled = false;
		SceneKit.Text("LevelName", null, 0, 350, "").renderer.enabled = false;
		SceneKit.Text("helperText", null, 0, -380, "").renderer.enabled = false;
		SceneKit.Text("helperText2", null, 0, -420, "").renderer.enabled = false;
		SceneKit.Text("ManaPointTxt", null, 200, 430, "0");
		SceneKit.Text("elementText", null, 0, -150, "").renderer.enabled = false;
		SceneKit.Obj("newElementPosition", null).transform.position = new Vector3(0, 200, 0);
		foreach (string n in new string[] { "ContinueExit-Layer", "ContinueExit-GameOver-Layer" })
		{
			OTFilledSprite layer = SceneKit.Sprite<OTFilledSprite>(n, null, n.Length > 20 ? 1280 : 0, 0, 640, 960);
			layer.depth = 900;
			layer.gameObject.AddComponent<MeshRenderer>().enabled = false;
		}

		// The game manager, its backgrounds and overlays.
		GameManager game = SceneKit.Obj("GameManager", null, typeof(GameManager), typeof(TutorialLauncher)).GetComponent<GameManager>();
		game.mblure = blur;
		game.manEarnObject = manaPoint;
		OTFilledSprite background = SceneKit.Sprite<OTFilledSprite>("background", null, 0, 0, 640, 960);
		background.depth = 1000;
		foreach (string n in new string[] { "FantasyComplited", "FantasyFailed" })
			Off(SceneKit.Sprite<OTSprite>(n, null, 0, 100, 500, 200)).GetComponent<OTSprite>().depth = -50;
		foreach (string n in new string[] { "GameOverMask", "GameOverGoodField" })
			Off(SceneKit.Sprite<OTSprite>(n, null, 0, 0, 640, 960)).GetComponent<OTSprite>().depth = -40;
		OTSprite fadeRed = SceneKit.Sprite<OTSprite>("FadeManagerRed", null, 0, 0, 640, 960);
		fadeRed.gameObject.AddComponent<MeshRenderer>().enabled = false;
		fadeRed.gameObject.AddComponent<FadeManager>();
		fadeRed.depth = -100;
		SceneKit.Sprite<OTSprite>("ManaTutorial", null, 0, 200, 500, 200);
		SceneKit.Sprite<OTSprite>("PauseTutorial", null, 0, 200, 500, 200);
		// The trial gate's screen takes the taps in front of the level menu.
		Off(SceneKit.Button<FlowBuyFullVersion>("FullVersionScreen", null, 0, 0, 640, 960)).GetComponent<OTSprite>().depth = -60;

		OTFilledSprite gameOver = SceneKit.Sprite<OTFilledSprite>("GameOverBackground", null, 1280, 0, 640, 960);
		SceneKit.Button<OTSprite>("WakeUpButtonGameOver", gameOver.gameObject, 1280 - 160, -300, 280, 120);
		SceneKit.Button<OTSprite>("FallASleepButtonGameOver", gameOver.gameObject, 1280 + 160, -300, 280, 120);
		Off(gameOver);

		OTFilledSprite lastScene = SceneKit.Sprite<OTFilledSprite>("LastSceneBackground", null, 0, 0, 640, 960);
		lastScene.depth = 500;
		SceneKit.Button<OTSprite>("BlueDor", lastScene.gameObject, -160, 0, 240, 400);
		SceneKit.Button<OTSprite>("RedDor", lastScene.gameObject, 160, 0, 240, 400);
		SceneKit.Sprite<OTAnimatingSprite>("Clock", lastScene.gameObject, 0, 300, 200, 200);
		SceneKit.Sprite<OTAnimatingSprite>("ClockFreeElement", lastScene.gameObject, 0, 300, 120, 120);
		SceneKit.Sprite<OTSprite>("BlackScreen", lastScene.gameObject, 0, 0, 640, 960).depth = -200;
		SceneKit.Text("EndGameInfoTxt", lastScene.gameObject, 0, 0, "");
		// The two info texts the final scene reads, not shown themselves.
		SceneKit.Text("text1", lastScene.gameObject, 0, 0, "You woke up.").renderer.enabled = false;
		SceneKit.Text("text2", lastScene.gameObject, 0, 0, "It was only a dream.").renderer.enabled = false;

		// The tutorial overlay: its texts and resume button, the demo screen with the finger, the demo bars and the
		// finger paths (iTweenPath Tut<N>FingerParent, 13 nodes or more, placed with the overlay aside; the state moves them along).
		OTFilledSprite tutorial = SceneKit.Sprite<OTFilledSprite>("TutorialBackground", null, 0, 0, 640, 960);
		tutorial.depth = -250;
		GameObject tut = tutorial.gameObject;
		SceneKit.Button<OTSprite>("TutorialResume", tut, 220, -420, 160, 80);
		SceneKit.Text("TutorialText", tut, 0, -200, "");
		SceneKit.Text("ContinueText", tut, 0, -380, "").renderer.enabled = false;
		SceneKit.Sprite<OTSprite>("BorderPortrait", tut, 0, 130, 460, 580);
		SceneKit.Sprite<OTSprite>("BorderLandscape", tut, 0, 290, 560, 420);
		SceneKit.Sprite<OTSprite>("BoostTut", tut, -250, -420, 90, 90);
		OTSprite screen = SceneKit.Sprite<OTSprite>("TutorialScreen", tut, 0, 130, 448, 566);
		screen.gameObject.AddComponent<LineRenderer>();
		GameObject finger = SceneKit.Obj("FingerParent", screen.gameObject, typeof(FingerParentScript));
		SceneKit.Sprite<OTSprite>("Finger", finger, 0, 0, 80, 100);
		SceneKit.Sprite<OTSprite>("FingerShadow", finger, 0, 0, 80, 100);
		SceneKit.Add<DummyScript>("dummy", screen.gameObject);
		OTSprite bars = SceneKit.Sprite<OTSprite>("DownGUITut", screen.gameObject, 0, -100, 448, 120);
		SceneKit.Add<GUIBarTransparent>("BlueBarTut", bars.gameObject);
		SceneKit.Sprite<OTSprite>("BlueBarGlowTut", bars.gameObject, 0, -90, 448, 40);
		SceneKit.Add<GUIBarRedTransparent>("RedBarTut", bars.gameObject);
		SceneKit.Sprite<OTSprite>("RedBarGlowTut", bars.gameObject, 0, -130, 448, 40);
		GameObject paths = SceneKit.Obj("Paths", screen.gameObject);
		foreach (int n in new int[] { 1, 2, 6, 7, 8, 9, 10 })
		{
			iTweenPath path = SceneKit.Add<iTweenPath>("Tut" + n, paths);
			path.pathName = "Tut" + n + "FingerParent";
			path.nodes = new List<Vector3>();
			for (int k = 0; k < 16; k++)
				path.nodes.Add(new Vector3(-1280 - 150 + 20 * k, 250 - 15 * k, 0));
		}
		// Active at load but aside (the state moves it to the view), so the demo bars have started before a demo sets them.
		tutorial.position = new Vector2(-1280, 0);

		SceneKit.WireScene();
	}
}
