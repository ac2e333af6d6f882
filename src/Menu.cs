/*
 * Drives the menu shown between levels as one shared state of the game manager. Enter resets the
 * background and HUD and unlocks every feature whose level threshold has been reached. It may ask
 * for an app rating at milestone levels, and on a few levels offers a donation dialog if no rating
 * prompt fired. Execute waits half a second, then shows the continue layer and pulses its alpha in
 * and out while tracking when a fresh touch is allowed. Exit hides the layer and the menu HUD.
 */
using UnityEngine;
using U3DXT.iOS.GUI;

public sealed class Menu : FSMState<GameManager>
{
    private static readonly Menu instance;
    bool _cantouch;
    /// <summary>
    /// Pulse direction. Neither this nor _waitTime is reset in Enter, so the pulse resumes in
    /// whatever phase the last visit left it.
    /// </summary>
    bool fadein = true;
    /// <summary>
    /// Looked up on the first Enter and reused on later entries.
    /// </summary>
    OTFilledSprite continueLayer;
    /// <summary>
    /// Counts up from 0 for 0.5 seconds, then is set to -1 to mark the pulsing phase.
    /// </summary>
    float imageTime;
    /// <summary>
    /// One flag per rating milestone, for levels 3, 6, 9, 12, 15, 18, 21 and 24 in that order. Each
    /// is set the first time its prompt fires and is held only in this singleton.
    /// </summary>
    bool[] _isShowed = new bool[8];

    //------------------------------------------------------------
    private Menu()
    {
    }

    static Menu()
    {
        instance = new Menu();
    }

    public static Menu Instance
    {
        get
        {
            return instance;
        }
    }

    public static bool Cantouch
    {
        get
        {
            return instance._cantouch;
        }
        set
        {
            instance._cantouch = value;
        }
    }

    //------------------------------------------------------------
    private void OnAlertDismissed(object sender, AlertViewDismissedEventArgs e)
    {
        if (e.selectedButtonTitle == "Sure")
        {
            PlayerStatInfo.sceneBeforeDonateScene = "Dreams";
            Application.LoadLevel("ShopScene");
        }
    }

    /// <summary>
    /// Does nothing if the store reports any owned item. Otherwise it shows a two-choice dialog,
    /// and only a true result records Dreams as the return scene and loads ShopScene.
    /// </summary>
    private void ShowDonateAlert()
    {
        if(StoreAssets.OwnsAtLeastOneItem())
        {
            return;
        }

        DialogManager.Instance.SetLabel("Sure", "I'm too poor", "OK");

        DialogManager.Instance.ShowSelectDialog("Donate",
                                                        "You've come so far... maybe you should consider a symbolic donation?",
                                                        delegate(bool result)
                                                        {
                                                            if (result)
                                                            {
                                                                PlayerStatInfo.sceneBeforeDonateScene = "Dreams";
                                                                Application.LoadLevel("ShopScene");
                                                            }
                                                        });
    }

    //------------------------------------------------------------
    public override void Enter(GameManager gManager)
    {
        // Becomes false if any rating prompt fires during this Enter, which suppresses the
        // donation dialog at the end.
        bool noRatingShown = true;
        ElementCache.ClearCache(); 

        GameManager.GetBackground().tintColor = Color.white;
        if(continueLayer == null)
        {
            continueLayer = GameObject.Find("ContinueExit-Layer").GetComponent<OTFilledSprite>();
            continueLayer.scrollSpeed = new Vector2(0, 0);
            continueLayer.size = new Vector2(Screen.width, Screen.height);
            continueLayer.renderer.enabled = false;
        }
		imageTime = 0;

        if (gManager.mblure != null)
        {
            gManager.mblure.enabled = true;
        }

        // END_LEVEL wraps to LEVEL_1 before any of the level checks below, so they all see
        // LEVEL_1.
        if (LevelManager.actualLevel == Utils.LEVEL.END_LEVEL)
        {
            LevelManager.actualLevel = Utils.LEVEL.LEVEL_1;
        }

        MenuManager.PauseButtonActive(false);
        GameManager.ResetBackroundAnimation();
        GUIManager.HideHUD();
        if (PlayerStatInfo.IsShoopUnlock) {
            GameManager.SetBackground("Background/menu_640x960_3");
        } else {
            GameManager.SetBackground("Background/menu_640x960_shop_off");
        }
		_cantouch = false;
        MenuManager.ShowHUD();

        // These checks compare against the LEVEL enum's order and are cumulative, so every Enter
        // repeats all unlocks up to the current level. At LEVEL_8, for example, the blocks for
        // levels 2, 3, 6, 7 and 8 run, unlocking mana, the shop, four power-ups, take-a-nap and
        // slot 2.
        if (LevelManager.actualLevel >= Utils.LEVEL.LEVEL_2) // LEVEL 2
        {
            Utils.ManaUnlock();
        }
        if (LevelManager.actualLevel >= Utils.LEVEL.LEVEL_3) // LEVEL 3
        {
            Utils.UnlockShoop();
            Utils.PowerUpUnlock(Utils.POWER_UP_ELEMENT_TYPE.BACK_TIME);
            Utils.PowerUpUnlock(Utils.POWER_UP_ELEMENT_TYPE.SLOW_MOTION);
            // A first visit at a high level fires several prompts in one Enter: entering LEVEL_12
            // with no flags set calls Show for slots 0 to 3, four times.
            if (!_isShowed[0])
            {
                AppiraterBinding.Show();
                _isShowed[0] = true;
                noRatingShown = false;
            }
        }
        if (LevelManager.actualLevel >= Utils.LEVEL.LEVEL_6) // LEVEL 6
        {
            Utils.TakeANapUnlock();
            if (!_isShowed[1])
            {
                AppiraterBinding.Show();
                _isShowed[1] = true;
                noRatingShown = false;
            }
        }
        if(LevelManager.actualLevel >= Utils.LEVEL.LEVEL_7) // LEVEL 7
        {
            Utils.PowerUpUnlock(Utils.POWER_UP_ELEMENT_TYPE.ANIHILATION);
            Utils.PowerUpUnlock(Utils.POWER_UP_ELEMENT_TYPE.NIGHTMARE_DESTROY);
        }
        if (LevelManager.actualLevel >= Utils.LEVEL.LEVEL_8) // LEVEL 8
        {
            Utils.SlotUnlock(2);
        }
        if (LevelManager.actualLevel >= Utils.LEVEL.LEVEL_9) // LEVEL 9
        {
            Utils.CharmUnlock();
            if (!_isShowed[2])
            {
                AppiraterBinding.Show();
                _isShowed[2] = true;
                noRatingShown = false;
            }
        }
        if(LevelManager.actualLevel >= Utils.LEVEL.LEVEL_10) // LEVEL 10
        {
            Utils.ChalengeUnlock();
        }
        if (LevelManager.actualLevel >= Utils.LEVEL.LEVEL_11) // LEVEL 11
        {
            Utils.PowerUpUnlock(Utils.POWER_UP_ELEMENT_TYPE.DANDYLION_MULTI);
            Utils.PowerUpUnlock(Utils.POWER_UP_ELEMENT_TYPE.MANA_MULTI);
        }
        if (LevelManager.actualLevel >= Utils.LEVEL.LEVEL_12) // LEVEL 12
        {
            if (!_isShowed[3])
            {
                AppiraterBinding.Show();
                _isShowed[3] = true;
                noRatingShown = false;
            }
        }
        if (LevelManager.actualLevel >= Utils.LEVEL.LEVEL_13) // LEVEL 13
        {
            Utils.SlotUnlock(1);
        }
        if (LevelManager.actualLevel >= Utils.LEVEL.LEVEL_14) // LEVEL 14
        {
            Utils.EnchantUnlock();
        }
        if (LevelManager.actualLevel >= Utils.LEVEL.LEVEL_15) // LEVEL 15
        {
            Utils.PowerUpUnlock(Utils.POWER_UP_ELEMENT_TYPE.STOP_TIME);
            Utils.PowerUpUnlock(Utils.POWER_UP_ELEMENT_TYPE.STRONG_DREAM);
            if (!_isShowed[4])
            {
                AppiraterBinding.Show();
                _isShowed[4] = true;
                noRatingShown = false;
            }
        }
        if (LevelManager.actualLevel >= Utils.LEVEL.LEVEL_18)  // LEVEL 18
        {
            Utils.PowerUpUnlock(Utils.POWER_UP_ELEMENT_TYPE.NIGHTMARE_PROTECTOR);
            if (!_isShowed[5])
            {
                AppiraterBinding.Show();
                _isShowed[5] = true;
                noRatingShown = false;
            }
        }
        if (LevelManager.actualLevel >= Utils.LEVEL.LEVEL_19) // LEVEL 19
        {
            Utils.SlotUnlock(0);
        }
        if (LevelManager.actualLevel >= Utils.LEVEL.LEVEL_21) // LEVEL 21
        {
            if (!_isShowed[6])
            {
                AppiraterBinding.Show();
                _isShowed[6] = true;
                noRatingShown = false;
            }
        }
        if (LevelManager.actualLevel >= Utils.LEVEL.LEVEL_24) // LEVEL 24
        {
            Utils.EndlesUnlock();
            if (!_isShowed[7])
            {
                AppiraterBinding.Show();
                _isShowed[7] = true;
                noRatingShown = false;
            }
        }

        if (LevelManager.actualLevel == Utils.LEVEL.LEVEL_4 || LevelManager.actualLevel == Utils.LEVEL.LEVEL_8 || LevelManager.actualLevel == Utils.LEVEL.LEVEL_12 ||
            LevelManager.actualLevel == Utils.LEVEL.LEVEL_16 | LevelManager.actualLevel == Utils.LEVEL.LEVEL_19)
        {
            // Turns on the new-spell notice on the listed levels; nothing in this method turns it
            // off again.
            MenuManager.instance.NewSpellInfo.gameObject.active = true;
        }

        if (PlayerStatInfo.IsShoopUnlock && PlayerStatInfo.IsShoopTutorialEnter)
        {
            // Hold time at full opacity in Execute's pulse: 4 seconds once the shop is unlocked
            // and its tutorial entered, and 1 second otherwise.
            _DuraitonWaitTime = 4.0f;
        }
        else
        {
            _DuraitonWaitTime = 1.0f;
        }
        
        if (LevelManager.actualLevel == Utils.LEVEL.LEVEL_8 && PlayerStatInfo.IsDemo)
        {
            GameManager.PlayFullVersionScreen();
        }

        if (LevelManager.actualLevel == Utils.LEVEL.LEVEL_8 || LevelManager.actualLevel == Utils.LEVEL.LEVEL_15 || LevelManager.actualLevel == Utils.LEVEL.LEVEL_22 || LevelManager.actualLevel == Utils.LEVEL.END_LEVEL)
        {
            // The donation dialog is offered only when no rating prompt fired in this same Enter,
            // so the two never appear together.
            if (noRatingShown)
            {
                ShowDonateAlert();
            }
        }
    }

    //------------------------------------------------------------
    public override void Execute(GameManager gManager)
    {
        // Touch is allowed only once the button is up and the first 0.5 seconds have passed
        // (imageTime at -1); a release inside that window does not count.
        if (!Input.GetMouseButton(0))
        {
            if (imageTime > 0.5f || imageTime < 0)
            {
                _cantouch = true;
            }

        }

        _deltaTime = Time.deltaTime;
        if (imageTime >= 0)
        {
            imageTime += _deltaTime;
            if (imageTime > 0.5f)
            {
                imageTime = -1;
                continueLayer.alpha = 0;
                continueLayer.renderer.enabled = true;
            }
        }
        else
        {
            if (fadein)
            {
                // Alpha rises by half the frame time, so 0 to 1 takes 2 seconds. Mathf.Min clamps
                // it to exactly 1, which the equality test below relies on.
                continueLayer.alpha = Mathf.Min(1, continueLayer.alpha + _deltaTime / 2);
                if (continueLayer.alpha == 1)
                {
                    _waitTime += _deltaTime;

                    // With the 1-second hold, one cycle is fade in 2 s, hold 1 s, fade out 2 s,
                    // hold 1 s, or 6 seconds in all; with the 4-second hold it is 9 seconds.
                    if (_waitTime > _DuraitonWaitTime)
                    {
                        fadein = false;
                        _waitTime = 0.0f;
                    }
                }
            }
            else
            {
                    
                // Mathf.Max clamps to exactly 0, so the check below can end the fade-out and start
                // the fixed 1-second pause.
                continueLayer.alpha = Mathf.Max(0, continueLayer.alpha - _deltaTime / 2);
                if (continueLayer.alpha == 0)
                {
                    _waitTime += _deltaTime;

                    if (_waitTime > 1.0f)
                    {
                        fadein = true;
                        _waitTime = 0.0f;
                    }
                }
            }
        }
    }

    private float _waitTime;
    private float _DuraitonWaitTime = 1.0f;

    float _deltaTime;
    
    //------------------------------------------------------------
    public override void Exit(GameManager gManager)
    {
        // Hides the layer for the next entry, where it stays hidden until imageTime passes 0.5
        // again.
        continueLayer.renderer.enabled = false;
        MenuManager.HideHUD();
    }

  //------------------------------------------------------------
}
