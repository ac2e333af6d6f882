/*
 * Keeps the main menu as one shared state. Enter clears the touch flag and loads the player save,
 * and Execute sets the flag once the mouse button is up. The static cantouch property lets other
 * code read or reset that flag.
 */
using UnityEngine;

public sealed class MainMenu : FSMState<LayerManager>
{
    private static readonly MainMenu _instance;
    private bool _cantouch;
    //------------------------------------------------------------
    MainMenu()
    {
    }

    static MainMenu()
    {
        _instance = new MainMenu();
    }

    public static MainMenu Instance
    {
        get
        {
            return _instance;
        }
    }

    /// <summary>
    /// Reads and writes the singleton's field, so it works even before Enter has run.
    /// </summary>
    public static bool cantouch
    {
        get
        {
            return _instance._cantouch;
        }
        set
        {
            _instance._cantouch = value;
        }
    }

    //------------------------------------------------------------
    public override void Enter(LayerManager mManager)
    {
		_cantouch = false;
        PlayerSave.Load();
    }

    //------------------------------------------------------------
    public override void Execute(LayerManager mManager)
    {
        if (!Input.GetMouseButton(0))
        {
            _cantouch = true;
        }

    }

    //------------------------------------------------------------
    public override void Exit(LayerManager mManager)
    {
    }
}
