/*
 * Loops a demo in which the finger links three brains along the iTween path "Tut10FingerParent"
 * while a nightmare element falls steadily from above. Execute moves the nightmare each frame from
 * the nightmarePosition field, which InitAnimations resets to the start point on every loop. The
 * timeline ends with the brains, nightmare and line tinted red and faded out by
 * TutorialTweenUpdate. A dummy timer then calls InitAnimations again, which re-tints everything
 * white and replays. StopAnimations halts the tweens, disposes the elements and restores the
 * finger and line sizes.
 */
using UnityEngine;

public class Tutorial10: Tutorial
{
	private BrainFreeElement brain1, brain2, brain3;
	private NightmareFreeElement nightmare;
	private Vector2 brainSize, fingerSize, fingerShadowSize;

	private Vector2 nightmarePosition;
	/// <summary>
	/// This is the tint applied during the fade; InitAnimations switches back to white.
	/// </summary>
	private Color red = new Color(0.8f, 0.1f, 0.1f, 1);
	private float lineWidth = 10;
	/// <summary>
	/// The speed is evaluated once, at construction, as 60 design units per second scaled to the
	/// screen. For example, a screen twice the design height gives 120 per second.
	/// </summary>
	private float nightmareFallSpeed = 60*(Screen.height/Utils.DestinityHeight);

	public Tutorial10(TextMesh t, OTSprite s): base(t,s)
	{
		
	}

	public override void Execute()
	{
		base.Execute();

		// Each frame lowers the y position by speed times frame time, so the fall rate does not
		// depend on frame rate. Execute reads nightmare, which InitElements must have created.
		nightmarePosition.y -= nightmareFallSpeed*Time.deltaTime;
		nightmare.position = nightmarePosition;
	}

	public override void SetText()
	{
		text.text = "Nightmares destroy line and elements.";
	}


	public override void InitElements ()
	{
		DisableAll();
		SetOrientation(false);
		fingerParent.SetActiveRecursively(true);
		line.gameObject.active = true;
		line.renderer.enabled = true;
		
		brain1 = (BrainFreeElement)ElementPrefabFactory.CreateElement (Utils.FREE_ELEMENT_TYPE.BRAIN);
		brain2 = (BrainFreeElement)ElementPrefabFactory.CreateElement (Utils.FREE_ELEMENT_TYPE.BRAIN);
		brain3 = (BrainFreeElement)ElementPrefabFactory.CreateElement (Utils.FREE_ELEMENT_TYPE.BRAIN);

		nightmare = (NightmareFreeElement)ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.NIGHTMARE);
		
		elements.Add(brain1);
		elements.Add(brain2);
		elements.Add(brain3);
		elements.Add(nightmare);

		for (int i=0; i<elements.Count; i++) 
		{
			elements[i].isPause = true;
			elements[i].size = new Vector2(Screen.height*0.09f, Screen.height*0.09f) ;
			elements[i].depth = -252;
			elements[i].materialReference = "alpha";
		}

		// The nightmare spins and is drawn slightly larger than the brains, at 10% instead of 9%
		// of screen height.
		nightmare.rotationSpeed = 1;
		nightmare.size = new Vector2(Screen.height*0.1f, Screen.height*0.1f) ;

		brainSize = brain1.size;
		fingerSize = finger.size;
		fingerShadowSize = fingerShadow.size;
		
		updateLine = false;
	}

	public override void InitAnimations ()
	{
		ResetLine ();
		updateLine = false;
		(dummy.GetComponent<DummyScript>()).tutorial = this;
		line.SetWidth(lineWidth, lineWidth);
		// The line and all tints go back to white because TutorialTweenUpdate left them red at the
		// end of the previous loop.
		line.material.SetColor("_TintColor", Color.white);
		
		// The path must hold at least 9 points, since brain3 reads index 8.
		Vector3[] path = iTweenPath.GetPath("Tut10FingerParent");
		
		fingerParent.transform.position = new Vector3(-214, -36, fingerParent.transform.position.z);
		
		brain1.alpha = 1;
		brain2.alpha = 1;
		brain3.alpha = 1;
		nightmare.alpha = 1;
		
		brain1.tintColor = Color.white;
		brain2.tintColor = Color.white;
		brain3.tintColor = Color.white;
		nightmare.tintColor = Color.white;
		
		brain1.position = new Vector2 (path[0].x, path[0].y);
		brain2.position = new Vector2 (path[4].x, path[4].y);
		brain3.position = new Vector2 (path[8].x, path[8].y);
		
		nightmare.position =  new Vector2 (50*(Screen.width/Utils.DestinityWidth), 380*(Screen.height/Utils.DestinityHeight));

		// Copying the start point here lifts the nightmare back up on each loop; Execute then
		// lowers this copy.
		nightmarePosition = nightmare.position;

		// The timeline runs as follows. The finger arrives at 1 s and presses until 1.5 s, when
		// ShowLine fires. It follows the 2.5 s path until 4.0 s, when StopLine fires. brain2 grows
		// at 2.7 s and brain3 at 3.5 s. Release and fade start at 4.0 s, and the replay starts at
		// 5.2 s.
		float startTime = 1f;
		
		iTween.MoveTo(fingerParent, path[0], startTime);
		iTween.ScaleTo(finger.gameObject, iTween.Hash("time", 0.5f, "x", 0.6f*finger.size.x, "y", 0.6f*finger.size.y, "delay", startTime));
		iTween.ScaleTo(fingerShadow.gameObject, iTween.Hash("time", 0.5f, "x", 0.8f*fingerShadow.size.x, "y", 0.8f*fingerShadow.size.y, "delay", startTime));
		iTween.ScaleTo (brain1.gameObject, iTween.Hash ("time", 0.5f, "x", 1.3f*brain1.size.x, "y", 1.3f*brain1.size.y, "delay", startTime));
		iTween.ScaleTo (dummy, iTween.Hash ("time", 0.5f, "x", 10, "oncomplete", "ShowLine", "oncompleteparams", this,"delay", startTime));

		startTime += 0.5f;

		// Moving dummy only serves as a 2.5 s timer, so StopLine fires when the finger's path
		// ends.
		iTween.MoveBy (dummy, iTween.Hash ("time", 2.5f, "y", -70,
		                                   "oncomplete", "StopLine",
		                                   "oncompleteparams", this,
		                                   "delay",startTime));

		iTween.MoveTo(fingerParent, iTween.Hash("path", path,
		                                        "name", "Tut2FingerParent",
		                                        "time", 2.5,
		                                        "easetype", iTween.EaseType.easeInOutCubic,
												"delay", startTime));

		startTime += 1.2f;
		
		// All three brains got the same size in InitElements, so brain1's size serves as the grow
		// target here.
		iTween.ScaleTo (brain2.gameObject, iTween.Hash ("time", 0.5f, "x", 1.3f * brain1.size.x, "y", 1.3f * brain1.size.y, "delay", startTime));
		
		startTime += 0.8f;
		
		iTween.ScaleTo (brain3.gameObject, iTween.Hash ("time", 0.5f, "x", 1.3f * brain1.size.x, "y", 1.3f * brain1.size.y, "delay", startTime));
		
		startTime += 0.5f;
		

		iTween.ScaleTo (brain1.gameObject, iTween.Hash ("time", 1.2f, "x", brain1.size.x, "y", brain1.size.y, "delay", startTime));
		iTween.ScaleTo (brain2.gameObject, iTween.Hash ("time", 1.2f, "x", brain2.size.x, "y", brain2.size.y, "delay", startTime));
		iTween.ScaleTo (brain3.gameObject, iTween.Hash ("time", 1.2f, "x", brain2.size.x, "y", brain2.size.y, "delay", startTime));
		iTween.ScaleTo (dummy, iTween.Hash ("time", 1.2f, "x", 10, "oncomplete", "InitAnimations", "oncompleteparams", this,"delay", startTime));
		// The fade lasts 0.3 s while the restore timer runs 1.2 s, so the red elements vanish well
		// before the replay starts.
		iTween.ValueTo(dummy, iTween.Hash("time", 0.3f, "from", 1, "to", 0, "onupdate", "TutorialTweenUpdate", "onupdateparams", this,"delay", startTime));
		
		iTween.ScaleTo (finger.gameObject, iTween.Hash ("time", 1.2f, "x", finger.size.x, "y", finger.size.y, "delay", startTime));
		iTween.ScaleTo (fingerShadow.gameObject, iTween.Hash ("time", 1.2f, "x", fingerShadow.size.x, "y", fingerShadow.size.y, "delay", startTime));
		
		startTime += 1.2f;
	}

	public override void TutorialTweenUpdate(float val)
	{
		// Every update re-applies red, so the tint holds for the whole fade even though
		// InitAnimations set white.
		line.material.SetColor ("_TintColor", red);
		
		brain1.tintColor = red;
		brain2.tintColor = red;
		brain3.tintColor = red;
		nightmare.tintColor = red;
		
		brain1.alpha = val;
		brain2.alpha = val;
		brain3.alpha = val;
		nightmare.alpha = val;
		line.SetWidth (lineWidth*val, lineWidth*val);
	}
	
	public override void StopAnimations()
	{
		// Останавливаем все анимации 
		iTween.Stop(screen.gameObject, true);
		
		// The elements are disposed, so InitElements must run again before another InitAnimations.
		for (int i=0; i<elements.Count; i++) 
			elements[i].Dispose();
		
		// Изменяем ихние параметры в начальные
		finger.size = fingerSize;
		fingerShadow.size = fingerShadowSize;
		
		// This resets full width in case the fade stopped midway.
		line.SetWidth (lineWidth, lineWidth);
	}
}
