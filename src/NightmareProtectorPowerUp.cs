/*
 * Runs a timed nightmare shield button: a tap sets Flow4Gameplay.Instance.IsNightmareProtector,
 * turns on the glimmer emitter and starts one counter that Update advances on each unpaused frame.
 * When the counter passes the level's boost length, it restarts from 0 for a 15-second cooldown
 * drawn on the slot mask. On the next frame the shield drops and StateGPManager.CanUseBoost is
 * freed for other power-ups. The Level setter and RestartPowerUp set the boost length through
 * SetParameters, and in the shop scene a tap opens the purchase panel instead.
 */
using UnityEngine;

/// <summary>
/// Shields against nightmares while the boost runs; a higher level lengthens the shield, not its
/// strength.
/// </summary>
public class NightmareProtectorPowerUp : PowerUpElement {
    [SerializeField]
    private float _boostDuration = 4f;

    public Color color;

    private bool _usingPowerUp=false;

    private bool _stopCounting =  true;
    private bool _boostExpired =  false;

    private float _actualBoosTime = 0;

    /// <summary>
    /// The cooldown stays above the longest boost of 6 seconds, so the cooldown-end check in Update
    /// never fires while the shield is up.
    /// </summary>
    private float _loadTime =  15;

    private bool _loadingTime  = false;

    private bool _endEffectTime = false;

    public override void InitData() {
        powerUpType = Utils.POWER_UP_ELEMENT_TYPE.NIGHTMARE_PROTECTOR;
        isTouched = false;
        _actualBoosTime = 0;
        // InitData sets 4 seconds whatever the level; the Level setter and RestartPowerUp then
        // apply the level-based length.
        _boostDuration = 4f;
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
            // A level change during a boost alters the length the running shield is measured
            // against: moving from NORMAL to SECOND_UPGRADE at 4.5 seconds lets the shield run on
            // to 6.
            SetParameters();
        }
    }

    protected override void Update() {
        if (pause) return;
        base.Update();

        // The shield drops one frame after the boost ends, together with the emitter and the
        // shared boost flag.
        if (_usingPowerUp &&  _boostExpired) {
            Flow4Gameplay.Instance.IsNightmareProtector = false;
            _usingPowerUp = false;
            GameManager.GlimmerEmiter.emit = false;
            StateGPManager.CanUseBoost = true;
        }

        if (_stopCounting) return;

        // At SECOND_UPGRADE the shield holds for just over 6 seconds, then the cooldown runs for
        // just over 15, so the next tap is accepted about 21 seconds after the last.
        _actualBoosTime += Time.deltaTime;

        if (_loadingTime) {
            slot._cooldownMask.ChangeColdDown(_actualBoosTime , _loadTime);
        }

        if (_actualBoosTime > _loadTime) {
            _loadingTime = false;
            _stopCounting = true;
            _actualBoosTime = 0;
            tintColor = Utils.PowerUpActoveColor ;
        }

        if (_usingPowerUp) {

            if (_actualBoosTime > _boostDuration) {
                _boostExpired = true;
                // The counter restarts from 0 for the cooldown, and any time past the boost length
                // is dropped.
                _actualBoosTime = 0;
                _loadingTime = true;
            }
        }
    }

    protected override string GetTypeName() {
        return "NightmareProtectorPowerUp_Element";
    }

    public void OnInput(OTObject owner) {
       
        if (Application.loadedLevelName == "Shoop") {
            // If CanDrawn is false in the shop, the code falls through to the guards below and
            // returns, so the shield is never raised there.
            if (StateGPManager.CanDrawn()) {
                if (PlayerStatInfo.IsSoundOn) {
                    ShoopManager.SAudioSource.PlayOneShot(ShoopManager.instance.tapSound);
                }
                MenuPowerUpItem item = GameObject.Find("NightmareProtector").GetComponent<MenuPowerUpItem>();
                ShoopManager.ActualMenuItem = item;
                OT.view.position = ShoopManager.BuyBackground.position;
                StateGPManager.SetCanDrawn(false);
                ShoopManager.SetBuyInfo(item.frameIndex, item.level, item.cost, item.upgradeCost, item.secondUpgradeCost);
                StateGPManager.SetCanDrawn(false);
                return;
            }
        }

        if (!StateGPManager.CanDrawn()) return;
        if (_usingPowerUp) return ;
        if (!_stopCounting) return;
        // CanUseBoost is shared by all power-up buttons, so the shield cannot start while another
        // boost holds it.
        if (!StateGPManager.CanUseBoost) return;

        slot._cooldownMask.ChangeColdDown(0 , 1);
        tintColor = Utils.PowerUpUsedColor ;

        StateGPManager.CanUseBoost = false;

        // Unlike the mana power-ups, the emitter is turned on here in every scene, not only in
        // Dreams.
        GameManager.GlimmerEmiter.emit = true;
        GameManager.SetGlimmerEmiterColor(color);

        _usingPowerUp = true;
        _stopCounting = false;
        _boostExpired = false;

        Flow4Gameplay.Instance.IsNightmareProtector = true;

        PlaySound();

    }

    public override void RestartPowerUp() {

        _usingPowerUp = false;
        _boostExpired = false;
        _actualBoosTime = 0;
        _loadingTime = false;
        _stopCounting = true;
        _loadTime = 15;
        _endEffectTime = false;
        // The shield is cleared here directly, because with _usingPowerUp reset above, Update
        // never reaches its own clean-up block.
        Flow4Gameplay.Instance.IsNightmareProtector = false;

        slot._cooldownMask.ChangeColdDown(10 , 10);


        if (Application.loadedLevelName == "Dreams") {
            GameManager.GlimmerEmiter.emit = false;
        }

        // _boostDuration is not reset here; SetParameters sets it from the level: 4 seconds up to
        // NORMAL, 5 at UPGRADE, 6 at SECOND_UPGRADE.
        SetParameters();
    }

    /// <summary>
    /// A level outside the four cases leaves the current length unchanged, since the switch has no
    /// default.
    /// </summary>
    private void SetParameters() {
        switch(level) {
            case Utils.POWER_UP_LEVEL.NONE:
            _boostDuration = 4f;
            break;
            case Utils.POWER_UP_LEVEL.NORMAL:
            _boostDuration = 4f;
            break;
            case Utils.POWER_UP_LEVEL.UPGRADE:
            _boostDuration = 5f;
            break;
            case Utils.POWER_UP_LEVEL.SECOND_UPGRADE:
            _boostDuration = 6f;
            break;
        }
    }

}
