/*
 * Shows that a longer dream line earns more mana: the finger traces a stored path between two
 * clocks while the line is drawn, then the clocks and line fade and five "+1" mana points pop up
 * along the path. InitElements creates four paused elements and loads the path once. Each
 * InitAnimations pass repositions everything from that path and schedules one timeline on dummy,
 * finger and clocks, ending with a tween that calls InitAnimations again. StopAnimations disposes
 * the elements, destroys the spawned mana objects and restores the finger and line sizes.
 */
using UnityEngine;

public class Tutorial6 : Tutorial {

    private ClockFreeElement clock1;
    private ClockFreeElement clock2;
    private CubeFreeElement cube;
    private MaskFreeElement mask;

    private Vector2 clockSize;
    private Vector2 fingerSize;
    private Vector2 fingerShadowSize;
    /// <summary>
    /// Set when the first fade update spawns the mana points and cleared at each loop start, so
    /// each loop spawns one batch of five.
    /// </summary>
    private bool manaSpawned;

    /// <summary>
    /// Waypoints of the finger's route; the code reads up to path[9], so the named path needs at
    /// least ten points.
    /// </summary>
    private Vector3[] path;

    private float lineWidth = 10f;

    public Tutorial6(TextMesh t, OTSprite s)
        : base(t, s) {
    }

    public override void Execute() {
        base.Execute();
    }

    public override void SetText() {
        text.text = "You will get more mana points if your dream line is longer.";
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
            elements[i].size = new Vector2(Screen.height * 0.1f, Screen.height * 0.1f);
            elements[i].depth = -252;
            elements[i].materialReference = "alpha";
        }

        clockSize = clock1.size;
        fingerSize = finger.size;
        fingerShadowSize = fingerShadow.size;

        updateLine = false;
        path = iTweenPath.GetPath("Tut6FingerParent");
    }

    public override void InitAnimations() {
        // Line and width are reset each loop because the previous fade shrank the width toward
        // zero.
        ResetLine();
        updateLine = false;
        dummy.GetComponent<DummyScript>().tutorial = this;

        line.SetWidth(lineWidth, lineWidth);
        manaSpawned = false;

        fingerParent.transform.position = new Vector3(-214f, -36f, fingerParent.transform.position.z);

        clock1.alpha = 1f;
        clock2.alpha = 1f;
        clock1.position = new Vector2(path[0].x, path[0].y);
        clock2.position = new Vector2(path[9].x, path[9].y);

        // Offsets are in reference-layout units scaled by the screen-to-reference ratio, e.g. with
        // a ratio of 2 the mask's +220 becomes +440 from the first clock.
        mask.position = new Vector2(clock1.position.x + 10f * ((float)Screen.width / Utils.DestinityWidth), clock1.position.y + 220f * ((float)Screen.height / Utils.DestinityHeight));
        cube.position = new Vector2(clock1.position.x + 230f * ((float)Screen.width / Utils.DestinityWidth), clock1.position.y - 30f * ((float)Screen.height / Utils.DestinityHeight));

        float delay = 0.3f;

        iTween.MoveTo(fingerParent, path[0], delay);
        iTween.ScaleTo(finger.gameObject, iTween.Hash("time", 0.5f, "x", 0.6f * finger.size.x, "y", 0.6f * finger.size.y, "delay", delay)); ;
        iTween.ScaleTo(fingerShadow.gameObject, iTween.Hash("time", 0.5f, "x", 0.8f * fingerShadow.size.x, "y", 0.8f * fingerShadow.size.y, "delay", delay));
        iTween.ScaleTo(clock1.gameObject, iTween.Hash("time", 0.5f, "x", 1.3f * clock1.size.x, "y", 1.3f * clock1.size.y, "delay", delay));
        // Dummy scales as a 0.5 s timer whose completion calls ShowLine at t = 0.8 s. By then the
        // finger reached path[0] at t = 0.3 s and has finished shrinking.
        iTween.ScaleTo(dummy, iTween.Hash("time", 0.5f, "x", 10, "oncomplete", "ShowLine", "oncompleteparams", this, "delay", delay));

        delay += 0.5f;

        // The finger follows the whole path for 3 s, from t = 0.8 to 3.8 s, and StopLine fires on
        // arrival; the second clock starts growing half a second earlier.
        iTween.MoveTo(fingerParent, iTween.Hash("path", path, "name", "Tut1FingerParent", "time", 3, "easetype", iTween.EaseType.linear, "oncomplete", "StopLine", "oncompleteparams", this, "delay", delay));

        delay += 3f;

        iTween.ScaleTo(clock2.gameObject, iTween.Hash("time", 0.5f, "x", 1.3f * clock2.size.x, "y", 1.3f * clock2.size.y, "delay", delay - 0.5f));
        delay += 0.5f;

        iTween.ScaleTo(finger.gameObject, iTween.Hash("time", 1.2f, "x", finger.size.x, "y", finger.size.y, "delay", delay));
        iTween.ScaleTo(fingerShadow.gameObject, iTween.Hash("time", 1.2f, "x", fingerShadow.size.x, "y", fingerShadow.size.y, "delay", delay));

        iTween.MoveBy(fingerParent, iTween.Hash("time", 1.2f, "x", 15, "y", -15, "delay", delay));
        iTween.ScaleTo(clock1.gameObject, iTween.Hash("time", 1.2f, "x", clock1.size.x, "y", clock1.size.y, "delay", delay));
        iTween.ScaleTo(clock2.gameObject, iTween.Hash("time", 1.2f, "x", clock2.size.x, "y", clock2.size.y, "delay", delay));

        // From t = 4.3 s everything scales back and the fade runs for 1.1 s; 2 s later, at t = 6.3
        // s, InitAnimations restarts the loop.
        iTween.ScaleTo(dummy, iTween.Hash("time", 2f, "x", 10, "oncomplete", "InitAnimations", "oncompleteparams", this, "delay", delay));
        iTween.ValueTo(dummy, iTween.Hash("time", 1.1f, "from", 1, "to", 0, "onupdate", "TutorialTweenUpdate", "onupdateparams", this, "delay", delay));
        delay += 1.2f;
    }

    public override void TutorialTweenUpdate(float val) {
        if (!manaSpawned) {
            // Five points spawn at path[0], path[2], path[4], path[6] and path[8], each drifting
            // in a random direction with both components in 0 to 1. They are kept in objects so
            // StopAnimations can destroy them.
            for (int i = 0; i < 5; i++) {
                GameObject manaUpdate = Object.Instantiate(LineManager.ManaPoint) as GameObject;
                manaUpdate.transform.position = new Vector3(path[i * 2].x, path[i * 2].y, -500f);
                manaUpdate.GetComponent<ManaPointEarn>().direction = new Vector2(Random.value, Random.value);
                manaUpdate.GetComponent<TextMesh>().text = "+1";
                objects.Add(manaUpdate);
            }
            manaSpawned = true;
        }
      
        clock1.alpha = val;
        clock2.alpha = val;
        line.SetWidth(lineWidth * val, lineWidth * val);
    }

    public override void StopAnimations() {
        iTween.Stop(screen.gameObject, true);
        for (int i = 0; i < elements.Count; i++) {
            elements[i].Dispose();
        }
        for (int i = 0; i < objects.Count; i++) {
            dummyScript.DestroyGO(objects[i]);
        }

        finger.size = fingerSize;
        fingerShadow.size = fingerShadowSize;
        line.SetWidth(lineWidth, lineWidth);
    }
}
