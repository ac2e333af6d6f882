/*
 * Shows that touching a different element type with the line fails: the finger draws a line along
 * a stored path from one clock through a mask, then the line, first clock and mask turn red and
 * fade. Each InitAnimations pass resets the line's colour and width, places the elements from the
 * path and schedules the timeline on finger, clock and dummy. It ends with a dummy tween that
 * calls InitAnimations again. StopAnimations stops the tweens, disposes the elements and restores
 * the finger and line sizes.
 */
using UnityEngine;

public class Tutorial7 : Tutorial {

    private ClockFreeElement clock1;
    private ClockFreeElement clock2;
    private ClockFreeElement clock3;
    private CubeFreeElement cube;
    private MaskFreeElement mask;

    private Vector2 clockSize;
    private Vector2 fingerSize;
    private Vector2 fingerShadowSize;

    private float lineWidth = 10f;
    /// <summary>
    /// Failure tint for the line material and for the first clock and mask; it is set back to white
    /// each loop.
    /// </summary>
    private Color red = new Color(0.8f, 0.1f, 0.1f, 1f);

    public Tutorial7(TextMesh t, OTSprite s)
        : base(t, s) {
    }

    public override void Execute() {
        base.Execute();
    }

    public override void SetText() {
        text.text = "Do not touch other element types with your line.";
    }

    public override void InitElements() {
        DisableAll();

        SetOrientation(false);

        fingerParent.SetActiveRecursively(true);
        line.gameObject.active = true;
        line.renderer.enabled = true;

        clock1 = ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.CLOCK) as ClockFreeElement;
        clock2 = ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.CLOCK) as ClockFreeElement;
        cube = ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.CUBE) as CubeFreeElement;
        mask = ElementPrefabFactory.CreateElement(Utils.FREE_ELEMENT_TYPE.MASK) as MaskFreeElement;

        elements.Add(clock1);
        elements.Add(clock2);
        elements.Add(cube);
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
        // The tint must return to white here because TutorialTweenUpdate left it red at the end of
        // the previous loop.
        line.renderer.material.SetColor("_TintColor", Color.white);
    
        Vector3[] path = iTweenPath.GetPath("Tut7FingerParent");

        fingerParent.transform.position = new Vector3(-214f, -36f, fingerParent.transform.position.z);

        clock1.alpha = 1f;
        mask.alpha = 1f;
        clock1.tintColor = Color.white;
        mask.tintColor = Color.white;

        // The path needs at least eight points: the first clock, second clock and mask sit on
        // path[0], path[7] and path[5]. Each is lowered by a third of its height, e.g. 16 units
        // for a 48-high rect.
        clock1.position = new Vector2(path[0].x, path[0].y - clock1.rect.height / 3f);
        clock2.position = new Vector2(path[7].x, path[7].y - clock2.rect.height / 3f);
        mask.position = new Vector2(path[5].x, path[5].y - mask.rect.height / 3f);

        cube.position = new Vector3(85, -10f);

        float delay = 1f;

        iTween.MoveTo(fingerParent, path[0], delay);
        iTween.ScaleTo(finger.gameObject, iTween.Hash("time", 0.5f, "x", 0.6f * finger.size.x, "y", 0.6f * finger.size.y, "delay", delay)); ;
        iTween.ScaleTo(fingerShadow.gameObject, iTween.Hash("time", 0.5f, "x", 0.8f * fingerShadow.size.x, "y", 0.8f * fingerShadow.size.y, "delay", delay));
        iTween.ScaleTo(clock1.gameObject, iTween.Hash("time", 0.5f, "x", 1.3f * clock1.size.x, "y", 1.3f * clock1.size.y, "delay", delay));
        iTween.ScaleTo(dummy, iTween.Hash("time", 0.5f, "x", 10, "oncomplete", "ShowLine", "oncompleteparams", this, "delay", delay));

        delay += 0.5f;

        // StopLine fires at t = 2.65 s, 1.15 s into the 2 s path move, so the line is stopped
        // before the finger reaches the path's end at t = 3.5 s.
        iTween.MoveBy(dummy, iTween.Hash("time", 1.15f, "y", -70, "oncomplete", "StopLine", "oncompleteparams", this, "delay", delay));
        iTween.MoveTo(fingerParent, iTween.Hash("path", path, "name", "Tut7FingerParent", "time", 2, "easetype", iTween.EaseType.easeInOutCubic, "delay", delay));
        delay += 1.15f;

        iTween.ScaleTo(clock1.gameObject, iTween.Hash("time", 1.2f, "x", clock1.size.x, "y", clock1.size.y, "delay", delay));

        // From t = 2.65 s a 0.3 s fade drives TutorialTweenUpdate, and this 1.2 s timer restarts
        // the loop at t = 3.85 s.
        iTween.ScaleTo(dummy, iTween.Hash("time", 1.2f, "x", 10, "oncomplete", "InitAnimations", "oncompleteparams", this, "delay", delay));
        iTween.ValueTo(dummy, iTween.Hash("time", 0.3f, "from", 1, "to", 0, "onupdate", "TutorialTweenUpdate", "onupdateparams", this, "delay", delay));

        iTween.ScaleTo(finger.gameObject, iTween.Hash("time", 1.2f, "x", finger.size.x, "y", finger.size.y, "delay", delay));
        iTween.ScaleTo(fingerShadow.gameObject, iTween.Hash("time", 1.2f, "x", fingerShadow.size.x, "y", fingerShadow.size.y, "delay", delay));

        delay += 1.2f;
    }

    /// <summary>
    /// Each update reapplies the red tint and scales the line width and the alpha of the first
    /// clock and mask by val; the second clock is left untouched.
    /// </summary>
    public override void TutorialTweenUpdate(float val) {
        line.renderer.material.SetColor("_TintColor", red);
        clock1.tintColor = red;
        mask.tintColor = red;
        clock1.alpha = val;
        mask.alpha = val;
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
