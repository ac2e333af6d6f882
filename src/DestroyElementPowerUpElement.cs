/*
 * Runs a power-up that clears ordinary elements from the lower part of the play area, freezes the
 * rest for a few seconds, and then cools down before the next use; in the "Shoop" scene a tap
 * opens the buy panel instead. OnInput claims the shared CanUseBoost flag, spawns two particle
 * effects, stops element creation, sets every element's speed to zero and destroys the
 * non-nightmare ones below a line. Update counts the 3-second freeze, restores the level's element
 * speed and creation, gives the flag back, then counts the 10-second cooldown. RestartPowerUp
 * undoes the freeze and returns to idle.
 */
using UnityEngine;
using System.Collections.Generic;

public class DestroyElementPowerUpElement : PowerUpElement {
    [SerializeField]
    private float _boostDuration = 3f;

    public GameObject particle;

    public GameObject freeElementParticle;

    public Material particleMaterial;

    public Color color;

    private bool _usingPowerUp =  false;

    private bool _stopCounting =  true;
    private bool _boostExpired =  false;

    private float _actualBoosTime = 0;

    private float _loadTime =  10;

    private bool _loadingTime  = false;

    public override void InitData() {
        powerUpType = Utils.POWER_UP_ELEMENT_TYPE.DESTROY_ELE;
        isTouched = false;
        _actualBoosTime = 0;
        // Start calls InitData, so the serialized value is replaced by 3 seconds.
        _boostDuration = 3f;
        base.InitData();
    }

    protected override void Start() {
        base.Start();
        onInput = OnInput;
    }

    protected override void Update() {
        if (pause) return;
        base.Update();

        // As in RestartPowerUp, the previous level's speed is used at END_LEVEL.
        if (_usingPowerUp &&  _boostExpired) {
            // Runs on the first frame after the freeze time has passed; every element currently
            // listed gets the level speed back and element creation resumes.
            List<FreeElement> list = GameManager.GetListElement();

            float speed = LevelManager.GetLevelInfo(LevelManager.actualLevel != Utils.LEVEL.END_LEVEL ? LevelManager.actualLevel : LevelManager.GetPreviousLevel()).ElementMoveSpeed;

            foreach (FreeElement el in list) {
                el.SetSpeed(speed);
            }
            Flow4Gameplay.Instance.StopCreate = false;
            _usingPowerUp = false;
            GameManager.GlimmerEmiter.emit = false;
            StateGPManager.CanUseBoost = true;
        }

        if (_stopCounting) return;

        _actualBoosTime += Time.deltaTime;

        if (_loadingTime) {
            slot._cooldownMask.ChangeColdDown(_actualBoosTime , _loadTime);
        }

        // As with the boost timer, _boostDuration of 3 must stay below _loadTime of 10 so the
        // freeze is ended by the branch below before this one stops the timer.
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
        return "DestroyElementPowerUp_Element";
    }

    public void OnInput(OTObject owner) {

        if (Application.loadedLevelName == "Shoop") {
            if (StateGPManager.CanDrawn()) {
                if (PlayerStatInfo.IsSoundOn) {
                    ShoopManager.SAudioSource.PlayOneShot(ShoopManager.instance.tapSound);
                }
                MenuPowerUpItem item = GameObject.Find("DestroyElement").GetComponent<MenuPowerUpItem>();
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
        // _stopCounting stays false through the freeze and the cooldown, so repeated taps are
        // ignored until the timer stops.
        if (!_stopCounting) return;
        if (!StateGPManager.CanUseBoost) return;

        GameManager.GlimmerEmiter.emit = true;
        particleMaterial.SetColor("_TintColor" , color);
        StateGPManager.CanUseBoost = false;
        // Both particles land at a random point within half a screen width and half a screen
        // height of the origin, at depth 300; the second one gets a rotation of 100 on its
        // ActionParticleTimer.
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

        // Stopping creation keeps new elements from appearing during the freeze; Update or
        // RestartPowerUp turns it back on.
        Flow4Gameplay.Instance.StopCreate = true;

        List<FreeElement> list = GameManager.GetListElement();

        List<FreeElement> destroy = new List<FreeElement>();

        // The cut-off line is the background position plus a fifth of its size: with the
        // background at y 0 and height 600 the line is y 120, and every non-nightmare element with
        // y below 120 is destroyed.
        Vector2 viewPos = GameManager.GetBackground().position + (GameManager.GetBackground().size / 5);

        // Every element is frozen, including nightmares and elements above the line, which stay
        // still until the freeze ends.
        foreach (FreeElement el in list) {
            el.SetSpeed(0);
            if (el.GetElementType() != Utils.FREE_ELEMENT_TYPE.NIGHTMARE) {
                if (el.position.y < viewPos.y) {
                    destroy.Add(el);
                }
            }
        }

        // Targets are collected first and destroyed in a second loop, so nothing is destroyed
        // while GetListElement's list is being iterated.
        foreach (FreeElement de in destroy) {
            de.DestroyWithPowerUp(freeElementParticle , 1 , false);
        }

        destroy.Clear();

        _usingPowerUp = true;
        _stopCounting = false;
        _boostExpired = false;

        PlaySound();

    }

    public override void RestartPowerUp() {
        _usingPowerUp = false;
        _boostExpired = false;
        _loadingTime = false;
        _stopCounting = true;

        _actualBoosTime = 0;
        _boostDuration = 3f;
        _loadTime = 10;

        slot._cooldownMask.ChangeColdDown(10 , 10);

        List<FreeElement> list = GameManager.GetListElement();

        // At END_LEVEL the previous level's speed is used; the starting value of 1 is overwritten
        // on both branches.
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


        // Glimmer is switched off here only in the Dreams scene, while OnInput switches it on in
        // every scene.
        if (Application.loadedLevelName == "Dreams") {
            GameManager.GlimmerEmiter.emit = false;
        }


    }



}
