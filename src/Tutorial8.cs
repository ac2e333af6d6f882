/*
 * Shows catching an element and waiting for the next: a clock falls onto the finger's start and
 * the line is drawn along a stored path. A second clock appears and drops into reach before the
 * line ends, while a mask falls past regardless. Execute moves the falling elements every frame
 * using tutTime, which InitAnimations zeroes, so the frame-driven falls and the iTween timeline
 * share one start. Each loop ends with a dummy timer that calls InitAnimations again;
 * StopAnimations stops the tweens, disposes the elements and restores the finger and line sizes.
 */
using UnityEngine;

public class Tutorial8 : Tutorial {

    private ClockFreeElement clock1;
    private ClockFreeElement clock2;
    private MaskFreeElement mask;
    private Vector2 clockSize;
    private Vector2 fingerSize;
    private Vector2 fingerShadowSize;
    private Vector2 tmpPosition;
    /// <summary>
    /// Seconds since the current loop began; Execute uses it to decide which clocks are falling.
    /// </summary>
    private float tutTime;

    private float lineWidth = 10f;
    private Color red = new Color(0.8f, 0.1f, 0.1f, 1f);
    /// <summary>
    /// Falls at 100 reference units per second, scaled to screen height.
    /// </summary>
    private float maskFallSpeed = 100f * (Screen.height / Utils.DestinityHeight);

    public Tutorial8(TextMesh t, OTSprite s)
        : base(t, s) {
    }

    public override void Execute() {
        base.Execute();

        tutTime += Time.deltaTime;

        tmpPosition = mask.position;
        tmpPosition.y -= maskFallSpeed * Time.deltaTime;
        mask.position = tmpPosition;

        // The mask is hidden once it is below -115 reference units; from its start at 240 that
        // takes 3.55 s at 100 per second.
        mask.renderer.enabled = mask.position.y > -115f * (Screen.height / Utils.DestinityHeight);

        // At a ratio of 1 the first clock falls 100 × 1.3 = 130 units, cancelling the 130 added to
        // its start. It stops near path[0], which the finger reaches at t = 1 s.
        if (tutTime < 1.3f) {
            tmpPosition = clock1.position;
            tmpPosition.y -= maskFallSpeed * Time.deltaTime;
            clock1.position = tmpPosition;
        }

        // The second clock appears at t = 2 s, when the finger starts along the path, and falls
        // from 330 to 200 reference units. Its fall ends at t = 3.3 s, when its grow tween begins.
        if (tutTime > 2f && tutTime < 3.3f) {
            clock2.renderer.enabled = true;
            tmpPosition = clock2.position;
            tmpPosition.y -= maskFallSpeed * Time.deltaTime;
            clock2.position = tmpPosition;
        }
    }

    public override void SetText() {
        text.text = "You can catch an element and wait for a next one to show up.";
    }

    public override void InitElements() {
        DisableAll();

        SetOrientation(false);

        fingerParent.SetActiveRecursively(true);
        line.gameObject.active = true;
        line.renderer.enabled = true;

        clock1 = ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.CLOCK) as ClockFreeElement;
        clock2 = ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.CLOCK) as ClockFreeElement;
        mask = ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.MASK) as MaskFreeElement;

        elements.Add(clock1);
        elements.Add(clock2);
        elements.Add(mask);

        for (int i = 0; i < elements.Count; i++) {
            elements[i].isPause = true;
            elements[i].size = new Vector2(Screen.height * 0.09f, Screen.height * 0.09f);
            elements[i].depth = -252;
            elements[i].materialReference = "alpha";
        }

        clockSize = clock1.size;
        fingerSize = finger.size;
        fingerShadowSize = fingerShadow.size;

        updateLine = false;
    }

    public override void InitAnimations() {
        ResetLine();
        updateLine = false;

        dummy.GetComponent<DummyScript>().tutorial = this;

        line.SetWidth(lineWidth, lineWidth);
        line.renderer.material.SetColor("_TintColor", Color.white);
       

        tutTime = 0f;
        Vector3[] path = iTweenPath.GetPath("Tut8FingerParent");

        fingerParent.transform.position = new Vector3(-214f, -36f, fingerParent.transform.position.z);

        clock1.alpha = 1f;
        clock2.alpha = 1f;
        mask.alpha = 1f;

        clock1.tintColor = Color.white;
        clock2.tintColor = Color.white;
        mask.tintColor = Color.white;


        clock1.position = new Vector2(path[0].x, path[0].y - clock1.rect.height / 3f + 130f * ((float)Screen.height / Utils.DestinityHeight));
        clock2.position = new Vector2(path[4].x, 330f * ((float)Screen.height / Utils.DestinityHeight));
        // Kept hidden until Execute reveals it at t = 2 s.
        clock2.renderer.enabled = false;

        mask.position = new Vector2(120f * ((float)Screen.width / Utils.DestinityWidth), 240f * ((float)Screen.height / Utils.DestinityHeight));
        mask.renderer.enabled = true;
        tmpPosition = mask.position;

        float delay = 1f;

        iTween.MoveTo(fingerParent, path[0], delay);
        iTween.ScaleTo(finger.gameObject, iTween.Hash("time", 0.5f, "x", 0.6f * finger.size.x, "y", 0.6f * finger.size.y, "delay", delay)); ;
        iTween.ScaleTo(fingerShadow.gameObject, iTween.Hash("time", 0.5f, "x", 0.8f * fingerShadow.size.x, "y", 0.8f * fingerShadow.size.y, "delay", delay));
        iTween.ScaleTo(clock1.gameObject, iTween.Hash("time", 0.5f, "x", 1.3f * clock1.size.x, "y", 1.3f * clock1.size.y, "delay", delay));
        iTween.ScaleTo(dummy, iTween.Hash("time", 0.5f, "x", 10, "oncomplete", "ShowLine", "oncompleteparams", this, "delay", delay));

        delay += 1f;

        // StopLine fires at t = 3.5 s, together with the end of the 1.5 s path move.
        iTween.MoveBy(dummy, iTween.Hash("time", 1.5f, "y", -70, "oncomplete", "StopLine", "oncompleteparams", this, "delay", delay));
        iTween.MoveTo(fingerParent, iTween.Hash("path", path, "name", "Tut8FingerParent", "time", 1.5, "easetype", iTween.EaseType.easeInOutCubic, "delay", delay));

        iTween.ScaleTo(clock2.gameObject, iTween.Hash("time", 0.5f, "x", 1.3f * clock2.size.x, "y", 1.3f * clock2.size.y, "delay", delay + 1.3f));
        delay += 1.5f;

        iTween.ScaleTo(clock1.gameObject, iTween.Hash("time", 1.2f, "x", clock1.size.x, "y", clock1.size.y, "delay", delay));
        iTween.ScaleTo(clock2.gameObject, iTween.Hash("time", 1.2f, "x", clock2.size.x, "y", clock2.size.y, "delay", delay));

        // From t = 3.5 s the clocks and finger scale back and a 0.3 s fade dims both clocks and
        // the line; this timer restarts the loop at t = 4.7 s.
        iTween.ScaleTo(dummy, iTween.Hash("time", 1.2f, "x", 10, "oncomplete", "InitAnimations", "oncompleteparams", this, "delay", delay));
        iTween.ValueTo(dummy, iTween.Hash("time", 0.3f, "from", 1, "to", 0, "onupdate", "TutorialTweenUpdate", "onupdateparams", this, "delay", delay));

        iTween.ScaleTo(finger.gameObject, iTween.Hash("time", 1.2f, "x", finger.size.x, "y", finger.size.y, "delay", delay));
        iTween.ScaleTo(fingerShadow.gameObject, iTween.Hash("time", 1.2f, "x", fingerShadow.size.x, "y", fingerShadow.size.y, "delay", delay));

        delay += 1.2f;
    }

    /// <summary>
    /// Only the two clocks and the line fade; the mask keeps alpha 1.
    /// </summary>
    public override void TutorialTweenUpdate(float val) {
        clock1.alpha = val;
        clock2.alpha = val;
        line.SetWidth(lineWidth * val, lineWidth * val);
    }

    public override void StopAnimations() {
        iTween.Stop(screen.gameObject, true);

        for (int i = 0; i < elements.Count; i++) {
            elements[i].Dispose();
        }

        finger.size = fingerSize;
        fingerShadow.size = fingerShadowSize;
        line.SetWidth(lineWidth, lineWidth);
    }
}
