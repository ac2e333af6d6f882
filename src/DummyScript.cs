/*
 * Forwards tutorial line, animation, tween and progress-bar requests to a Tutorial. Each method
 * that takes a Tutorial stores it, so the float-only calls reach the last one given and return
 * quietly while none has been stored.
 */
using UnityEngine;

public class DummyScript : MonoBehaviour
{
    /// <summary>
    /// Set by every Tutorial-taking method and stays null until one of them runs.
    /// </summary>
    public Tutorial tutorial;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    void ShowLine(Tutorial tut)
    {
        tutorial = tut;
        ResetLine(tut);
        tut.lineLength = 0;
        tut.updateLine = true;
    }
    void StopLine(Tutorial tut)
    {
        tutorial = tut;
        tut.updateLine = false;
    }

    void ResetLine(Tutorial tut)
    {
        tutorial = tut;
        tut.ResetLine();
    }

    void InitAnimations(Tutorial tut)
    {
        tutorial = tut;
        tut.InitAnimations();
    }

    void TutorialTweenUpdate(float val)
    {
        if (tutorial != null)
        {
            tutorial.TutorialTweenUpdate(val);
        }
    }

    public void DestroyGO(GameObject go)
    {
        Destroy(go);
    }

    public void SetRedBarSize(float fill, float duration, float delay)
    {
        if (tutorial == null) return;
        // The coroutine runs on this component, so Unity stops it if this object is deactivated or
        // destroyed before it ends.
        StartCoroutine(tutorial._SetRedBarSizeCor(fill, duration, delay));
    }

    public void SetBlueBarSize(float fill, float duration, float delay)
    {
        if (tutorial == null) return;
        StartCoroutine(tutorial._SetBlueBarSizeCor(fill, duration, delay));
    }

    public void _SetRedProgress(float progress)
    {
        if (tutorial == null) return;
        tutorial._SetRedProgress(progress);
    }

    public void _SetBlueProgress(float progress)
    {
        if (tutorial == null) return;
        tutorial._SetBlueProgress(progress);
    }
}
