/*
 * Runs a timed mana multiplier button: a tap switches LineManager's multiplier on and starts one
 * counter, which Update advances on each unpaused frame. Once the counter passes 7 seconds, the
 * boost is marked expired, the counter restarts from 0 and the slot mask fills toward 15 seconds.
 * On the next frame the multiplier goes off and the shared StateGPManager.CanUseBoost flag is
 * handed back. A new tap is accepted only after the cooldown ends, so one use spans about 22
 * seconds.
 */
using UnityEngine;

/// <summary>
/// While the boost runs, LineManager applies the mana multiplier; the boost lasts 7 seconds and the
/// cooldown 15.
/// </summary>
public class ManaMultiplayerPowerUpElement : PowerUpElement {

    /// <summary>
    /// Length of the active phase in seconds; InitData and RestartPowerUp set it back to 7 whatever
    /// the Inspector held.
    /// </summary>
    [SerializeField]
    private float _boostDuration = 7f;

    public Color color;

    private bool _usingPowerUp=false;

    /// <summary>
    /// OnInput accepts a tap only while this is true, and Update skips all timing while it is set.
    /// </summary>
    private bool _stopCounting =  true;
    private bool _boostExpired =  false;

    /// <summary>
    /// One counter serves both phases and is reset to 0 at the end of each.
    /// </summary>
    private float _actualBoosTime = 0;

    private float _loadTime =  15;

    private bool _loadingTime  = false;

    private bool _endEffectTime = false;

    public override void InitData() {
        powerUpType = Utils.POWER_UP_ELEMENT_TYPE.MANA_MULTI;
        isTouched = false;
        _actualBoosTime = 0;
        _boostDuration = 7f;
        base.InitData();
    }

    protected override void Start() {
        base.Start();
        onInput = OnInput;
    }

    public override Utils.POWER_UP_LEVEL Level {
        get {
            return level;
        }
        set {
            level = value;
            // Setting Level pushes the new multiplier value into LineManager at once, even while a
            // boost runs.
            SetParameters();
        }
    }

    protected override void Update() {
        // While paused, neither the counter nor the expiry block runs, so a pause lengthens the
        // boost or cooldown by the time spent paused.
        if (pause) return;
        base.Update();

        // Turning the multiplier off here ends the effect one frame after the 7-second boost.
        if (_usingPowerUp &&  _boostExpired) {
            LineManager.ManaMultiplayer(false);
            _usingPowerUp = false;
            GameManager.GlimmerEmiter.emit = false;
            StateGPManager.CanUseBoost = true;
        }

        if (_stopCounting) return;

        _actualBoosTime += Time.deltaTime;

        if (_loadingTime) {
            slot._cooldownMask.ChangeColdDown(_actualBoosTime , _loadTime);
        }

        // This is reached only in cooldown, because the counter is reset at 7 seconds, before it
        // can pass 15. At 60 fps it passes 15 after about 900 frames, and the tint returns to the
        // ready colour.
        if (_actualBoosTime > _loadTime) {
            _loadingTime = false;
            _stopCounting = true;
            _actualBoosTime = 0;
            tintColor = Utils.PowerUpActoveColor ;
        }

        if (_usingPowerUp) {

            if (_actualBoosTime > _boostDuration) {
                _boostExpired = true;
                // Any overshoot is dropped: a frame that ends at 7.01 starts the cooldown at 0,
                // not at 0.01.
                _actualBoosTime = 0;
                _loadingTime = true;
            }
        }

    }
    protected override string GetTypeName() {
        return "ManaMultiplayerPowerUp_Element";
    }

    public void OnInput(OTObject owner) {
       
        if (Application.loadedLevelName == "Shoop") {
            // If CanDrawn is false in the shop, the code falls through to the guard below and
            // returns, so no boost starts there.
            if (StateGPManager.CanDrawn()) {
                if (PlayerStatInfo.IsSoundOn) {
                    ShoopManager.SAudioSource.PlayOneShot(ShoopManager.instance.tapSound);
                }
                MenuPowerUpItem item = GameObject.Find("ManaMultiplayer").GetComponent<MenuPowerUpItem>();
                ShoopManager.ActualMenuItem = item;
                OT.view.position = ShoopManager.BuyBackground.position;
                // From here on, every tap returns at the CanDrawn checks until that flag is set
                // true again.
                StateGPManager.SetCanDrawn(false);
                ShoopManager.SetBuyInfo(item.frameIndex, item.level, item.cost, item.upgradeCost, item.secondUpgradeCost);
                StateGPManager.SetCanDrawn(false);
                return;
            }
        }

        if (!StateGPManager.CanDrawn()) return;
        if (_usingPowerUp) return ;
        if (!_stopCounting) return;
        if (!StateGPManager.CanUseBoost) return;

        // The mask is put at 0 of 1 on a tap, and Update redraws it only once cooldown begins.
        slot._cooldownMask.ChangeColdDown(0 , 1);
        tintColor = Utils.PowerUpUsedColor ;

        StateGPManager.CanUseBoost = false;


        // The glimmer effect is shown only in the Dreams scene; the multiplier is switched on in
        // every scene.
        if (Application.loadedLevelName == "Dreams") {
            GameManager.GlimmerEmiter.emit = true;
            GameManager.SetGlimmerEmiterColor(color);
        }

        LineManager.ManaMultiplayer(true);

        _usingPowerUp = true;
        _stopCounting = false;
        _boostExpired = false;

        PlaySound();

    }

    public override void RestartPowerUp() {

        _usingPowerUp = false;
        _boostExpired = false;
        _actualBoosTime = 0;
        _boostDuration = 7f;
        _loadingTime = false;
        _stopCounting = true;
        _loadTime = 15;
        _endEffectTime = false;

        slot._cooldownMask.ChangeColdDown(10 , 10);


        // As in OnInput, the glimmer is Dreams only; the multiplier is switched off in every scene.
        if (Application.loadedLevelName == "Dreams") {
            GameManager.GlimmerEmiter.emit = false;
        }
        LineManager.ManaMultiplayer(false);

        // SetParameters runs last, so the value matches the current level after a restart.
        SetParameters();
    }

    /// <summary>
    /// The level maps straight to the multiplier value: NONE 0, NORMAL 1, UPGRADE 2, SECOND_UPGRADE
    /// 3. The shop is skipped because there is no gameplay to affect.
    /// </summary>
    private void SetParameters() {
        if (Application.loadedLevelName == "Shoop") return;

        // A level outside these four cases leaves LineManager's value unchanged.
        switch(level) {
            case Utils.POWER_UP_LEVEL.NONE:
            LineManager.SetManaMultiValue(0);
            break;
            case Utils.POWER_UP_LEVEL.NORMAL:
            LineManager.SetManaMultiValue(1);
            break;
            case Utils.POWER_UP_LEVEL.UPGRADE:
            LineManager.SetManaMultiValue(2);
            break;
            case Utils.POWER_UP_LEVEL.SECOND_UPGRADE:
            LineManager.SetManaMultiValue(3);
            break;
        }
    }

}
