/*
 * Implements a stop-time power-up with the same shop tap, shared boost lock and
 * effect-then-cooldown timer as the slow-motion element, but here the level sets how long the
 * effect lasts instead of the cooldown. Activation also sets StopCreate on Flow4Gameplay's
 * instance. Update first eases Time.timeScale down to 0.2, then snaps it back to 1 and stops every
 * FreeElement from GameManager.GetListElement, zeroing their speed and halting rotation. When the
 * effect expires, elements get the current level's ElementMoveSpeed back and time eases up from
 * 0.3 while the blur fades, and RestartPowerUp does the same restore at once.
 */
using UnityEngine;
using System.Collections.Generic;

public class StopTimePowerUpElement : PowerUpElement
{
    public Color color;

    private bool _usingPowerUp = false;
    private bool _boostExpired = false;
    private bool _loadingTime = false;

    /// <summary>
    /// True while idle and ready; the shared timer advances only while it is false.
    /// </summary>
    private bool _stopCounting = true;
    private float _boostDuration = 5.0f;
    private float _loadTime = 20.0f;
    /// <summary>
    /// One timer serves both phases: it is zeroed when the effect ends and again when the cooldown
    /// ends.
    /// </summary>
    private float _actualBoosTime = 0.0f;
    private bool _endEffectTime = false;

    private float _animSpeed = 1.0f;
    private float _blurSpeed = 1.0f;

    /// <summary>
    /// _stopSlow latches once timeScale has dropped to 0.2, and _stopMovingElement makes the
    /// element freeze run only once per use.
    /// </summary>
    private bool _stopSlow = false;
    private bool _stopMovingElement = false;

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
            // Recomputes _boostDuration for the new level right away.
            SetParameters();
        }
    }
    /************************************************************************************/
    // Update is called once per frame
    protected override void Update()
    {
        // While paused nothing advances, including elements frozen by this effect.
        if (pause)
            return;

        base.Update();
        // Runs on the frame after the effect timer expires: elements get their level speed back,
        // and timeScale drops to 0.3 so it can ease back to 1 below.
        if (_usingPowerUp && _boostExpired)
        {
            Flow4Gameplay.Instance.StopCreate = false;
            _usingPowerUp = false;
            _endEffectTime = true;
            Time.timeScale = 0.3f;
            List<FreeElement> elements = GameManager.GetListElement();
            // At END_LEVEL the previous level's speed is used.
            float speed = LevelManager.GetLevelInfo(LevelManager.actualLevel != Utils.LEVEL.END_LEVEL ? LevelManager.actualLevel : LevelManager.GetPreviousLevel()).ElementMoveSpeed;
            foreach(FreeElement el in elements)
            {
                el.SetSpeed(speed);
                el.Play();
                el.StopRotation(false);
            }
            GameManager.GlimmerEmiter.emit = false;
            // Releases the shared lock so another boost can be used.
            StateGPManager.CanUseBoost = true;
        }
        if (_stopCounting)
            return;
        // Time.deltaTime follows Time.timeScale, and after the freeze timeScale is back at 1, so
        // most of the effect is counted in real time.
        _actualBoosTime += Time.deltaTime;

        if (_loadingTime)
        {
            // Passes elapsed and total cooldown time to the slot's mask on each cooldown frame.
            slot._cooldownMask.ChangeColdDown(_actualBoosTime, _loadTime);
        }
        // Cooldown over: with _loadTime 20 the element is ready again on the first frame past 20
        // counted seconds.
        if (_actualBoosTime > _loadTime)
        {
            _loadingTime = false;
            _stopCounting = true;
            _actualBoosTime = 0.0f;
            tintColor = Utils.PowerUpActoveColor;
        }
        if (_boostExpired && _endEffectTime)
        {
            // Eases timeScale up from 0.3 and fades the blur; at 1 time is pinned there and blur
            // is reset to 0.73 but disabled.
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
        
        // Ease-down phase: timeScale falls by _animSpeed per scaled second until it is at or below
        // 0.2, then _stopSlow latches and this branch stops running.
        if (Time.timeScale > 0.2f && !_stopSlow)
            Time.timeScale -= _animSpeed * Time.deltaTime;
        else
            _stopSlow = true;

        if (GameManager.instance.mblure.blurAmount < 0.73)
        {
            GameManager.instance.mblure.blurAmount += _blurSpeed * Time.deltaTime;
        }
        // Effect over: the timer restarts for the cooldown, and the restore block near the top
        // runs on the next frame.
        if (_actualBoosTime > _boostDuration)
        {
            _boostExpired = true;
            _actualBoosTime = 0.0f;
            _loadingTime = true;
        }

        // Runs once per use: the game returns to normal time scale while the elements are stopped
        // and their rotation halted.
        if (_stopSlow && !_stopMovingElement)
        {
            _stopMovingElement = true;

            Time.timeScale = 1;
            List<FreeElement> elements = GameManager.GetListElement();
            foreach (FreeElement el in elements)
            {
                el.SetSpeed(0);
                el.Pauze();
                el.StopRotation(true);
            }
        }
    }
    /************************************************************************************/
    public override void InitData()
    {
        powerUpType = Utils.POWER_UP_ELEMENT_TYPE.STOP_TIME;
        isTouched = false;
        _actualBoosTime = 0.0f;
        // InitData and the NONE and NORMAL levels all use 5 seconds.
        _boostDuration = 5.0f;
        base.InitData();
    }
    /***********************************************************************************/
    protected override string GetTypeName()
    {
        return "StopTimePowerUp_Element";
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

                // Needs a GameObject named "StopTime" with a MenuPowerUpItem; otherwise Find
                // returns null and this line throws.
                MenuPowerUpItem item = GameObject.Find("StopTime").GetComponent<MenuPowerUpItem>();
                ShoopManager.ActualMenuItem = item;

                OT.view.position = ShoopManager.BuyBackground.position;

                StateGPManager.SetCanDrawn(false);
                ShoopManager.SetBuyInfo(item.frameIndex, item.level, item.cost, item.upgradeCost, item.secondUpgradeCost);
                StateGPManager.SetCanDrawn(false);
            }
        }
        else
        {
            // Ignored while drawing is off, while this effect or its cooldown is running, or while
            // another boost holds the shared lock.
            if (!StateGPManager.CanDrawn() || _usingPowerUp || !_stopCounting || !StateGPManager.CanUseBoost)
                return;

            GameManager.GlimmerEmiter.emit = true;
            GameManager.SetGlimmerEmiterColor(color);

            StateGPManager.CanUseBoost = false;
            // Cleared so the ease-down and the one-time element freeze run again for this use.
            _stopSlow = false;
            _stopMovingElement = false;

            slot._cooldownMask.ChangeColdDown(0.0f, 1.0f);
            tintColor = Utils.PowerUpUsedColor;

            // Stays set until the effect expires in Update or RestartPowerUp clears it.
            Flow4Gameplay.Instance.StopCreate = true; 

            // Blur starts from 0 only if it was off.
            if (!GameManager.instance.mblure.enabled)
            {
                GameManager.instance.mblure.enabled = true;
                GameManager.instance.mblure.blurAmount = 0.0f;
            }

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
        
        // Puts the element back into its idle state and undoes any freeze at once, skipping the
        // ease-back.
        _usingPowerUp = false;
        _boostExpired = false;
        _loadingTime = false;
        _stopCounting = true;
        _actualBoosTime = 0.0f;
        // _loadTime goes back to 20, and SetParameters then recomputes _boostDuration for the
        // current level.
        _loadTime = 20.0f;
        _endEffectTime = false;
        _animSpeed = 1.0f;
        Flow4Gameplay.Instance.StopCreate = false;
        _blurSpeed = 0.8f;
        _stopSlow = false;
        _stopMovingElement = false;
        SetParameters();
        slot._cooldownMask.ChangeColdDown(10.0f, 10.0f);
        // hack to aviod turning forward speed while using slow motion
        Time.timeScale = 1.0f;

        // Elements are always restored to the level speed and resumed, even if no effect was
        // running.
        List<FreeElement> elements = GameManager.GetListElement();
        float speed = 1.0f;
        // END_LEVEL falls back to the previous level's speed, as when the effect expires in
        // Update.
        if (LevelManager.actualLevel != Utils.LEVEL.END_LEVEL)
            speed = LevelManager.GetLevelInfo(LevelManager.actualLevel).ElementMoveSpeed;
        else
            speed = LevelManager.GetLevelInfo(LevelManager.GetPreviousLevel()).ElementMoveSpeed;
        foreach (FreeElement el in elements)
        {
            el.SetSpeed(speed);
            el.Play();
            el.StopRotation(false);
        }
        // The glimmer is switched off only in the "Dreams" scene; the blur is not touched here.
        if (Application.loadedLevelName.Equals("Dreams"))
        {
            GameManager.GlimmerEmiter.emit = false;
        }
    }
    /***********************************************************************************/
    private void SetParameters()
    {
        // The level sets the effect length: 5 seconds for NONE and NORMAL, 6 for UPGRADE and 7 for
        // SECOND_UPGRADE; any other value keeps the previous duration.
        switch (level)
        {
            case Utils.POWER_UP_LEVEL.NONE:
                _boostDuration = 5.0f;
                break;
            case Utils.POWER_UP_LEVEL.NORMAL:
                _boostDuration = 5.0f;
                break;
            case Utils.POWER_UP_LEVEL.UPGRADE:
                _boostDuration = 6.0f;
                break;
            case Utils.POWER_UP_LEVEL.SECOND_UPGRADE:
                _boostDuration = 7.0f;
                break;
        }
    }
}
