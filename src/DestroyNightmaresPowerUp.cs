/*
 * Runs a power-up that destroys every nightmare element on screen, freezes the remaining elements
 * for a few seconds, and then cools down before the next use; in the "Shoop" scene a tap opens the
 * buy panel instead. OnInput claims the shared CanUseBoost flag, spawns two particle effects,
 * stops element creation, halts all elements and destroys the nightmares with settings taken from
 * the level. Update counts the 3-second freeze, restores speed and creation and gives the flag
 * back, then counts a 15-second cooldown. The Level setter and RestartPowerUp call SetParameters
 * to turn the level into a multiplier and a flag.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestroyNightmaresPowerUp : PowerUpElement {
    [SerializeField]
    private float _boostDuration = 3;

    public GameObject particle;

    public GameObject freeElementParticle;

    public Material particleMaterial;

    public Color color;

    private bool _usingPowerUp=false;

    private bool _stopCounting =  true;
    private bool _boostExpired =  false;

    private float _actualBoosTime = 0;

    /// <summary>
    /// _loadTime is 15 here, against 10 for the other slots, so a use keeps this slot busy for
    /// about 3 + 15 = 18 seconds.
    /// </summary>
    private float _loadTime =  15;

    private bool _loadingTime  = false;

    /// <summary>
    /// manMultipaler and isManaMulti are filled in by SetParameters and passed to
    /// DestroyWithPowerUp for the upgraded levels.
    /// </summary>
    private int manMultipaler = 1;

    private bool isManaMulti = false;

  
    public override void InitData() {
        powerUpType = Utils.POWER_UP_ELEMENT_TYPE.NIGHTMARE_DESTROY;
        isTouched = false;
        _actualBoosTime = 0;
        _boostDuration = 3;
        base.InitData();
    }

    protected override void Start() {
        base.Start();
        onInput = OnInput;
    }

    /// <summary>
    /// Setting the level through this property updates the multiplier at once; writing the level
    /// field directly keeps the old values until SetParameters runs again, as it does in
    /// RestartPowerUp.
    /// </summary>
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
        if (pause) return;
        base.Update();

        // Runs on the first frame after the freeze time has passed; at END_LEVEL the previous
        // level's speed is used, and creation and CanUseBoost are restored.
        if (_usingPowerUp &&  _boostExpired) {
            List<FreeElement> list = GameManager.GetListElement();

            float speed = LevelManager.GetLevelInfo(LevelManager.actualLevel != Utils.LEVEL.END_LEVEL ? LevelManager.actualLevel : LevelManager.GetPreviousLevel()).ElementMoveSpeed;

            foreach (FreeElement el in list) {
                el.SetSpeed(speed);
            }
            Flow4Gameplay.Instance.StopCreate = false;
            GameManager.GlimmerEmiter.emit = false;

            _usingPowerUp = false;
            StateGPManager.CanUseBoost = true;
        }

        if (_stopCounting) return;

        _actualBoosTime += Time.deltaTime;

        if (_loadingTime) {
            slot._cooldownMask.ChangeColdDown(_actualBoosTime , _loadTime);
        }

        // Relies on _boostDuration (3) staying below _loadTime (15), so the freeze is ended by the
        // branch below before this one can stop the timer.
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
        return "DestroyNightmarePowerUp_Element";
    }

    public void OnInput(OTObject owner) {

        // In the shop scene a tap opens the buy panel for the NightmareDestroy item; when drawing
        // is blocked the CanDrawn check below returns as well, so the power-up does not fire in
        // that scene.
        if (Application.loadedLevelName == "Shoop") {
            if (StateGPManager.CanDrawn()) {
                if (PlayerStatInfo.IsSoundOn) {
                    ShoopManager.SAudioSource.PlayOneShot(ShoopManager.instance.tapSound);
                }
                MenuPowerUpItem item = GameObject.Find("NightmareDestroy").GetComponent<MenuPowerUpItem>();
                ShoopManager.ActualMenuItem = item;
                OT.view.position = ShoopManager.BuyBackground.position;
                StateGPManager.SetCanDrawn(false);
                ShoopManager.SetBuyInfo(item.frameIndex, item.level, item.cost, item.upgradeCost, item.secondUpgradeCost);
                StateGPManager.SetCanDrawn(false);
                return;
            }
        }

        // Each gate must pass: drawing allowed, no freeze running, no cooldown running, and
        // CanUseBoost not taken by another power-up.
        if (!StateGPManager.CanDrawn()) return;
        if (_usingPowerUp) return ;
        if (!_stopCounting) return;
        if (!StateGPManager.CanUseBoost) return;

        GameManager.GlimmerEmiter.emit = true;
        particleMaterial.SetColor("_TintColor" , color);
        StateGPManager.CanUseBoost = false;
        GameObject go = Instantiate(
            particle,
            new Vector3(Random.Range((-Screen.width / 2) , (Screen.width /2)) ,
            Random.Range((-Screen.height/2) , (Screen.height /2)),
            300 ),
            Quaternion.identity
        ) as GameObject;

        GameObject goo = Instantiate(
            particle,
            new Vector3(Random.Range((-Screen.width / 2) , (Screen.width /2)) ,
            Random.Range((-Screen.height/2) , (Screen.height /2)),
            300 ),
            Quaternion.identity
        ) as GameObject;

        goo.GetComponent<ActionParticleTimer>().rotation = 100 ;

        slot._cooldownMask.ChangeColdDown(0 , 1);
        tintColor = Utils.PowerUpUsedColor ;

        Flow4Gameplay.Instance.StopCreate = true;

        List<FreeElement> list = GameManager.GetListElement();

        List<FreeElement> destroy = new List<FreeElement>();

        Vector2 viewPos = GameManager.GetBackground().position;

        // No position test is made here: every nightmare is destroyed wherever it is, and all
        // other elements are only frozen.
        foreach (FreeElement el in list) {
            el.SetSpeed(0);
            if (el.GetElementType() == Utils.FREE_ELEMENT_TYPE.NIGHTMARE) {
                destroy.Add(el);
            }
        }

        foreach (FreeElement de in destroy) {
            // NONE and NORMAL pass 1 and false, the same values SetParameters gives those levels;
            // UPGRADE passes 1 and true, and SECOND_UPGRADE passes 3 and true.
            if(level == Utils.POWER_UP_LEVEL.NONE || level == Utils.POWER_UP_LEVEL.NORMAL) {
                de.DestroyWithPowerUp(freeElementParticle , 1 , false);
            }
            else {
                de.DestroyWithPowerUp(freeElementParticle , manMultipaler , isManaMulti);
            }
        }

        destroy.Clear();

        _usingPowerUp = true;
        _stopCounting = false;
        _boostExpired = false;

        PlaySound();

    }

    /// <summary>
    /// Also calls SetParameters, so the multiplier follows the current level after a restart; the
    /// cooldown mask is then set full, as when loading finishes.
    /// </summary>
    public override void RestartPowerUp() {
        _usingPowerUp = false;
        _boostExpired = false;
        _loadingTime = false;
        _stopCounting = true;

        _actualBoosTime = 0;
        _boostDuration = 3;
        _loadTime = 15;
        SetParameters();

        slot._cooldownMask.ChangeColdDown(10 , 10);

        List<FreeElement> list = GameManager.GetListElement();

        float speed = 1;
        if (LevelManager.actualLevel != Utils.LEVEL.END_LEVEL) {
            speed = LevelManager.GetLevelInfo(LevelManager.actualLevel).ElementMoveSpeed;
        } 
        else {
            speed = LevelManager.GetLevelInfo(LevelManager.GetPreviousLevel()).ElementMoveSpeed;
        }

        foreach (FreeElement el in list) {
            el.SetSpeed(speed);
        }

        Flow4Gameplay.Instance.StopCreate = false;


        if (Application.loadedLevelName == "Dreams") {
            GameManager.GlimmerEmiter.emit = false;
        }


    }

    /// <summary>
    /// A level outside the four cases leaves the previous values in place.
    /// </summary>
    private void SetParameters() {
        switch(level) {
            case Utils.POWER_UP_LEVEL.NONE:
            manMultipaler = 1;
            isManaMulti = false;
            break;
            case Utils.POWER_UP_LEVEL.NORMAL:
            manMultipaler = 1;
            isManaMulti = false;
            break;
            case Utils.POWER_UP_LEVEL.UPGRADE:
            manMultipaler = 1;
            isManaMulti = true;
            break;
            case Utils.POWER_UP_LEVEL.SECOND_UPGRADE:
            manMultipaler = 3;
            isManaMulti = true;
            break;
        }
    }
}
