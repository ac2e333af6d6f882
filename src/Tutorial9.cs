/*
 * Runs a looping tutorial in which a finger draws a line through five clocks, which then fade out
 * while "+4" mana labels float away. InitElements builds and sizes the elements once, and
 * InitAnimations positions them along a path and schedules every tween from a running time offset.
 * Tweens on the dummy object act as timers whose completions call ShowLine, StopLine and then
 * InitAnimations again to restart the loop. The fade tween drives TutorialTweenUpdate every frame,
 * and StopAnimations removes the tweens, elements and labels and restores the finger and line
 * sizes.
 */
using UnityEngine;

public class Tutorial9 : Tutorial 
{
	private ClockFreeElement		clock1;
	private ClockFreeElement		clock2;
	private ClockFreeElement		clock3;
	private ClockFreeElement		clock4;
	private ClockFreeElement		clock5;
	private FireflyFreeElement		firefly;
	private MaskFreeElement			mask1;
	private MaskFreeElement			mask2;
	
	private	Vector2					clockSize;
	private Vector2					fingerSize;
	private Vector2					fingerShadowSize;
	
	/// <summary>
	/// Guards TutorialTweenUpdate so the labels spawn only once per loop; InitAnimations clears it.
	/// </summary>
	private bool					manaSpawned = false;
	
	/// <summary>
	/// Full line width, scaled down by the fade value and restored in StopAnimations.
	/// </summary>
	private float					lineWidth = 10;
	
	/// <summary>
	/// Points of the finger's route. Clocks sit at indices 0, 3, 7, 10 and 12 and labels at 0
	/// through 10, so the path needs at least 13 points.
	/// </summary>
	private Vector3[]				path;
	
	
	public	Tutorial9(TextMesh t, OTSprite s) : base(t, s)
	{	
	}
	
	public override void Execute ()
	{
		base.Execute ();
	}
	
	public override void SetText()
	{
		this.text.text = "Get even more mana when your line is long and connects many elements.";
	}
	
	public override void InitElements()
	{
		DisableAll();
		
		SetOrientation(false);
		
		this.fingerParent.SetActiveRecursively(true);
		
		this.line.gameObject.active = true;
		this.line.enabled = true;
		
		// The casts require the factory to return the concrete type matching each requested enum
		// value.
		this.clock1 = (ClockFreeElement)ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.CLOCK);
		this.clock2 = (ClockFreeElement)ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.CLOCK);
		this.clock3 = (ClockFreeElement)ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.CLOCK);
		this.clock4 = (ClockFreeElement)ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.CLOCK);
		this.clock5 = (ClockFreeElement)ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.CLOCK);
		
		this.firefly = (FireflyFreeElement)ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.FIREFLY);
		this.firefly.rotationSpeed = 1.0f;
		
		this.mask1 = (MaskFreeElement)ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.MASK);
		this.mask2 = (MaskFreeElement)ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.MASK);
		
		this.elements.Add(this.clock1);
		this.elements.Add(this.clock2);
		this.elements.Add(this.clock3);
		this.elements.Add(this.clock4);
		this.elements.Add(this.clock5);
		
		this.elements.Add(this.firefly);
		
		this.elements.Add(this.mask1);
		this.elements.Add(this.mask2);
		
		// Every element gets the same square size of 10% of screen height, paused and drawn at
		// depth -252.
		for(int i = 0; i < this.elements.Count; ++i)
		{
			this.elements[i].isPause = true;
			this.elements[i].size = new Vector2(Screen.height * 0.1f,Screen.height * 0.1f);
			this.elements[i].depth = -252;
			this.elements[i].materialReference = "alpha";
		}
		
		this.clockSize = this.clock1.size;
		
		// The finger sizes are saved before any tween scales them, so StopAnimations can put them
		// back.
		this.fingerSize = this.finger.size;
		this.fingerShadowSize = this.fingerShadow.size;
		
		this.updateLine = false;
		
		this.path = iTweenPath.GetPath("Tut9FingerParent");
	}
	
	public override void InitAnimations()
	{	
		this.ResetLine();
		
		this.updateLine = false;
		
		// Points the dummy's script at this tutorial so that the dummy's oncomplete and onupdate
		// messages reach this instance.
		this.dummy.GetComponent<DummyScript>().tutorial = this;

        line.SetWidth(lineWidth, lineWidth);
		
		this.manaSpawned = false;
		
		// Resets the finger's x and y for each loop while keeping its z.
		this.fingerParent.transform.position = new Vector3(-214,-36,this.fingerParent.transform.position.z);

        this.clock1.alpha = 1;
		this.clock2.alpha = 1;
		this.clock3.alpha = 1;
		this.clock4.alpha = 1;
		this.clock5.alpha = 1;
		
		// Each clock sits one third of its height below its path point.
		this.clock1.position = new Vector2(path[0].x,path[0].y - this.clock1.rect.height / 3);
		this.clock2.position = new Vector2(path[3].x,path[3].y - this.clock2.rect.height / 3);
		this.clock3.position = new Vector2(path[7].x,path[7].y - this.clock3.rect.height / 3);
		this.clock4.position = new Vector2(path[10].x,path[10].y - this.clock4.rect.height / 3);
		this.clock5.position = new Vector2(path[12].x,path[12].y - this.clock5.rect.height / 3);
		// Mask and firefly offsets are multiplied by the screen-to-reference ratios so their
		// spacing follows resolution.
		this.mask1.position = new Vector2(this.clock2.position.x - 130 * (Screen.width / Utils.DestinityWidth), this.clock2.position.y + 20 * (Screen.height / Utils.DestinityHeight));
		this.mask2.position = new Vector2(this.clock5.position.x + 70 * (Screen.width / Utils.DestinityWidth), this.clock5.position.y + 70 * (Screen.height / Utils.DestinityHeight));
		this.firefly.position = new Vector2(this.clock3.position.x + 20 * (Screen.width / Utils.DestinityWidth), this.clock3.position.y + 100 * (Screen.height / Utils.DestinityHeight));
		
		// Running start time for each tween. Clock1 grows at 0.3 s, the path walk runs from 0.8 to
		// 3.8 s, clocks 2 to 5 grow at 1.4, 2.2, 3.0 and 3.8 s, and everything resets and fades at
		// 4.5 s.
		float currentTime = 0.3f;
		
		iTween.MoveTo(this.fingerParent,this.path[0],currentTime);
		
		iTween.ScaleTo(this.finger.gameObject, iTween.Hash("time",0.5f,
															"x",0.6f * this.finger.size.x,
															"y",0.6f * this.finger.size.y,
															"delay",currentTime));
		
		iTween.ScaleTo(this.fingerShadow.gameObject, iTween.Hash("time",0.5f,
																 "x",0.8f * this.fingerShadow.size.x,
																 "y",0.8f * this.fingerShadow.size.y,
																 "delay",currentTime));
		
		iTween.ScaleTo(this.clock1.gameObject, iTween.Hash("time",0.5f,
																 "x",1.3f * this.clock1.size.x,
																 "y",1.3f * this.clock1.size.y,
																 "delay",currentTime));
		
		// A scale of the dummy used only as a 0.5 s timer; on completion at 0.8 s the dummy
		// receives ShowLine.
		iTween.ScaleTo(this.dummy, iTween.Hash("time",0.5f,
												"x",10,
												"oncomplete","ShowLine",
												"oncompleteparams",this,
												"delay",currentTime));
		
		currentTime += 0.5f;
		
		// A linear 3 s walk along the whole path; StopLine fires at its end.
		iTween.MoveTo(this.fingerParent, iTween.Hash("path",path,
													  "name","Tut1FingerParent",
													  "time",3,
													  "easetype",iTween.EaseType.linear,
													  "oncomplete","StopLine",
													  "oncompleteparams",this,
													  "delay",currentTime));
		
		currentTime += 0.6f;
		
		iTween.ScaleTo(this.clock2.gameObject, iTween.Hash("time",0.5f,
															"x",1.3f * this.clock2.size.x,
															"y",1.3f * this.clock2.size.y,
															"delay",currentTime));
		
		currentTime += 0.8f;
		
		// Clocks 3 to 5 use clock2's size, which matches theirs because every element was given
		// the same size.
		iTween.ScaleTo(this.clock3.gameObject, iTween.Hash("time",0.5f,
															"x",1.3f * this.clock2.size.x,
															"y",1.3f * this.clock2.size.y,
															"delay",currentTime));
		
		currentTime += 0.8f;
		
		iTween.ScaleTo(this.clock4.gameObject, iTween.Hash("time",0.5f,
															"x",1.3f * this.clock2.size.x,
															"y",1.3f * this.clock2.size.y,
															"delay",currentTime));
		
		currentTime += 0.8f;
		
		iTween.ScaleTo(this.clock5.gameObject, iTween.Hash("time",0.5f,
															"x",1.3f * this.clock2.size.x,
															"y",1.3f * this.clock2.size.y,
															"delay",currentTime));
		
		currentTime += 0.7f;
		
		iTween.ScaleTo(this.finger.gameObject, iTween.Hash("time",1.2f,
															"x",this.finger.size.x,
															"y",this.finger.size.y,
															"delay",currentTime));
		
		iTween.ScaleTo(this.fingerShadow.gameObject, iTween.Hash("time",1.2f,
																 "x",this.fingerShadow.size.x,
																 "y",this.fingerShadow.size.y,
																 "delay",currentTime));
		
		// Nudges the finger down-right by 15 units while it shrinks back, as though lifting off.
		iTween.MoveBy(this.fingerParent,iTween.Hash("time",1.2f,
													"x",15,
													"y",-15,
													"delay",currentTime));
		
		iTween.ScaleTo(this.clock1.gameObject, iTween.Hash("time",1.2f,
															"x",this.clock1.size.x,
															"y",this.clock1.size.y,
															"delay",currentTime));
		
		iTween.ScaleTo(this.clock2.gameObject, iTween.Hash("time",1.2f,
															"x",this.clock2.size.x,
															"y",this.clock2.size.y,
															"delay",currentTime));
		
		iTween.ScaleTo(this.clock3.gameObject, iTween.Hash("time",1.2f,
															"x",this.clock2.size.x,
															"y",this.clock2.size.y,
															"delay",currentTime));
		
		iTween.ScaleTo(this.clock4.gameObject, iTween.Hash("time",1.2f,
															"x",this.clock2.size.x,
															"y",this.clock2.size.y,
															"delay",currentTime));
		
		iTween.ScaleTo(this.clock5.gameObject, iTween.Hash("time",1.2f,
															"x",this.clock2.size.x,
															"y",this.clock2.size.y,
															"delay",currentTime));
		
		// A 2 s timer ending at 6.5 s that calls InitAnimations, which restarts the whole
		// sequence.
		iTween.ScaleTo(this.dummy, iTween.Hash("time",2.0f,
												"x",10,
												"oncomplete","InitAnimations",
												"oncompleteparams",this,
												"delay",currentTime));
		
		// Fades from 1 to 0 over 1.1 s, feeding each value to TutorialTweenUpdate.
		iTween.ValueTo(this.dummy,iTween.Hash("time",1.1f,
											   "from",1,
											   "to",0,
											   "onupdate","TutorialTweenUpdate",
											   "onupdateparams",this,
											   "delay",currentTime));
		
		currentTime += 1.2f;
	}
	
	public override void TutorialTweenUpdate(float val)
	{
		// On the first fade frame, six labels appear at path points 0, 2, 4, 6, 8 and 10, each
		// drifting in a random direction with both components in [0, 1]. They are tracked in
		// objects for cleanup.
		if(!this.manaSpawned)
		{
			for(int i = 0; i < 6; ++i)
			{
				GameObject go = (GameObject)Object.Instantiate(LineManager.ManaPoint);
			
				go.transform.position = new Vector3(path[i * 2].x,path[i * 2].y,-500);
				go.GetComponent<ManaPointEarn>().direction = new Vector2(Random.value,Random.value);
				go.GetComponent<TextMesh>().text = "+4";
				this.objects.Add(go);
			}
			
			this.manaSpawned = true;
		}
		
		// Clocks and line fade together; for example, val 0.5 gives alpha 0.5 and a line width of
		// 5.
		this.clock1.alpha = val;
		this.clock2.alpha = val;
		this.clock3.alpha = val;
		this.clock4.alpha = val;
		this.clock5.alpha = val;

        line.SetWidth(lineWidth * val, lineWidth * val);
	}
	
	public override void StopAnimations()
	{
		// Stops tweens on the screen object and, with the true flag, on its children too.
		iTween.Stop(this.screen.gameObject,true);
	
		for(int i = 0; i < this.elements.Count; ++i)
		{
			this.elements[i].Dispose();
		}
		
		for(int i = 0; i < this.objects.Count; i++)
		{
			// Destroys the mana labels spawned by TutorialTweenUpdate.
			this.dummyScript.DestroyGO(this.objects[i]);
		}
		
		this.finger.size = this.fingerSize;
		this.fingerShadow.size = this.fingerShadowSize;

        line.SetWidth(lineWidth, lineWidth);
	}
}
