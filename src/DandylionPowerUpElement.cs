/*
 * Runs a timed mana-multiplier boost from a power-up slot. In gameplay a tap turns on
 * GameManager.IsDandelionMulti for the boost time, and the slot then runs a cooldown before it can
 * be tapped again; in the "Shoop" scene the same tap opens the buy panel instead. OnInput starts
 * the boost and claims the shared StateGPManager.CanUseBoost flag. Update moves one timer through
 * the boost and cooldown phases and gives the flag back. RestartPowerUp returns everything to
 * idle, and the level set through Level decides GameManager.ManaMultiAddValue.
 */
using UnityEngine;

public class DandylionPowerUpElement : PowerUpElement {
    [SerializeField]
    private float _boostDuration = 7f;

    public Color color;

    /// <summary>
    /// _usingPowerUp, _stopCounting and _loadingTime together give the state: idle has
    /// _stopCounting true and _usingPowerUp false, the boost has _usingPowerUp true with counting
    /// on, and the cooldown has _usingPowerUp false with counting on and _loadingTime true.
    /// </summary>
    private bool _usingPowerUp=false;

    private bool _stopCounting =  true;
    private bool _boostExpired =  false;

    private float _actualBoosTime = 0;

    /// <summary>
    /// One timer, _actualBoosTime, serves both phases: it is reset to zero when the boost ends and
    /// then counts up to _loadTime, so a use keeps the slot busy for about 7 + 10 = 17 seconds.
    /// </summary>
    private float _loadTime =  10;

    private bool _loadingTime  = false;

    private bool _endEffectTime = false;

    public override void InitData() {
        powerUpType = Utils.POWER_UP_ELEMENT_TYPE.DANDYLION_MULTI;
        isTouched = false;
        _actualBoosTime = 0;
        // Start calls InitData, so this value replaces whatever was set on the serialized field.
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
            SetParameters();
        }
    }

    protected override void Update() {
        // While paused the method returns before the timer moves, so both phases stop where they
        // are.
        if (pause) return;
        base.Update();

        // _boostExpired is raised once the boost time runs out; this block ends the effect on the next
        // frame and lets another boost be used.
        if (_usingPowerUp &&  _boostExpired) {
            GameManager.IsDandelionMulti = false;
            _usingPowerUp = false;
            GameManager.GlimmerEmiter.emit = false;
            StateGPManager.CanUseBoost = true;
        }

        if (_stopCounting) return;

        _actualBoosTime += Time.deltaTime;

        if (_loadingTime) {
            slot._cooldownMask.ChangeColdDown(_actualBoosTime , _loadTime);
        }

        // This check runs before the boost check and relies on _boostDuration staying below
        // _loadTime: during the boost the timer is reset at the duration mark before it can reach
        // _loadTime.
        if (_actualBoosTime > _loadTime) {
            _loadingTime = false;
            _stopCounting = true;
            _actualBoosTime = 0;
            tintColor = Utils.PowerUpActoveColor ;
        }

        if (_usingPowerUp) {

            if (_actualBoosTime > _boostDuration) {
                _boostExpired = true;
                _actualBoosTime = 0;
                _loadingTime = true;
            }
        }

    }
    protected override string GetTypeName() {
        return "DandylionPowerUp_Element";
    }

    public void OnInput(OTObject owner) {
      

        // In the shop scene a tap only opens the buy panel; when drawing is blocked the CanDrawn
        // check below returns as well, so the boost never starts in that scene.
        if (Application.loadedLevelName == "Shoop") {
            if (StateGPManager.CanDrawn()) {
                if (PlayerStatInfo.IsSoundOn) {
                    ShoopManager.SAudioSource.PlayOneShot(ShoopManager.instance.tapSound);
                }
                MenuPowerUpItem item = GameObject.Find("DandelionDream").GetComponent<MenuPowerUpItem>();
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
        // _stopCounting is false through both the boost and its cooldown, so taps are ignored
        // until the cooldown ends.
        if (!_stopCounting) return;
        if (!StateGPManager.CanUseBoost) return;

        slot._cooldownMask.ChangeColdDown(0 , 1);
        tintColor = Utils.PowerUpUsedColor ;

        // CanUseBoost is shared by the power-ups and is given back in Update when the effect ends,
        // not when the cooldown ends.
        StateGPManager.CanUseBoost = false;


        if (Application.loadedLevelName == "Dreams") {
            GameManager.GlimmerEmiter.emit = true;
            GameManager.SetGlimmerEmiterColor(color);
        }

        GameManager.IsDandelionMulti = true;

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
        _loadTime = 10;
        _endEffectTime = false;

        // Passes equal elapsed and total values, the same ratio the cooldown reaches when loading
        // finishes.
        slot._cooldownMask.ChangeColdDown(10 , 10);


        if (Application.loadedLevelName == "Dreams") {
            GameManager.GlimmerEmiter.emit = false;
        }
        GameManager.IsDandelionMulti = false;

        SetParameters();
    }

    private void SetParameters() {
        // Levels are not applied in the shop scene, so ManaMultiAddValue is only written during
        // play.
        if (Application.loadedLevelName == "Shoop") return;

        switch(level) {
            case Utils.POWER_UP_LEVEL.NONE:
            GameManager.ManaMultiAddValue = 0;
            break;
            case Utils.POWER_UP_LEVEL.NORMAL:
            GameManager.ManaMultiAddValue = 2;
            break;
            case Utils.POWER_UP_LEVEL.UPGRADE:
            GameManager.ManaMultiAddValue = 4;
            break;
            case Utils.POWER_UP_LEVEL.SECOND_UPGRADE:
            GameManager.ManaMultiAddValue = 6;
            break;
        }
    }

}
