/*
 * Loops a HUD demo: InitElements saves the HUD's size and position, and InitAnimations restores
 * them, enlarges and shifts the HUD, fills the blue bar, and reschedules itself through dummy.
 */
using UnityEngine;

public class Tutorial3: Tutorial
{
	private Vector2 hudSize, hudPosition;

	public Tutorial3(TextMesh t, OTSprite s): base(t,s)
	{
		
	}

	public override void Execute()
	{
		base.Execute();
	}

	public override void SetText()
	{
		text.text = "Connect elements to fill good energy bar and proceed to the next level.";
	}


	public override void InitElements ()
	{
		DisableAll();
		SetOrientation(true);
		
		hud.gameObject.SetActiveRecursively(true);

		hudSize = hud.size;
		hudPosition = hud.position;

		updateLine = false;
	}

	public override void InitAnimations ()
	{
		(dummy.GetComponent<DummyScript>()).tutorial = this;

		// Restoring first is required, because ScaleTo targets twice the current size and MoveBy
		// is relative. Without it, each loop would double the HUD again and shift it another
		// xDiff.
		hud.size = hudSize;
		hud.position = hudPosition;

		SetBlueBarSize (0);

		// The shift is 45% of screen.rect.width times Screen.width; for example, a width of 1 on
		// an 800-pixel screen gives 360.
		float xDiff = screen.rect.width * Screen.width*0.45f;

		// Растягиваем HUD
		float tmpTime = 0;
		
		iTween.ScaleTo(hud.gameObject, iTween.Hash("time", 1.5f, "x", hud.size.x*2.0f, "y", hud.size.y*2.0f, "easetype", iTween.EaseType.easeInExpo));
		iTween.MoveBy (hud.gameObject, iTween.Hash ("time", 1.5f, "x", -xDiff, "easetype", iTween.EaseType.easeInExpo));
		tmpTime += 1.5f;

		SetBlueBarSizeSmooth(1, 0.7f, tmpTime);
		
		tmpTime += 0.7f;
		
		// The replay starts at 3.2 s, 1 s after the bar fill ends.
		iTween.MoveBy(dummy, iTween.Hash("time", 1f, "x", 2f, "oncomplete", "InitAnimations", "oncompleteparams", this, "delay", tmpTime));
	}

	public override void TutorialTweenUpdate(float val)
	{

	}
	
	public override void StopAnimations()
	{
		// Останавливаем все анимации 
		iTween.Stop(screen.gameObject, true);

		hud.size = hudSize;
		hud.position = hudPosition;

		for (int i=0; i<elements.Count; i++) 
			elements[i].Dispose();

		DisableAll ();
	}
}
