/*
 * Runs a looping demo of tapping a spell icon. InitElements builds paused clock and cat elements
 * and stores the HUD and finger sizes. InitAnimations places the elements and schedules every
 * move, scale and fade on one shared timeline. The last tween on dummy calls InitAnimations again
 * when it completes, which closes the loop. StopAnimations stops the tweens, disposes the elements
 * and puts the stored sizes back, so InitElements must run before the first InitAnimations.
 */
using UnityEngine;

public class Tutorial4 : Tutorial {

    /// <summary>
    /// HUD size and position as found when the elements were built; each loop start and
    /// StopAnimations put the HUD back to these.
    /// </summary>
    private Vector2 hudSize;
    private Vector2 hudPosition;
    private OTSprite boost;

    private ClockFreeElement clock;
    private CatFreeElement cat;
    private ClockFreeElement clock2;

    /// <summary>
    /// Finger and shadow sizes before any tween shrinks them, restored in StopAnimations so a stop
    /// mid-press leaves them at full size.
    /// </summary>
    private Vector2 fingerSize;
    private Vector2 fingerShadowSize;

    private float lineWidth = 10f;

    public Tutorial4(TextMesh t, OTSprite s) : base(t, s) {
        boost = GameObject.Find("BoostTut").GetComponent<OTSprite>();
    }

    public override void Execute() {
        base.Execute();
    }

    public override void SetText() {
        text.text = "Tap a spell icon to use it! Wait untill it recharge to use it again.";
    }

    public override void InitElements() {
        DisableAll();

        SetOrientation(true);

        hud.gameObject.SetActiveRecursively(true);
        boost = GameObject.Find("BoostTut").GetComponent<OTSprite>();
        boost.renderer.enabled = true;
        hudSize = hud.size;
        hudPosition = hud.position;

        fingerParent.SetActiveRecursively(true);
        line.gameObject.active = true;
        line.renderer.enabled = false;

        clock = ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.CLOCK) as ClockFreeElement;
        cat = ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.CAT) as CatFreeElement;
        clock2 = ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.CLOCK) as ClockFreeElement;

        elements.Add(clock);
        elements.Add(cat);
        elements.Add(clock2);

        // Paused elements stay where the tutorial puts them, so only the tweens below move them;
        // the side is a tenth of screen height, e.g. 48 on a 480-pixel-high screen.
        for (int i = 0; i < elements.Count; i++) {
            elements[i].isPause = true;
            elements[i].size = new Vector2(Screen.height * 0.1f, Screen.height * 0.1f);
            elements[i].depth = -252;
            elements[i].materialReference = "alpha";
        }

        fingerSize = finger.size;
        fingerShadowSize = fingerShadow.size;

        updateLine = false;
    }

    public override void InitAnimations() {
      
        // Tweens on dummy send their oncomplete and onupdate messages to its components, so
        // DummyScript must point at this tutorial before they fire.
        dummy.GetComponent<DummyScript>().tutorial = this;

        hud.size = hudSize;
        hud.position = hudPosition;

        SetBlueBarSize(0f);

        // Positions are set outright at each loop start, so the net drift of the tweens below
        // (down 100, then up 100 twice) never builds up across loops.
        clock.position = new Vector2(0.036f * Screen.width, 0.36f * Screen.height);
        clock2.position = new Vector2(-0.23f * Screen.width, 0.339f * Screen.height);
        cat.position = new Vector3(0.333f * Screen.width, 0.315f * Screen.height);

        boost.alpha = 1f;
        fingerParent.transform.position = new Vector3(-214f, -36f, fingerParent.transform.position.z);
        float delay = 0f;

        iTween.MoveBy(clock.gameObject, iTween.Hash("time", 1f, "y", -100f, "easetype", iTween.EaseType.linear));
        iTween.MoveBy(clock2.gameObject, iTween.Hash("time", 1f, "y", -100f, "easetype", iTween.EaseType.linear));
        iTween.MoveBy(cat.gameObject, iTween.Hash("time", 1f, "y", -100f, "easetype", iTween.EaseType.linear));

        iTween.MoveTo(fingerParent, iTween.Hash("time", 0.8f, "x", 215, "y", -40));
        iTween.MoveTo(fingerParent, iTween.Hash("time", 0.8f, "x", 0.337f * Screen.width, "y", -0.025f * Screen.height));
        iTween.ScaleTo(finger.gameObject, iTween.Hash("time", 0.5f, "x", 0.6f * finger.size.x, "y", 0.6f * finger.size.y, "delay", delay + 0.8f));
        iTween.ScaleTo(fingerShadow.gameObject, iTween.Hash("time", 0.5f, "x", 0.8f * fingerShadow.size.x, "y", 0.8f * fingerShadow.size.y, "delay", delay + 0.8f));

        // The finger shrinks at t = 0.8 s to look like a press; from t = 1 s, TutorialTweenUpdate
        // dims the boost sprite from alpha 1 to 0.6 over 0.3 s.
        iTween.ValueTo(dummy, iTween.Hash("time", 0.3f, "from", 1f, "to", 0.6f, "onupdate", "TutorialTweenUpdate", "delay", delay + 1f));
        delay += 1.5f;

        iTween.MoveBy(clock.gameObject, iTween.Hash("time", 1f, "y", 100f, "easetype", iTween.EaseType.linear, "delay", delay));
        iTween.MoveBy(clock2.gameObject, iTween.Hash("time", 1f, "y", 100f, "easetype", iTween.EaseType.linear, "delay", delay));
        iTween.MoveBy(cat.gameObject, iTween.Hash("time", 1f, "y", 100f, "easetype", iTween.EaseType.linear, "delay", delay));

        // At this point delay is 2.6 s: the finger regains size from t = 1.4 s, and it and the
        // elements move again from t = 2.4 s; delay then ends at 3.7 s.
        delay += 1.1f;

        iTween.ScaleTo(finger.gameObject, iTween.Hash("time", 1f, "x", finger.size.x, "y", finger.size.y, "delay", delay - 1.2f));
        iTween.ScaleTo(fingerShadow.gameObject, iTween.Hash("time", 1f, "x", fingerShadow.size.x, "y", fingerShadow.size.y, "delay", delay - 1.2f));

        iTween.MoveBy(fingerParent, iTween.Hash("time", 1f, "x", 15, "y", -15, "delay", delay - 0.2f));

        iTween.MoveBy(clock.gameObject, iTween.Hash("time", 1f, "y", 100f, "easetype", iTween.EaseType.linear, "delay", delay - 0.2f));
        iTween.MoveBy(clock2.gameObject, iTween.Hash("time", 1f, "y", 100f, "easetype", iTween.EaseType.linear, "delay", delay - 0.2f));
        iTween.MoveBy(cat.gameObject, iTween.Hash("time", 1f, "y", 100f, "easetype", iTween.EaseType.linear, "delay", delay - 0.2f));
        delay += 1.1f;

        // Timer only: it starts at 3.7 s and lasts 1.2 s, so InitAnimations replays the demo about
        // 4.9 s after the loop began.
        iTween.MoveBy(dummy, iTween.Hash("time", 1.2f, "x", 2f, "oncomplete", "InitAnimations", "oncompleteparams", this, "delay", delay));
    }

    public override void TutorialTweenUpdate(float val) {
        boost.alpha = val;
    }

    public override void StopAnimations() {
        // Stops tweens on the screen object and its children before the elements they may be
        // driving are disposed.
        iTween.Stop(screen.gameObject, true);

        hud.size = hudSize;
        hud.position = hudPosition;

        for (int i = 0; i < elements.Count; i++) {
            elements[i].Dispose();
        }
        DisableAll();
        boost.renderer.enabled = false;
        finger.size = fingerSize;
        fingerShadow.size = fingerShadowSize;
    }
}
