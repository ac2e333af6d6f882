/*
 * Reverses every free element for a fixed window and then runs a recharge countdown before the
 * power-up can be used again. OnInput starts the effect: it stops spawning, turns on glimmer,
 * claims the shared StateGPManager.CanUseBoost flag and sets each element's speed to the negated
 * level speed. Update drives one counter, _actualBoosTime, through the effect window and then
 * through the recharge. The frame after the effect ends, it restores forward speed and releases
 * CanUseBoost. The Level setter calls SetParameters, so the recharge time follows the upgrade
 * level, and RestartPowerUp returns every flag to idle.
 */
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Reverses every element for 3 s with motion blur, then recharges: 15 s normally, 13 s at UPGRADE,
/// 10 s at SECOND_UPGRADE.
/// </summary>
public class BackTimePowerUpElement : PowerUpElement {

    #region variables

    /// <summary>
    /// True from the tap until the frame after the effect ends; it blocks a second tap and enables
    /// the expiry check in Update.
    /// </summary>
    private bool _usingPowerUp = false;
    bool _boostExpired = false;
    /// <summary>
    /// True while idle; OnInput refuses while it is false, which covers both the effect and the
    /// recharge.
    /// </summary>
    private bool _stopCounting = true;
    /// <summary>
    /// Set when the effect ends; while true, Update feeds the elapsed recharge time to the cooldown
    /// mask.
    /// </summary>
    private bool _loadingTime = false;
    private float _boostDuration = 3f;
    /// <summary>
    /// One counter for both phases: it counts the effect window, then restarts at 0 for the
    /// recharge.
    /// </summary>
    private float _actualBoosTime = 0f; 
    private float _loadTime = 15f;
    float _blurSpeed = 1f;
    public Color color;
    #endregion

    #region properties
    /// <summary>
    /// Setting the level recalculates the recharge time at once, even in the middle of a countdown.
    /// </summary>
    public override Utils.POWER_UP_LEVEL Level
    {
        get { return level; }
        set 
        { 
            level = value;
            SetParameters();
        }
    }
    #endregion

    #region methods
    protected override void Start()
    {
        base.Start();
        onInput = new OTObject.ObjectDelegate(OnInput);
    }
 
   protected override void Update () {
       // While paused neither counter advances, so both the effect and the recharge are frozen.
       if (pause) return;

        base.Update();

        // Runs on the frame after the 3 s effect ends. It restores forward speed and turns blur
        // and glimmer off.
        if (_usingPowerUp && _boostExpired)
        {
            Flow4Gameplay.Instance.StopCreate = false;
            _usingPowerUp = false;
            List<FreeElement> list = GameManager.GetListElement();
            float levelmoveSpeed = LevelManager.GetLevelInfo(LevelManager.actualLevel != Utils.LEVEL.END_LEVEL ? LevelManager.actualLevel : LevelManager.GetPreviousLevel()).ElementMoveSpeed;

            foreach (FreeElement element in list)
            {
                element.SetSpeed(levelmoveSpeed);
            }
            GameManager.instance.mblure.blurAmount = 0.73f;
            GameManager.instance.mblure.enabled = false;
            GameManager.GlimmerEmiter.emit = false;
            StateGPManager.CanUseBoost = true;
        }


       if (_stopCounting) return;

       // Time.deltaTime is scaled, so both phases follow Time.timeScale.
       _actualBoosTime += Time.deltaTime;

       if (_loadingTime)
       {
           slot._cooldownMask.ChangeColdDown(_actualBoosTime, _loadTime);
       }

       // This runs before the effect check but cannot fire during the effect, because every
       // _loadTime is above the 3 s effect. At UPGRADE the slot is ready about 3 s + 13 s = 16 s
       // after the tap.
       if (_actualBoosTime > _loadTime)
       {
           _loadingTime = false;
           _stopCounting = true;
           _actualBoosTime = 0f;
           this.tintColor = Utils.PowerUpActoveColor;
       }

       if (!_usingPowerUp) return;


       // On the frame the counter passes 3 s it restarts at 0, and the following frame's block at
       // the top of Update restores speeds.
       if (_actualBoosTime > _boostDuration)
       {
           _boostExpired = true;
           _actualBoosTime = 0f;
           _loadingTime = true;
       }
    }

    public override void InitData()
    {
        this.powerUpType = Utils.POWER_UP_ELEMENT_TYPE.BACK_TIME;
        this.isTouched = false;
        _actualBoosTime = 0;
        _boostDuration = 3f;
        base.InitData();
    }

    protected override string GetTypeName()
    {
        return "BackTimePowerUp_Element";
    }

    public void OnInput(OTObject owner)
    {
		if (Application.loadedLevelName == "Shoop" && StateGPManager.CanDrawn())
        {
			if(PlayerStatInfo.IsSoundOn)
			{
				ShoopManager.SAudioSource.PlayOneShot(ShoopManager.instance.tapSound);
			}
			// The shop item's frameIndex, level and costs fill the buy panel.
			MenuPowerUpItem menu = GameObject.Find("BackTimeUpItem").GetComponent<MenuPowerUpItem>();
			ShoopManager.ActualMenuItem = menu;
			OT.view.position = ShoopManager.BuyBackground.position;
			StateGPManager.SetCanDrawn(false);

			ShoopManager.SetBuyInfo(menu.frameIndex,menu.level,menu.cost,menu.upgradeCost,menu.secondUpgradeCost);
			StateGPManager.SetCanDrawn(false);
			return;


		}

        // It returns early while the effect or the recharge runs, while drawing is disallowed, or
        // while another power-up holds CanUseBoost.
        if (!StateGPManager.CanDrawn() || _usingPowerUp || !_stopCounting || !StateGPManager.CanUseBoost) return;

        Flow4Gameplay.Instance.StopCreate = true;
        // Blur and colour are only set up when blur is not already on, so a blur that is already
        // running is left as it is.
        if (!GameManager.instance.mblure.enabled)
        {
            GameManager.instance.mblure.enabled = true;
            GameManager.instance.mblure.blurAmount = 0.73f;
            GameManager.SetGlimmerEmiterColor(color);
        }
        StateGPManager.CanUseBoost = false;

        // A value of 0 of 1 shows the slot as empty until the recharge starts updating it.
        slot._cooldownMask.ChangeColdDown(0.0f, 1.0f);
        this.tintColor = Utils.PowerUpUsedColor;
        GameManager.GlimmerEmiter.emit = true;


        List<FreeElement> list = GameManager.GetListElement();
        // On END_LEVEL the previous level's move speed is used for the reversal.
        float levelmoveSpeed = LevelManager.GetLevelInfo(LevelManager.actualLevel != Utils.LEVEL.END_LEVEL ? LevelManager.actualLevel : LevelManager.GetPreviousLevel()).ElementMoveSpeed;

        foreach (FreeElement element in list)
        {
            // Negating the level speed sends elements back along their paths at the same rate.
            element.SetSpeed(-levelmoveSpeed);
        }

        _usingPowerUp = true;
        _stopCounting = false;
        _boostExpired = false;

        PlaySound();
    }

    /// <summary>
    /// Restores forward motion and clears blur only in the "Dreams" scene. Recharge time comes from
    /// SetParameters.
    /// </summary>
    public override void RestartPowerUp()
    {
        _usingPowerUp = false;
        _boostExpired = false;
        _loadingTime = false;
        _stopCounting = true;
        _actualBoosTime = 0f;
        SetParameters();
        this._blurSpeed = 1f;
        Flow4Gameplay.Instance.StopCreate = false;
        // A value of 10 of 10 draws the slot as fully charged.
        slot._cooldownMask.ChangeColdDown(10.0f, 10.0f);
        List<FreeElement> list = GameManager.GetListElement();
        float levelmoveSpeed = 1.0f;

        if (LevelManager.actualLevel != Utils.LEVEL.END_LEVEL)
        {
            levelmoveSpeed = LevelManager.GetLevelInfo(LevelManager.actualLevel).ElementMoveSpeed;
        }
        else
        {
            levelmoveSpeed = LevelManager.GetLevelInfo(LevelManager.GetPreviousLevel()).ElementMoveSpeed;
        }

        foreach (FreeElement element in list)
        {
            element.SetSpeed(levelmoveSpeed);
        }
        if (Application.loadedLevelName == "Dreams")
        {
            GameManager.instance.mblure.blurAmount = 0.73f;
            GameManager.instance.mblure.enabled = false;
            GameManager.GlimmerEmiter.emit = false;
        }
    }

    /// <summary>
    /// Only _loadTime differs between levels; _boostDuration is 3 s at every level. A level outside
    /// these four cases keeps the earlier values.
    /// </summary>
    private void SetParameters()
    {
        switch (level)
        {
            case Utils.POWER_UP_LEVEL.NONE:
                _boostDuration = 3f;
                _loadTime = 15f;
                break;
            case Utils.POWER_UP_LEVEL.NORMAL:
                _boostDuration = 3f;
                _loadTime = 15f;
                break;
            case Utils.POWER_UP_LEVEL.UPGRADE:
                _boostDuration = 3f;
                _loadTime = 13f;
                break;
            case Utils.POWER_UP_LEVEL.SECOND_UPGRADE:
                _boostDuration = 3f;
                _loadTime = 10f;
                break;
            
        }
    }

    #endregion
}
