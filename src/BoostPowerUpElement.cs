/*
 * Runs a hold-to-speed-up power-up. While input reaches OnInput, game time scale ramps toward
 * boostMotionValue and a motion blur fades in. Once the mouse button is released, Update ramps the
 * time scale back to 1, fades the blur and then disables it. Three flags hand control between the
 * two methods, and RestartPowerUp snaps everything back to normal speed.
 */
using UnityEngine;


public class BoostPowerUpElement : PowerUpElement {

    #region variables
    private bool _usingPowerUp = false;
    bool _boostExpired = false;
    bool _endEffectTime = false;
    
    public float boostMotionValue = 3f;
    

    private float _animSpeed = 4f;
    private float _blurSpeed = 0.8f;
    #endregion


    #region methods
    protected override void Start()
    {
        base.Start();
        onInput = new OTObject.ObjectDelegate(OnInput);
    }

   protected override void Update () {

        // Release is detected just below, so this hand-over happens on the frame after the button
        // goes up.
        if (_usingPowerUp &&_boostExpired)
        {
            _usingPowerUp = false;
            _endEffectTime = true;
        }
        if (!Input.GetMouseButton(0))
        {
            _boostExpired = true;
        }

        if (GameManager.instance != null)
        {
            if (_boostExpired && _endEffectTime)
            {
                // Time.deltaTime is scaled by Time.timeScale, so the ramp speeds up at high scale:
                // at scale 3 and 60 fps, deltaTime is 0.05 and the scale drops by 4 × 0.05 = 0.2
                // per frame.
                if (Time.timeScale > 1f)
                {
                    Time.timeScale -= _animSpeed * Time.deltaTime;

                    if (GameManager.instance.mblure.blurAmount > 0f)
                    {
                        GameManager.instance.mblure.blurAmount -= _blurSpeed * Time.deltaTime;
                    }
                    
                }
                else
                {
                    // Reset to 0.73, the ceiling OnInput ramps toward, while the blur component is
                    // switched off.
                    Time.timeScale = 1f;
                    GameManager.instance.mblure.blurAmount = 0.73f;
                    GameManager.instance.mblure.enabled = false;
                    _endEffectTime = false;
                }
                
            }
        }
        base.Update();
    }

    public override void InitData()
    {
        this.powerUpType = Utils.POWER_UP_ELEMENT_TYPE.BOOST;
        this.isTouched = false;
        base.InitData();
    }

    protected override string GetTypeName()
    {
        return "BootsPowerUp_Element";
    }

    public void OnInput(OTObject owner)
    {
        if (Application.loadedLevelName == "Shoop")
        {
            return;
        }
        StateGPManager.SetCanDrawn(false);
        // The scale rises by one step per call, so the boost builds up over successive calls and
        // can pass boostMotionValue by up to one step.
        if (Time.timeScale < boostMotionValue)
        {
            Time.timeScale += _animSpeed * Time.deltaTime;
        }
        if (!GameManager.instance.mblure.enabled)
        {
            GameManager.instance.mblure.enabled = true;
            GameManager.instance.mblure.blurAmount = 0f;
        }
        if (GameManager.instance.mblure.blurAmount < 0.73)
        {
            GameManager.instance.mblure.blurAmount += _blurSpeed * Time.deltaTime;
        }


        _usingPowerUp = true;
        _boostExpired = false;
    }

    public override void RestartPowerUp()
    {

        _boostExpired = false;
        _endEffectTime = false;
        Time.timeScale = 1f;
        GameManager.instance.mblure.blurAmount = 0.73f;
        GameManager.instance.mblure.enabled = false;

    }

    #endregion

}
