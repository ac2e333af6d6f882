/*
 * Singleton layer state that, on entry, finds the scene's level label, turns an end-of-game level
 * back into the first level and shows either a start caption or a level caption. On its first
 * update it hides that label and hands control straight to the intro state, so this state lasts a
 * single update.
 */
using UnityEngine;

public sealed class Flow1BackgroundMenu : FSMState<LayerManager>
{
    private static readonly Flow1BackgroundMenu _instance = new Flow1BackgroundMenu();
    private bool _cantouch;
    private GameObject _levelText;

    private Flow1BackgroundMenu() { }

    static Flow1BackgroundMenu() { }

    public static Flow1BackgroundMenu Instance
    {
        get
        {
            return _instance;
        }
    }

    public override void Enter(LayerManager mManager)
    {
        _cantouch = false;
        
        
        
        
        _levelText = GameObject.Find("LevelText");

        // The label may be missing from the scene; without it, the level is neither wrapped back
        // nor captioned.
        if (_levelText != null)
        {
            if (LevelManager.actualLevel == Utils.LEVEL.END_LEVEL)
            LevelManager.actualLevel = Utils.LEVEL.LEVEL_1;

            _levelText.GetComponent<TextMesh>().renderer.enabled = true;
            if (LevelManager.actualLevel == Utils.LEVEL.LEVEL_1)
            {
                _levelText.GetComponent<TextMesh>().text = "[Start]";
            }
            else
            {

                // The enum's integer value plus one is shown, so an enum value of 2 displays
                // "[Level 3]".
                _levelText.GetComponent<TextMesh>().text = "[Level " + System.Convert.ToString((int)LevelManager.actualLevel + 1) + "]";
            }
        }
    }

    public override void Execute(LayerManager mManager)
    {
        if (!Input.GetMouseButton(0))
        {
            _cantouch = true;
        }

        if (_levelText != null)
        {
            _levelText.renderer.enabled = false;
        }

        mManager.ChangeState(Flow2Intro.Instance);
    }

    public override void Exit(LayerManager mManager)
    {
    }
}
