/*
 * Plays a looping HUD demo: each InitAnimations pass restores the HUD stored by InitElements,
 * empties the red bar, zooms the HUD to twice its size while sliding it sideways, fills the bar,
 * then schedules itself again through a timer tween on dummy.
 */
using UnityEngine;

public class Tutorial5 : Tutorial {

    private Vector2 hudSize;
    private Vector2 hudPosition;

    public Tutorial5(TextMesh t, OTSprite s)
        : base(t, s) {
    }

    public override void Execute() {
        base.Execute();
    }

    public override void SetText() {
        text.text = "When dreams collide or fall down the screen bad energy bar fills. When it is full you wake up.";
    }

    public override void InitElements() {
        DisableAll();

        SetOrientation(true);
        hud.gameObject.SetActiveRecursively(true);
        hudSize = hud.size;
        hudPosition = hud.position;

        updateLine = false;
    }

    public override void InitAnimations() {
        dummy.GetComponent<DummyScript>().tutorial = this;

        hud.size = hudSize;
        hud.position = hudPosition;

        SetRedBarSize(0f);

        // Horizontal shift is 45% of the screen sprite's width in pixels, e.g. a rect width of 0.5
        // on an 800-pixel-wide screen gives 180.
        float xDiff = screen.rect.width * Screen.width * 0.45f;
        float delay = 0f;

        iTween.ScaleTo(hud.gameObject, iTween.Hash("time", 1.5f, "x", hud.size.x * 2f, "y", hud.size.y * 2f, "easetype", iTween.EaseType.easeInExpo));
        iTween.MoveBy(hud.gameObject, iTween.Hash("time", 1.5f, "x", xDiff, "easetype", iTween.EaseType.easeInExpo));
        delay += 1.5f;

        SetRedBarSizeSmooth(1f, 0.7f, delay);
        delay += 0.7f;

        // Timer only: restarts the loop 1 s after the bar finishes filling, at t = 3.2 s.
        iTween.MoveBy(dummy, iTween.Hash("time", 1f, "x", 2f, "oncomplete", "InitAnimations", "oncompleteparams", this, "delay", delay));
    }

    public override void TutorialTweenUpdate(float val) {
    }

    public override void StopAnimations() {
        iTween.Stop(screen.gameObject, true);
        hud.size = hudSize;
        hud.position = hudPosition;
        for (int i = 0; i < elements.Count; i++) {
            elements[i].Dispose();
        }
        DisableAll();
    }
}
