/*
 * A tap during play sets GameManager.IsStrongDream, takes the shared StateGPManager.CanUseBoost
 * lock and starts one timer. Update counts that timer against _boostDuration; when it passes,
 * Update zeroes it and switches to cooldown, and on the next frame clears the flag and releases
 * the lock. The same timer then counts up to _loadTime while feeding the cooldown mask, after
 * which counting stops and the tint returns to the active color. In the shop scene a tap opens the
 * buy screen instead, and the level picks the duration through SetParameters.
 */
using UnityEngine;

/// <summary>
/// Strong-dream power-up: it sets GameManager.IsStrongDream for the boost duration, followed by a
/// 20 second cooldown; it has no time or blur effects.
/// </summary>
public class StrongDreamPowerUpElement : PowerUpElement
{
    public Color color;

    private bool _usingPowerUp = false;
    private bool _boostExpired = false;

    private float _actualBoosTime = 0.0f;
    private float _boostDuration = 4.0f;
    private bool _stopCounting = true;
    private bool _loadingTime = false;
    private float _loadTime = 20.0f;
    private bool _endEffectTime = false;

    // Use this for initialization
    protected override void Start()
    {
        base.Start();
        onInput = OnInput;
    }

    /************************************************************************************/
    public override Utils.POWER_UP_LEVEL Level
    {
        get { return level; }
        set
        {
            level = value;
            // Recomputes the duration at once. Update compares against _boostDuration every frame,
            // so changing the level mid-effect changes when the current run ends.
            SetParameters();
        }
    }
    /************************************************************************************/
    // Update is called once per frame
    protected override void Update()
    {
        // While paused the timer does not advance and base.Update is skipped, so the effect and
        // the cooldown are both frozen.
        if (pause)
            return;

        base.Update();
        // The flag clears on the frame after the timer passes the duration, and the lock on other
        // boosts is released at the same time.
        if (_usingPowerUp && _boostExpired)
        {
            GameManager.IsStrongDream = false;
            _usingPowerUp = false;
            GameManager.GlimmerEmiter.emit = false;
            StateGPManager.CanUseBoost = true;
        }
        // The flag is true from the start and again after each cooldown, until the next accepted
        // tap.
        if (_stopCounting)
            return;
        // Time.deltaTime follows Time.timeScale, so the timer runs in scaled seconds.
        _actualBoosTime += Time.deltaTime;

        if (_loadingTime)
        {
            // Passes the elapsed and total cooldown, for example 10 of 20 halfway through at
            // NORMAL level.
            slot._cooldownMask.ChangeColdDown(_actualBoosTime, _loadTime);
        }
        if (_actualBoosTime > _loadTime)
        {
            _loadingTime = false;
            _stopCounting = true;
            _actualBoosTime = 0.0f;
            // Restoring the active tint marks the element as usable again, and OnInput accepts it
            // because _stopCounting is now true.
            tintColor = Utils.PowerUpActoveColor;
        }
        // The duration check below runs only while active; after expiry the same timer counts the
        // cooldown.
        if (!_usingPowerUp)
            return;

        // At UPGRADE, once the timer exceeds 5 it is zeroed and the cooldown begins; the expiry
        // block above runs on the next frame. Until then the cooldown check above cannot trip,
        // because 5 is below 20.
        if (_actualBoosTime > _boostDuration)
        {
            _boostExpired = true;
            _actualBoosTime = 0.0f;
            _loadingTime = true;
        }
    }
    /************************************************************************************/
    public override void InitData()
    {
        powerUpType = Utils.POWER_UP_ELEMENT_TYPE.STRONG_DREAM;
        isTouched = false;
        _actualBoosTime = 0.0f;
        // InitData always sets 4, and a later RestartPowerUp or Level assignment replaces it with
        // the level's value.
        _boostDuration = 4.0f;
        base.InitData();
    }
    /***********************************************************************************/
    protected override string GetTypeName()
    {
        // This type name is shared by the strong-dream element.
        return "DestroyNightmarePowerUp_Element";
    }
    /***********************************************************************************/
    public void OnInput(OTObject owner)
    {
        if (Application.loadedLevelName.Equals("Shoop"))
        {
            if (StateGPManager.CanDrawn())
            {
                if (PlayerStatInfo.IsSoundOn)
                    ShoopManager.SAudioSource.PlayOneShot(ShoopManager.instance.tapSound);

                // Requires a scene object named StrongDream that carries a MenuPowerUpItem, and
                // the buy screen is filled from its fields.
                MenuPowerUpItem item = GameObject.Find("StrongDream").GetComponent<MenuPowerUpItem>();
                ShoopManager.ActualMenuItem = item;

                OT.view.position = ShoopManager.BuyBackground.position;

                StateGPManager.SetCanDrawn(false);
                ShoopManager.SetBuyInfo(item.frameIndex, item.level, item.cost, item.upgradeCost, item.secondUpgradeCost);
                StateGPManager.SetCanDrawn(false);
            }
        }
        else
        {
            // Rejects taps while input is blocked, while this effect runs, while its cooldown
            // timer is running, or while another boost holds the shared lock.
            if (!StateGPManager.CanDrawn() || _usingPowerUp || !_stopCounting || !StateGPManager.CanUseBoost)
                return;

            // Zero of one holds the mask at its start for the whole effect; real progress is fed
            // only once the cooldown begins.
            slot._cooldownMask.ChangeColdDown(0.0f, 1.0f);
            tintColor = Utils.PowerUpUsedColor;
            StateGPManager.CanUseBoost = false;

            GameManager.IsStrongDream = true;

            GameManager.GlimmerEmiter.emit = true;
            GameManager.SetGlimmerEmiterColor(color);

            _usingPowerUp = true;
            _stopCounting = false;
            _boostExpired = false;
            PlaySound();
        }
    }
    /***********************************************************************************/
    public override void RestartPowerUp()
    {
        _usingPowerUp = false;
        _boostExpired = false;
        _actualBoosTime = 0.0f;
        _loadingTime = false;
        _stopCounting = true;
        _loadTime = 20.0f;
        _endEffectTime = false;
        // Elapsed equals total, the same ratio the cooldown reaches at its end.
        slot._cooldownMask.ChangeColdDown(10.0f, 10.0f);
        if (Application.loadedLevelName.Equals("Dreams"))
        {
            GameManager.GlimmerEmiter.emit = false;
        }
        // Runs last so the level's duration overrides whatever InitData set.
        SetParameters();
    }
    /***********************************************************************************/
    private void SetParameters()
    {
        // The upgrade level lengthens the effect from 4 to 6 seconds.
        switch (level)
        {
            case Utils.POWER_UP_LEVEL.NONE:
                _boostDuration = 4.0f;
                break;
            case Utils.POWER_UP_LEVEL.NORMAL:
                _boostDuration = 4.0f;
                break;
            case Utils.POWER_UP_LEVEL.UPGRADE:
                _boostDuration = 5.0f;
                break;
            case Utils.POWER_UP_LEVEL.SECOND_UPGRADE:
                _boostDuration = 6.0f;
                break;
        }
    }
}
