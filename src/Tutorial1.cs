/*
 * Loops a scripted demo in which the finger presses the first of three clocks, drags along the
 * iTween path "Tut1FingerParent" through the other two, then releases. A mask and two cubes sit
 * nearby. InitElements creates all six elements once, paused and equally sized, and records the
 * finger sizes. InitAnimations places the elements and starts every tween at once, ordered only by
 * delays. Its last dummy tween calls InitAnimations again, so the sequence repeats until
 * StopAnimations halts the tweens, disposes the elements and restores the finger and line.
 */
using UnityEngine;

public class Tutorial1: Tutorial
{
	/// <summary>
	/// The elements are created once in InitElements; each loop of InitAnimations only repositions,
	/// fades and scales them.
	/// </summary>
	private ClockFreeElement clock1, clock2, clock3;
	private CubeFreeElement cube1, cube2;
	private MaskFreeElement mask;
	private Vector2 clockSize, fingerSize, fingerShadowSize;
	/// <summary>
	/// Full line width; TutorialTweenUpdate multiplies it by the fade value, e.g. 10 × 0.5 = 5
	/// halfway through the fade.
	/// </summary>
	private float lineWidth = 10;

	public Tutorial1(TextMesh t, OTSprite s): base(t,s)
	{
		
	}

	public override void Execute()
	{
		base.Execute();
	}

	public override void SetText()
	{
		text.text = "Connect   the   same  elements   (2 or more)";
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
		clock3 = (ClockFreeElement)ElementPrefabFactory.CreateElement (Utils.FREE_ELEMENT_TYPE.CLOCK);
		
		cube1 = (CubeFreeElement)ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.CUBE);
		cube2 = (CubeFreeElement)ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.CUBE);
		
		mask = (MaskFreeElement)ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.MASK);
		
		elements.Add(clock1);
		elements.Add(clock2);
		elements.Add(clock3);
		elements.Add(cube1);
		elements.Add(cube2);
		elements.Add(mask);
		
		// Every element gets the same square side of 9% of screen height (97.2 on a
		// 1080-pixel-high screen), plus the same depth and material.
		for (int i=0; i<elements.Count; i++) 
		{
			elements[i].isPause = true;
			elements[i].size = new Vector2(Screen.height*0.09f, Screen.height*0.09f) ;
			elements[i].depth = -252;
			elements[i].materialReference = "alpha";
		}
		
		// The sizes are captured before any tween runs, so StopAnimations can put finger and
		// shadow back even when it interrupts a scale tween.
		clockSize = clock1.size;
		fingerSize = finger.size;
		fingerShadowSize = fingerShadow.size;

		updateLine = false;
	}

	public override void InitAnimations ()
	{
		// The dummy's DummyScript is pointed at this tutorial. Each tween on dummy below names a
		// callback such as ShowLine, StopLine or InitAnimations, which iTween sends as a message
		// to dummy.
		ResetLine ();
		updateLine = false;
		(dummy.GetComponent<DummyScript>()).tutorial = this;
		line.SetWidth(lineWidth, lineWidth);

		// The path must hold at least 13 points because clock3 reads index 12. Putting the clocks
		// on points 0, 5 and 12 makes the finger pass over each of them.
		Vector3[] path = iTweenPath.GetPath("Tut1FingerParent");

		fingerParent.transform.position = new Vector3(-214, -36, fingerParent.transform.position.z);

		clock1.alpha = 1;
		clock2.alpha = 1;
		clock3.alpha = 1;

		
		clock1.position = new Vector2 (path[0].x, path[0].y);
		clock2.position = new Vector2 (path[5].x, path[5].y);
		clock3.position = new Vector2 (path[12].x, path[12].y);

		// Offsets are in design units, scaled by the screen-to-design ratios, so the mask and
		// cubes keep their place relative to the clocks on any resolution.
		mask.position = new Vector2 (clock1.position.x-50*(Screen.width/Utils.DestinityWidth), clock1.position.y+280*(Screen.height/Utils.DestinityHeight));
		cube1.position = new Vector2 (clock1.position.x+260*(Screen.width/Utils.DestinityWidth), clock1.position.y+50*(Screen.height/Utils.DestinityHeight));
		cube2.position = new Vector2 (clock3.position.x+50*(Screen.width/Utils.DestinityWidth), clock3.position.y-70*(Screen.height/Utils.DestinityHeight));

		// The timeline runs as follows. The finger reaches path[0] at 1 s and presses until 1.5 s,
		// when ShowLine fires. It travels the path until 4.5 s, when StopLine fires. clock2 grows
		// at 3.0 s and clock3 at 4.0 s. Release and fade start at 5.0 s, and InitAnimations reruns
		// at 6.2 s.
		float startTime = 1f;

		iTween.MoveTo(fingerParent, path[0], startTime);
		iTween.ScaleTo(finger.gameObject, iTween.Hash("time", 0.5f, "x", 0.6f*finger.size.x, "y", 0.6f*finger.size.y, "delay", startTime));
		iTween.ScaleTo(fingerShadow.gameObject, iTween.Hash("time", 0.5f, "x", 0.8f*fingerShadow.size.x, "y", 0.8f*fingerShadow.size.y, "delay", startTime));
		iTween.ScaleTo (clock1.gameObject, iTween.Hash ("time", 0.5f, "x", 1.3f*clock1.size.x, "y", 1.3f*clock1.size.y, "delay", startTime));
		// Scaling dummy here only acts as a 0.5 s timer for ShowLine.
		iTween.ScaleTo (dummy, iTween.Hash ("time", 0.5f, "x", 10, "oncomplete", "ShowLine", "oncompleteparams", this,"delay", startTime));

		startTime += 0.5f;

		iTween.MoveTo (fingerParent, iTween.Hash ("path", path,
		                                  "name", "Tut1FingerParent",
		                                  "time", 3,
		                                  "easetype", iTween.EaseType.easeInOutCubic,
		                                  "oncomplete", "StopLine",
		                                  "oncompleteparams", this,
		                                  "delay", startTime));

		startTime += 2;
		
		// Subtracting 0.5 starts this grow at 3.0 s.
		iTween.ScaleTo (clock2.gameObject, iTween.Hash ("time", 0.5f, "x", 1.3f * clock2.size.x, "y", 1.3f * clock2.size.y, "delay", startTime-0.5f));
	
		startTime += 1;

		iTween.ScaleTo (clock3.gameObject, iTween.Hash ("time", 0.5f, "x", 1.3f * clock3.size.x, "y", 1.3f * clock3.size.y, "delay", startTime-0.5f));
		
		startTime += 0.5f;
		
		
		// The sizes in these restore tweens are read now, before any delayed grow tween has run,
		// so they are the unscaled sizes.
		iTween.ScaleTo (finger.gameObject, iTween.Hash ("time", 1.2f, "x", finger.size.x, "y", finger.size.y, "delay", startTime));
		iTween.ScaleTo (fingerShadow.gameObject, iTween.Hash ("time", 1.2f, "x", fingerShadow.size.x, "y", fingerShadow.size.y, "delay", startTime));
		
		iTween.MoveBy (fingerParent, iTween.Hash ("time", 1.2f, "x", 15, "y", -15, "delay", startTime));
		iTween.ScaleTo (clock1.gameObject, iTween.Hash ("time", 1.2f, "x", clock1.size.x, "y", clock1.size.y, "delay", startTime));
		iTween.ScaleTo (clock2.gameObject, iTween.Hash ("time", 1.2f, "x", clock2.size.x, "y", clock2.size.y, "delay", startTime));
		iTween.ScaleTo (clock3.gameObject, iTween.Hash ("time", 1.2f, "x", clock3.size.x, "y", clock3.size.y, "delay", startTime));
		// This 1.2 s timer's completion restarts the whole sequence.
		iTween.ScaleTo (dummy, iTween.Hash ("time", 1.2f, "x", 10, "oncomplete", "InitAnimations", "oncompleteparams", this,"delay", startTime));
		iTween.ValueTo(dummy, iTween.Hash("time", 1.1f, "from", 1, "to", 0, "onupdate", "TutorialTweenUpdate", "onupdateparams", this, "delay", startTime));

		startTime += 1.2f;

	}

	/// <summary>
	/// This receives the 1→0 value from the ValueTo above, fading the three clocks and the line
	/// together.
	/// </summary>
	public override void TutorialTweenUpdate(float val)
	{
		clock1.alpha = val;
		clock2.alpha = val;
		clock3.alpha = val;
		line.SetWidth (lineWidth*val, lineWidth*val);
	}
	
	public override void StopAnimations()
	{
		// Останавливаем все анимации 
		iTween.Stop(screen.gameObject, true);
		
		// The elements are disposed, so InitElements must run again before InitAnimations is used
		// after a stop.
		for (int i=0; i<elements.Count; i++) 
			elements[i].Dispose();
		
		// Изменяем ихние параметры в начальные
		finger.size = fingerSize;
		fingerShadow.size = fingerShadowSize;
		
		// This restores full width in case the fade was cut off partway.
		line.SetWidth (lineWidth, lineWidth);
	}
}
