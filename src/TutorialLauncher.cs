/*
 * Watches per-tutorial counters and launches each tutorial once its count reaches a threshold.
 * Callers feed counts with UpdateForTut or SetForTut using 1-based ids, which are stored at index
 * id - 1. Each frame, Update recomputes the launch flags in CheckReqs and tries every flagged
 * tutorial not yet done. A tutorial counts as done only when Flow4Gameplay accepts the start, so a
 * refused start is retried on later frames. The arrays are created in Start, so counter calls
 * before Start would hit null arrays.
 */
using System;
using UnityEngine;

public class TutorialLauncher : MonoBehaviour {

    #region publicVars
    public const int TUTORIAL_COUNT = 11;
    public GameObject Tutorialbackground;
    #endregion

    #region privateVars
    /// <summary>
    /// Indexed from 0, one slot per tutorial id from 1 to 11.
    /// </summary>
    private int[] elemCountForTut;
    private bool[] shouldLaunchTut;
    private bool[] tutAlreadyDone;
    #endregion

    #region publicFuncs
    public TutorialLauncher()
    {

    }
	
	void Start()
	{
	    elemCountForTut = new int[TUTORIAL_COUNT];
	    shouldLaunchTut = new bool[TUTORIAL_COUNT];
        tutAlreadyDone = new bool[TUTORIAL_COUNT];
        Reset();
	}
	
	void Update () 
    {
        CheckReqs();
        for (int i = 0; i < TUTORIAL_COUNT; ++i)
        {
            if (shouldLaunchTut[i] && !tutAlreadyDone[i])
            {
                LaunchTutorial(i);
            }
        }
	}

    private void LaunchTutorial(int tutId)
    {
        // Above level 25 nothing launches, and counters keep their values.
        if ((int)LevelManager.actualLevel > 25)
            return;
            
        // Converts back to the 1-based id; the counter is cleared and the tutorial marked done
        // only on success.
        if (Flow4Gameplay.Instance.StartTutorial(tutId + 1))
        {
            elemCountForTut[tutId] = 0;
            tutAlreadyDone[tutId] = true;
        }
    }
	
    /// <summary>
    /// Thresholds by index: tutorial 1 needs 3 counts, tutorial 2 needs 5, and tutorial 9 needs 6.
    /// Flags are recomputed from the counters each frame, not latched.
    /// </summary>
    private void CheckReqs()
    {
        for (int i = 0; i < TUTORIAL_COUNT; ++i)
        {
            bool shouldLaunch = false;
            switch (i)
            {
                case 0:
                    shouldLaunch = (elemCountForTut[i] >= 3);      
                    break;
                case 1: 
                    shouldLaunch = (elemCountForTut[i] >= 5);    
                    break;
                case 2:
                    shouldLaunch = (elemCountForTut[i] >= 1);
                    break;
                case 3:
                    shouldLaunch = (elemCountForTut[i] >= 1);
                    break;
                case 4:
                    shouldLaunch = (elemCountForTut[i] >= 1);
                    break;
                case 5:
                    shouldLaunch = (elemCountForTut[i] >= 3);
                    break;
                case 6:
                    shouldLaunch = (elemCountForTut[i] >= 1);
                    break;
                case 7:
                    shouldLaunch = (elemCountForTut[i] >= 4);
                    break;
                case 8:
                    shouldLaunch = (elemCountForTut[i] >= 6);
                    break;
                case 9:
                    shouldLaunch = (elemCountForTut[i] >= 5);
                    break;
                case 10:
                    shouldLaunch = (elemCountForTut[i] >= 5);
                    break;
            }
            shouldLaunchTut[i] = shouldLaunch;
        }
    }

    public void UpdateForTut(Int32 val, Int32 tutId)
    {
        // Counts for a tutorial already done are ignored, and ids outside 1 to 11 go past the
        // array bounds.
        if (tutAlreadyDone[tutId - 1])
            return;
        elemCountForTut[tutId - 1] += val;
    }

    public void SetForTut(Int32 val, Int32 tutId)
    {
        // Overwrites the count even after the tutorial is done, but Update will not launch a done
        // tutorial again.
        elemCountForTut[tutId - 1] = val;
    }

    /// <summary>
    /// Clears every flag, counter and done mark, so each tutorial can launch again.
    /// </summary>
    public void Reset()
    {
        for (int i = 0; i < TUTORIAL_COUNT; ++i)
        {
            shouldLaunchTut[i] = false;
            tutAlreadyDone[i] = false;
            elemCountForTut[i] = 0;
        }
    }
	#endregion
}
