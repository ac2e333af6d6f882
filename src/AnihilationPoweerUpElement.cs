/*
 * Runs a tap power-up that clears the board. A tap freezes every free element, destroys all but
 * NIGHTMARE ones, halts spawning and lights the glimmer emitter for a 3 s boost. Update then
 * restores speeds, and a 25 s recharge runs before another tap is accepted. The state lives in a
 * few flags and one shared counter, _actualBoosTime, which times first the boost and then the
 * recharge. OnInput starts the cycle, Update advances it and RestartPowerUp forces it back to
 * idle, while setting Level reruns SetParameters to pick the mana arguments used on destruction.
 */
using UnityEngine;
using System.Collections.Generic;


public class AnihilationPoweerUpElement : PowerUpElement {

    #region variables
    public GameObject particle;
    public GameObject freeElementParticle;
    public Material particleMaterial;
    private bool _usingPowerUp = false;
    bool _boostExpired = false;
    /// <summary>
    /// True only while idle. Update returns before touching the counter, and OnInput refuses a tap
    /// unless this is true, so no second use can start during the boost or the recharge.
    /// </summary>
    private bool _stopCounting = true;
    /// <summary>
    /// Set for the recharge phase only, so the cooldown mask follows the counter during the
    /// recharge and not during the boost.
    /// </summary>
    private bool _loadingTime = false;
    private float _boostDuration = 3f;
    /// <summary>
    /// Shared timer: seconds into the boost while _usingPowerUp is set, then seconds into the
    /// recharge; it is reset to 0 at each phase change.
    /// </summary>
    private float _actualBoosTime = 0f; 
    private float _loadTime = 25f;
    /// <summary>
    /// Chosen by SetParameters from level, and passed to DestroyWithPowerUp only for levels above
    /// NORMAL.
    /// </summary>
    int manMultipaler = 1;
    bool isManaMulti = false;
    /// <summary>
    /// Scratch list reused on every tap; it is filled and cleared within one OnInput call.
    /// </summary>
    List<FreeElement> _toRemove = new List<FreeElement>();
    public Color color;

    #endregion


    #region properties
    public override Utils.POWER_UP_LEVEL Level
    {
        get { return level; }
        set 
        { 
            // The field is stored first because SetParameters switches on the value just written.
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

   	/// <summary>
   	/// Timeline: after the tap, _actualBoosTime counts up to 3 s. Then _boostExpired is set, the counter
   	/// resets and the recharge starts. The next frame restores speeds and spawning, and the counter
   	/// runs 25 s more before the power-up is usable again.
   	/// </summary>
   	protected override void Update () {
        if (pause) return;

        base.Update();

        // Runs on the frame after the 3 s check below sets _boostExpired. Speeds come from the
        // current level's info, or from the previous level's when actualLevel is END_LEVEL.
        // Clearing _usingPowerUp here also keeps the 3 s check from firing during the recharge.
        if (_usingPowerUp && _boostExpired)
        {
            List<FreeElement> list = GameManager.GetListElement();
            
            float levelmoveSpeed = LevelManager.GetLevelInfo(LevelManager.actualLevel != Utils.LEVEL.END_LEVEL ? LevelManager.actualLevel : LevelManager.GetPreviousLevel()).ElementMoveSpeed;
            foreach (FreeElement element in list)
            {              
                element.SetSpeed(levelmoveSpeed);
            }


            Flow4Gameplay.Instance.StopCreate = false;
            GameManager.GlimmerEmiter.emit = false;
            _usingPowerUp = false;
            StateGPManager.CanUseBoost = true;

        }

        if (_stopCounting) return;

        _actualBoosTime += Time.deltaTime;

        if (_loadingTime)
        {            
            slot._cooldownMask.ChangeColdDown(_actualBoosTime, _loadTime);
        }

        // Only reachable during the recharge, because the boost run resets the counter at 3 s,
        // long before 25.
        if (_actualBoosTime > _loadTime)
        {
            _loadingTime = false;
            _stopCounting = true;
            _actualBoosTime = 0f;
            this.tintColor = Utils.PowerUpActoveColor;
        }


        // Past this point only the boost phase runs. During the recharge _usingPowerUp is false,
        // so the counter is not reset every 3 s.
        if (!_usingPowerUp) return;

        // Once the counter passes 3 s it restarts from 0 as the recharge timer, so a full cycle
        // lasts a little over 3 + 25 = 28 s.
        if (_actualBoosTime > _boostDuration)
        {
            _boostExpired = true;
            _actualBoosTime = 0f;
            _loadingTime = true;
        }
    }

    public override void InitData()
    {
        this.powerUpType = Utils.POWER_UP_ELEMENT_TYPE.ANIHILATION;
        this.isTouched = false;
        // Clears the timer and restores the 3 s duration before the base class initialises.
        _actualBoosTime = 0;
        _boostDuration = 3f;
        base.InitData();
    }

    protected override string GetTypeName()
    {
        return "AnihilationPowerUp_Element";
    }

    public void OnInput(OTObject owner)
    {
		// In the shop scene a tap opens the purchase screen for the matching menu item instead of
		// firing the power-up.
		if (Application.loadedLevelName == "Shoop" && StateGPManager.CanDrawn())
		{
			if(PlayerStatInfo.IsSoundOn)
			{
				ShoopManager.SAudioSource.PlayOneShot(ShoopManager.instance.tapSound);
			}
			MenuPowerUpItem menu = GameObject.Find("AnihilationUpItem").GetComponent<MenuPowerUpItem>();
			ShoopManager.ActualMenuItem = menu;
			OT.view.position = ShoopManager.BuyBackground.position;
			StateGPManager.SetCanDrawn(false);
			ShoopManager.SetBuyInfo(menu.frameIndex,menu.level,menu.cost,menu.upgradeCost,menu.secondUpgradeCost);
			StateGPManager.SetCanDrawn(false);
			return;
			

		}

        // A tap is ignored while the boost runs, during the recharge (_stopCounting false), or
        // while any boost has cleared CanUseBoost.
        if (!StateGPManager.CanDrawn() || _usingPowerUp || !_stopCounting || !StateGPManager.CanUseBoost) return;

        GameManager.GlimmerEmiter.emit = true;
        GameManager.SetGlimmerEmiterColor(color);
        // Cleared here and set back by Update when the boost ends, so other boosts wait until
        // then.
        StateGPManager.CanUseBoost = false;

        // Two effects are placed at random integer positions with x in [-width/2, width/2) and y
        // likewise, at z 300; the second gets rotation 100.
        GameObject particles = Object.Instantiate(particle, new Vector3(Random.Range(-Screen.width / 2, Screen.width / 2), Random.Range(-Screen.height / 2, Screen.height / 2), 300), Quaternion.identity) as GameObject;
        GameObject particles2 = Object.Instantiate(particle, new Vector3(Random.Range(-Screen.width / 2, Screen.width / 2), Random.Range(-Screen.height / 2, Screen.height / 2), 300), Quaternion.identity) as GameObject;
        particles2.GetComponent<ActionParticleTimer>().rotation = 100f;
        // Shows zero progress out of 1 at the start, before the recharge drives the mask in
        // Update.
        slot._cooldownMask.ChangeColdDown(0.0f, 1.0f);
        this.tintColor = Utils.PowerUpUsedColor;

        
        Flow4Gameplay.Instance.StopCreate = true;


        // Every element is frozen, but only non-NIGHTMARE ones are gathered; NIGHTMARE elements
        // stay on screen, frozen until Update restores speeds. Targets are destroyed in a second
        // pass, so the loop over the manager's list does not run during the destroy calls.
        List<FreeElement> list = GameManager.GetListElement();

        foreach (FreeElement element in list)
        {
           element.SetSpeed(0);

            if (element.GetElementType() != Utils.FREE_ELEMENT_TYPE.NIGHTMARE)
            {
                _toRemove.Add(element);
            }

        }
        foreach (FreeElement element in _toRemove)
        {
            // NONE and NORMAL pass multiplier 1 without the mana flag. UPGRADE passes 1 with the
            // flag, and SECOND_UPGRADE passes 3 with it.
            if (this.level == Utils.POWER_UP_LEVEL.NONE || this.level == Utils.POWER_UP_LEVEL.NORMAL)
            {
                element.DestroyWithPowerUp(freeElementParticle, 1, false);
            }
            else
            {
                element.DestroyWithPowerUp(freeElementParticle, manMultipaler, isManaMulti);

            }
        }
        _toRemove.Clear();
        // Starting the counter with _usingPowerUp set makes Update time the 3 s boost.
        _usingPowerUp = true;
        _stopCounting = false;
        _boostExpired = false;

        PlaySound();
    }

    public override void RestartPowerUp()
    {
        // Returns every flag and timer to the idle state, then undoes the freeze and the spawn
        // halt left by a tap.
        _usingPowerUp = false;
        _boostExpired = false;
        _loadingTime = false;
        _stopCounting = true;
        _actualBoosTime = 0f;
        _boostDuration = 3f;
        _loadTime = 25f;
        // Passes equal elapsed and total values.
        slot._cooldownMask.ChangeColdDown(10.0f, 10.0f);
        SetParameters();

        List<FreeElement> list = GameManager.GetListElement();
        float levelmoveSpeed = 1.0f;
        
        if (LevelManager.actualLevel != Utils.LEVEL.END_LEVEL)
        {
            levelmoveSpeed = LevelManager.GetLevelInfo(LevelManager.actualLevel).ElementMoveSpeed;
        }else
        {
            levelmoveSpeed = LevelManager.GetLevelInfo(LevelManager.GetPreviousLevel()).ElementMoveSpeed;
        }
        
        foreach (FreeElement element in list)
        {
           

            element.SetSpeed(levelmoveSpeed);
        }

        Flow4Gameplay.Instance.StopCreate = false;
        // The glimmer emitter is switched off here only in the Dreams scene.
        if (Application.loadedLevelName == "Dreams")
        {
            GameManager.GlimmerEmiter.emit = false;
        }
    }

    private void SetParameters()
    {
        // A level outside these four cases leaves the previous values in place.
        switch (level)
        {
            case Utils.POWER_UP_LEVEL.NONE:
                manMultipaler = 1;
                isManaMulti = false;
                break;
            case Utils.POWER_UP_LEVEL.NORMAL:
                manMultipaler = 1;
                isManaMulti=false;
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

    #endregion
}
