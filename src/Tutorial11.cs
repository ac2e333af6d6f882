/*
 * Loops a short demo in which the finger taps a dandelion, which fades out, while two clocks and a
 * mask stay as still spinning scenery. InitElements creates the four elements once; InitAnimations
 * repositions them, aims the finger at the dandelion and ends with a dummy timer that calls
 * InitAnimations again. TutorialTweenUpdate only changes the dandelion's alpha. StopAnimations
 * halts the tweens, disposes the elements and restores the finger and line sizes.
 */
using UnityEngine;

public class Tutorial11: Tutorial
{
	private ClockFreeElement clock1, clock2;
	private MaskFreeElement mask;
	private DandelionFreeElement dandelion;
	private Vector2 clockSize, fingerSize, fingerShadowSize, tmpPosition;

	private float tutTime;

	private Color red = new Color(0.8f, 0.1f, 0.1f, 1);
	private float lineWidth = 10;

	public Tutorial11(TextMesh t, OTSprite s): base(t,s)
	{
		
	}

	public override void Execute()
	{
		base.Execute();
	}

	public override void SetText()
	{
		text.text = "You don't have to connect dandelions. Just tap it to collect.";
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
		
		mask = (MaskFreeElement)ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.MASK);
		dandelion = (DandelionFreeElement)ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.DANDELION);
		
		elements.Add(clock1);
		elements.Add(clock2);
		elements.Add(mask);
		elements.Add(dandelion);

		for (int i=0; i<elements.Count; i++) 
		{
			elements[i].isPause = true;
			elements[i].size = new Vector2(Screen.height*0.09f, Screen.height*0.09f) ;
			elements[i].depth = -252;
			// Every element spins; the dandelion is then made larger, at 12% of screen height
			// against 9%.
			elements[i].rotationSpeed = 1;
			elements[i].materialReference = "alpha";
		}

		dandelion.size = new Vector2(Screen.height*0.12f, Screen.height*0.12f) ;

		clockSize = clock1.size;
		fingerSize = finger.size;
		fingerShadowSize = fingerShadow.size;

		tmpPosition = new Vector2 (100, 300);
		
		updateLine = false;
	}

	public override void InitAnimations ()
	{
		ResetLine ();
		updateLine = false;
		(dummy.GetComponent<DummyScript>()).tutorial = this;
		line.SetWidth(lineWidth, lineWidth);

		tutTime = 0f;
		
		fingerParent.transform.position = new Vector3(-214, -36, fingerParent.transform.position.z);
		// The dandelion is made visible again because TutorialTweenUpdate left its alpha at 0 on
		// the previous loop.
		dandelion.alpha = 1;

		clock1.position = new Vector2 (100*(Screen.width/Utils.DestinityWidth), 0);
		clock2.position = new Vector2 (-120*(Screen.width/Utils.DestinityWidth), 130*(Screen.height/Utils.DestinityHeight));

		mask.position = new Vector2 (-90*(Screen.width/Utils.DestinityWidth), 240*(Screen.height/Utils.DestinityHeight));
		dandelion.position = new Vector2 (10*(Screen.width/Utils.DestinityWidth), 150*(Screen.height/Utils.DestinityHeight));

		// The finger's targets are taken from the dandelion's scaled position.
		tmpPosition = dandelion.position;

		
		// The timeline runs as follows. The finger arrives at 1 s and presses until 1.5 s. The
		// dandelion fades from 1.3 s to 1.65 s. Release runs from 1.5 s to 2.0 s, the finger
		// slides away from 1.6 s to 2.6 s, and the replay starts at 2.6 s.
		float startTime = 1f;

		// The Vector2 target converts to a Vector3 with z = 0.
		iTween.MoveTo(fingerParent, tmpPosition, startTime);
		iTween.ScaleTo(finger.gameObject, iTween.Hash("time", 0.5f, "x", 0.6f*finger.size.x, "y", 0.6f*finger.size.y, "delay", startTime));
		iTween.ScaleTo(fingerShadow.gameObject, iTween.Hash("time", 0.5f, "x", 0.8f*fingerShadow.size.x, "y", 0.8f*fingerShadow.size.y, "delay", startTime));
		iTween.ValueTo(dummy, iTween.Hash("time", 0.35f, "from", 1, "to", 0, "onupdate", "TutorialTweenUpdate", "onupdateparams", this,"delay", startTime+0.3f));

		startTime += 0.5f;

		iTween.ScaleTo(finger.gameObject, iTween.Hash("time", 0.5f, "x", finger.size.x, "y", finger.size.y, "delay", startTime));
		iTween.ScaleTo(fingerShadow.gameObject, iTween.Hash("time", 0.5f, "x", fingerShadow.size.x, "y", fingerShadow.size.y, "delay", startTime));

		startTime += 0.1f;

		// The targets are absolute, 100 units right of and above the dandelion, so the finger
		// moves off it after the tap.
		iTween.MoveTo(fingerParent, iTween.Hash ("x", tmpPosition.x + 100, "y", tmpPosition.y + 100,
		                                         "time", 1f, "delay", startTime,
		                                         "easetype", iTween.EaseType.easeInOutCubic));

		// This 1 s dummy tween only times the restart.
		iTween.ScaleTo(dummy, iTween.Hash("time", 1f, "x", 1, "oncomplete", "InitAnimations", "oncompleteparams", this,"delay", startTime));
	}

	public override void TutorialTweenUpdate(float val)
	{
		// Only the dandelion fades; the clocks and mask keep full alpha.
		dandelion.alpha = val;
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
		
		// This puts the line back to its base width.
		line.SetWidth (lineWidth, lineWidth);
	}

}
