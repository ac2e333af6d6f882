/*
 * Relays line, animation and tween calls straight to the Tutorial passed with each call, keeping
 * no reference between calls.
 */
using UnityEngine;

public class FingerParentScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Resets the line first, then zeroes its length and turns updating back on.
    /// </summary>
    void ShowLine(Tutorial tut)
    {
        ResetLine(tut);
        tut.lineLength = 0;
        tut.updateLine = true;
    }
    void StopLine(Tutorial tut)
    {
        tut.updateLine = false;
    }

    void ResetLine(Tutorial tut)
    {
        tut.ResetLine();
    }

    void InitAnimations(Tutorial tut)
    {
        tut.InitAnimations();
    }

    void TutorialTweenUpdate(float val, Tutorial tut)
    {
        tut.TutorialTweenUpdate(val);
    }
}
