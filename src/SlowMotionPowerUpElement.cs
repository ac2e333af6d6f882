/*
 * Implements a slow-motion power-up: in the "Shoop" scene a tap opens its purchase info, and
 * elsewhere a tap starts the effect if no other boost holds StateGPManager.CanUseBoost. Update
 * then eases Time.timeScale down toward 0.3 and motion blur up toward 0.73 until _actualBoosTime
 * passes _boostDuration. After that it counts the cooldown to _loadTime on the slot's cooldown
 * mask while easing time scale and blur back. The level, through SetParameters, changes only
 * _loadTime, and RestartPowerUp puts timers, time scale and, in "Dreams", blur and glimmer back to
 * their idle values.
 */
using UnityEngine;

public class SlowMotionPowerUpElement : PowerUpElement
{
    public Material particleMaterial;
    public Color color;

    /// <summary>
    /// _usingPowerUp is true while the effect runs, _boostExpired marks the effect phase as over,
    /// and _loadingTime marks the cooldown phase being counted.
    /// </summary>
    private bool _usingPowerUp = false;
    private bool _boostExpired = false;
    private bool _loadingTime = false;

    private float slowMotionValue = 0.3f;
    /// <summary>
    /// True while the power-up is idle and ready; the timer in Update advances only while it is
    /// false.
    /// </summary>
    private bool _stopCounting = true;
    private float _boostDuration = 1.5f;
    private float _loadTime = 20.0f;
    /// <summary>
    /// One timer serves both phases: it is zeroed when the effect ends and again when the cooldown
    /// ends.
    /// </summary>
    private float _actualBoosTime = 0.0f;
    private float _animSpeed = 1.0f;
    private float _blurSpeed = 0.8f;

    private bool _endEffectTime = false;
    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        // Routes input on this object to OnInput.
        onInput = OnInput;
    }

    /************************************************************************************/
    public override Utils.POWER_UP_LEVEL Level
    {
        get { return level; }
        set
        {
            level = value;
            // Recomputes _loadTime for the new level right away.
            SetParameters();
        }
    }
    /************************************************************************************/
    // Update is called once per frame
    protected override void Update()
    {
        // While paused nothing advances, so time scale and blur stay where they are.
        if (pause)
            return;

        base.Update();
        // Once the boost has expired, this releases the shared boost lock one frame after
        // the timer ran past the duration.
        if (_usingPowerUp && _boostExpired)
        {
            _usingPowerUp = false;
            // _endEffectTime starts the easing back of time scale and blur further down.
            _endEffectTime = true;
            GameManager.GlimmerEmiter.emit = false;
            StateGPManager.CanUseBoost = true;
        }
        if (_stopCounting)
            return;
        // Time.deltaTime follows Time.timeScale, so the slowed effect phase lasts longer in real
        // time than _boostDuration.
        _actualBoosTime += Time.deltaTime;

        if (_loadingTime)
        {
            // Passes elapsed and total cooldown time to the slot's mask on each frame of the
            // cooldown.
            slot._cooldownMask.ChangeColdDown(_actualBoosTime, _loadTime);
        }
        // Cooldown over: with _loadTime 20 this fires on the first frame past 20 counted seconds
        // and restores the ready tint; during the effect the timer is zeroed long before it could
        // reach this.
        if (_actualBoosTime > _loadTime)
        {
            _loadingTime = false;
            _stopCounting = true;
            _actualBoosTime = 0.0f;
            tintColor = Utils.PowerUpActoveColor;
        }
        if (_boostExpired && _endEffectTime)
        {
            // Eases time back toward normal and fades the blur; once timeScale reaches 1 it is
            // pinned there and blur is reset to 0.73 but disabled, ready for the next use.
            if (Time.timeScale < 1)
            {
                Time.timeScale += _animSpeed * Time.deltaTime;
                if (GameManager.instance.mblure.blurAmount > 0.0f)
                {
                    GameManager.instance.mblure.blurAmount -= _blurSpeed * Time.deltaTime;
                }
            }
            else
            {
                Time.timeScale = 1;
                GameManager.instance.mblure.blurAmount = 0.73f;
                GameManager.instance.mblure.enabled = false;
                _endEffectTime = false;
            }
        }
        if (!_usingPowerUp)
            return;

        // Eases timeScale down by _animSpeed per scaled second, so the last step can land slightly
        // below slowMotionValue.
        if (Time.timeScale > slowMotionValue)
            Time.timeScale -= _animSpeed * Time.deltaTime;

        // Blur grows toward 0.73, the same value it is reset to when disabled.
        if(GameManager.instance.mblure.blurAmount < 0.73)
        {
            GameManager.instance.mblure.blurAmount += _blurSpeed * Time.deltaTime;
        }
        // Effect over: the timer restarts for the cooldown, and the shared lock is released on the
        // next frame by the check near the top.
        if (_actualBoosTime > _boostDuration)
        {
            _boostExpired = true;
            _actualBoosTime = 0.0f;
            _loadingTime = true;
        }
    }
    /**********************************************************************************/
    public override void InitData()
    {
        powerUpType = Utils.POWER_UP_ELEMENT_TYPE.SLOW_MOTION;
        isTouched = false;
        _actualBoosTime = 0.0f;
        // InitData sets a 3-second effect, while the field default and RestartPowerUp use 1.5.
        _boostDuration = 3.0f;
        base.InitData();
    }
    /***********************************************************************************/
    protected override string GetTypeName()
    {
        return "SlowMotionElementPowerUp_Element";
    }
    /***********************************************************************************/
    public void OnInput(OTObject owner)
    {
         // In the shop scene a tap shows this power-up's buy panel instead of using it.
         if (Application.loadedLevelName.Equals("Shoop"))
        {
            if (StateGPManager.CanDrawn())
            {
                if (PlayerStatInfo.IsSoundOn)
                    ShoopManager.SAudioSource.PlayOneShot(ShoopManager.instance.tapSound);

                // Needs a GameObject named "SlowMotion" with a MenuPowerUpItem; otherwise Find
                // returns null and this line throws.
                MenuPowerUpItem item = GameObject.Find("SlowMotion").GetComponent<MenuPowerUpItem>();
                ShoopManager.ActualMenuItem = item;

                OT.view.position = ShoopManager.BuyBackground.position;

                 StateGPManager.SetCanDrawn(false);
                 ShoopManager.SetBuyInfo(item.frameIndex, item.level, item.cost, item.upgradeCost, item.secondUpgradeCost);
                 StateGPManager.SetCanDrawn(false);
            }
        }
         else
         {
             // Ignored while drawing is off, while this effect or its cooldown is running, or
             // while another boost holds the shared lock.
             if (!StateGPManager.CanDrawn() || _usingPowerUp || !_stopCounting || !StateGPManager.CanUseBoost)
                 return;
         
             // Sets the slot's cooldown mask to its start, 0 of 1.
             slot._cooldownMask.ChangeColdDown(0.0f, 1.0f);
             tintColor = Utils.PowerUpUsedColor;
             StateGPManager.CanUseBoost = false;

             // Blur starts from 0 only if it was off; if it is already enabled, its current amount
             // is kept.
             if (!GameManager.instance.mblure.enabled)
             {
                 GameManager.instance.mblure.enabled = true;
                 GameManager.instance.mblure.blurAmount = 0.0f;
             }
             GameManager.GlimmerEmiter.emit = true;
             GameManager.SetGlimmerEmiterColor(color);

             _usingPowerUp = true;
             // Setting _stopCounting to false starts the timer in Update.
             _stopCounting = false;
             _boostExpired = false;
             PlaySound();
         }
    }
    /***********************************************************************************/
    public override void RestartPowerUp()
    {
        // Puts the element back into its idle, ready state and restores the default easing speeds.
        _usingPowerUp = false;
        _boostExpired = false;
        _loadingTime = false;
        _stopCounting = true;
        _actualBoosTime = 0.0f;
        _boostDuration = 1.5f;

        _endEffectTime = false;
        _animSpeed = 1.0f;
        _blurSpeed = 0.8f;

        // Passes equal elapsed and total values to the mask, the same form the cooldown reaches at
        // its end.
        slot._cooldownMask.ChangeColdDown(10.0f, 10.0f);
        // hack to aviod turning forward speed while using slow motion
        Time.timeScale = 1.0f;
        // Blur and glimmer are reset only in the "Dreams" scene.
        if (Application.loadedLevelName.Equals("Dreams"))
        {
            GameManager.GlimmerEmiter.emit = false;
            GameManager.instance.mblure.blurAmount = 0.73f;
            GameManager.instance.mblure.enabled = false;
            GameManager.SetGlimmerEmiterColor(color);
        }
        // Reapplies _loadTime for the current level.
        SetParameters();
    }
    /***********************************************************************************/
    private void SetParameters()
    {
        // NONE and NORMAL wait 20 seconds, UPGRADE 19 and SECOND_UPGRADE 18; any other value keeps
        // the previous _loadTime.
        switch (level)
        {
            case Utils.POWER_UP_LEVEL.NONE:
                _loadTime = 20.0f;
                break;
            case Utils.POWER_UP_LEVEL.NORMAL:
                _loadTime = 20.0f;
                break;
            case Utils.POWER_UP_LEVEL.UPGRADE:
                _loadTime = 19.0f;
                break;
            case Utils.POWER_UP_LEVEL.SECOND_UPGRADE:
                _loadTime = 18.0f;
                break;
        }
    }
}
