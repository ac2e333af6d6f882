/*
 * Loops a demo in which the finger drags a line from clock1 to clock2 along the iTween path
 * "Tut2FingerParent" while a mask falls from above and a cube sits still. Execute lowers the mask
 * each frame through maskPosition, which InitAnimations resets on every loop. At the end,
 * TutorialTweenUpdate tints the clocks, mask and line red while fading them. A dummy timer then
 * calls InitAnimations again, which re-tints to white. StopAnimations halts the tweens, disposes
 * the elements and restores the finger and line sizes.
 */
using UnityEngine;

public class Tutorial2: Tutorial
{
	private ClockFreeElement clock1, clock2, clock3;
	private CubeFreeElement cube;
	private MaskFreeElement mask;
	private Vector2 clockSize, fingerSize, fingerShadowSize, maskPosition;

	private Color red = new Color(0.8f, 0.1f, 0.1f, 1);
	private float lineWidth = 10;
	/// <summary>
	/// The speed is evaluated once, at construction: 70 design units per second scaled by the
	/// screen-to-design height ratio.
	/// </summary>
	private float maskFallSpeed = 70*(Screen.height/Utils.DestinityHeight);

	public Tutorial2(TextMesh t, OTSprite s): base(t,s)
	{
		
	}

	public override void Execute()
	{
		base.Execute();

		// Each frame subtracts speed times frame time, so the fall rate does not depend on frame
		// rate; mask must already exist.
		maskPosition.y -= maskFallSpeed*Time.deltaTime;
		mask.position = maskPosition;
	}

	public override void SetText()
	{
		text.text = "Don't let elements to collide with line or other elements!";
	}


	public override void InitElements ()
	{
		DisableAll();
		SetOrientation(false);
		fingerParent.SetActiveRecursively(true);
		line.gameObject.active = true;
		line.renderer.enabled = true;
		
		clock1 = (ClockFreeElement)ElementPrefabFactory.CreateElement (Utils.FREE_ELEMENT_TYPE.CLOCK);
		clock2 = (ClockFreeElement)ElementPrefabFactory.CreateElement (Utils.FREE_ELEMENT_TYPE.CLOCK);
		
		cube = (CubeFreeElement)ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.CUBE);
		
		mask = (MaskFreeElement)ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.MASK);
		
		elements.Add(clock1);
		elements.Add(clock2);
		elements.Add(cube);
		elements.Add(mask);

		for (int i=0; i<elements.Count; i++) 
		{
			elements[i].isPause = true;
			elements[i].size = new Vector2(Screen.height*0.09f, Screen.height*0.09f) ;
			elements[i].depth = -252;
			elements[i].materialReference = "alpha";
		}
		
		clockSize = clock1.size;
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
		// This undoes the red left by TutorialTweenUpdate on the previous loop, together with the
		// tints below.
		line.material.SetColor("_TintColor", Color.white);
		
		// The path must hold at least 10 points, since clock2 reads index 9.
		Vector3[] path = iTweenPath.GetPath("Tut2FingerParent");

		fingerParent.transform.position = new Vector3(-214, -36, fingerParent.transform.position.z);

		clock1.alpha = 1;
		clock2.alpha = 1;
		mask.alpha = 1;

		clock1.tintColor = Color.white;
		clock2.tintColor = Color.white;
		mask.tintColor = Color.white;
		
		clock1.position = new Vector2 (path[0].x, path[0].y);
		clock2.position = new Vector2 (path[9].x, path[9].y);

		mask.position =  new Vector2 (-20*(Screen.width/Utils.DestinityWidth), 300*(Screen.height/Utils.DestinityHeight));

		// This copy is the value Execute lowers; reassigning it lifts the mask back to its start
		// each loop.
		maskPosition = mask.position;

		// Unlike the mask, the cube uses fixed coordinates not scaled to the screen.
		cube.position = new Vector3 (85, -40);


		// The timeline runs as follows. The finger arrives at 1 s and presses clock1 until 1.5 s,
		// when ShowLine fires. It follows the 2.5 s path until 4.0 s, when StopLine fires. Release
		// and fade start at 4.0 s, and the replay starts at 5.2 s.
		float startTime = 1f;

		iTween.MoveTo(fingerParent, path[0], startTime);
		iTween.ScaleTo(finger.gameObject, iTween.Hash("time", 0.5f, "x", 0.6f*finger.size.x, "y", 0.6f*finger.size.y, "delay", startTime));
		iTween.ScaleTo(fingerShadow.gameObject, iTween.Hash("time", 0.5f, "x", 0.8f*fingerShadow.size.x, "y", 0.8f*fingerShadow.size.y, "delay", startTime));
		iTween.ScaleTo (clock1.gameObject, iTween.Hash ("time", 0.5f, "x", 1.3f*clock1.size.x, "y", 1.3f*clock1.size.y, "delay", startTime));
		iTween.ScaleTo (dummy, iTween.Hash ("time", 0.5f, "x", 10, "oncomplete", "ShowLine", "oncompleteparams", this,"delay", startTime));

		startTime += 0.5f;

		// Moving dummy only times StopLine to match the finger's 2.5 s path.
		iTween.MoveBy (dummy, iTween.Hash ("time", 2.5f, "y", -70,
		                                   "oncomplete", "StopLine",
		                                   "oncompleteparams", this,
		                                   "delay",startTime));

		iTween.MoveTo(fingerParent, iTween.Hash("path", path,
		                                        "name", "Tut2FingerParent",
		                                        "time", 2.5,
		                                        "easetype", iTween.EaseType.easeInOutCubic,
												"delay", startTime));

		startTime += 2.5f;

		// The restore targets are read now, before the grow tween has run, so they are the clocks'
		// unscaled sizes.
		iTween.ScaleTo (clock1.gameObject, iTween.Hash ("time", 1.2f, "x", clock1.size.x, "y", clock1.size.y, "delay", startTime));
		iTween.ScaleTo (clock2.gameObject, iTween.Hash ("time", 1.2f, "x", clock2.size.x, "y", clock2.size.y, "delay", startTime));
		iTween.ScaleTo (dummy, iTween.Hash ("time", 1.2f, "x", 10, "oncomplete", "InitAnimations", "oncompleteparams", this,"delay", startTime));
		// The 0.3 s fade finishes long before the 1.2 s restart timer.
		iTween.ValueTo(dummy, iTween.Hash("time", 0.3f, "from", 1, "to", 0, "onupdate", "TutorialTweenUpdate", "onupdateparams", this,"delay", startTime));

		iTween.ScaleTo (finger.gameObject, iTween.Hash ("time", 1.2f, "x", finger.size.x, "y", finger.size.y, "delay", startTime));
		iTween.ScaleTo (fingerShadow.gameObject, iTween.Hash ("time", 1.2f, "x", fingerShadow.size.x, "y", fingerShadow.size.y, "delay", startTime));

		startTime += 1.2f;
	
	}

	/// <summary>
	/// Red is reapplied on each update, then alpha and line width follow val from 1 down to 0.
	/// </summary>
	public override void TutorialTweenUpdate(float val)
	{
		line.material.SetColor ("_TintColor", red);
		
		clock1.tintColor = red;
		clock2.tintColor = red;
		mask.tintColor = red;
		
		clock1.alpha = val;
		clock2.alpha = val;
		mask.alpha = val;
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
		
		// This resets full width in case the fade was interrupted.
		line.SetWidth (lineWidth, lineWidth);
	}

}
