/*
 * Provides the shared base for the power-up slots. It holds the level, the owning slot and a pause
 * flag. On Start it runs InitData before the sprite's own start, so subclasses set their type and
 * timers first. Subclasses point onInput at their own handler and use PlaySound for the spell
 * sound.
 */
using UnityEngine;

public abstract class PowerUpElement : OTSprite, IPowerUpElement {
    public Utils.POWER_UP_LEVEL level;

    public PowerUpSlot slot;

    public bool pause;
    #region abstract members
    public Utils.POWER_UP_ELEMENT_TYPE _powerUpType;
    public Utils.POWER_UP_ELEMENT_TYPE powerUpType {
        get {
            return _powerUpType;
        }
        set {
            _powerUpType = value;
        }
    }

    private bool _isTouched;
    public bool isTouched {
        get {
            return _isTouched;
        }
        set {
            _isTouched = value;
        }
    }

    /// <summary>
    /// Subclasses override this to react to level changes; the base setter only stores the value.
    /// </summary>
    public virtual Utils.POWER_UP_LEVEL Level {
        get {
            return level;
        }
        set {
            level = value;
        }
    }

    #endregion

    #region OTSprite Methods
    protected override string GetTypeName() {
        return "PowerUp_Element";
    }

    protected override void Start() {
        InitData();
        base.Start();
    }

    protected override void Update() {
        base.Update();
    }
    #endregion

    #region Abstarct Methods
    public virtual void InitData() {
        // With autoCointainerResize, the size comes from the current frame scaled by the view's
        // size factor when a container is set, and otherwise from the image's pixel size.
        if(autoCointainerResize && spriteContainer != null) {
            size = CurrentFrame().size * OT.view.sizeFactor;
        }
        if(autoCointainerResize && spriteContainer == null) {
            size = new Vector2(image.width, image.height);
        }
        _isTouched = false;
    }

    public virtual void OnInput(OTObject owner) {

    }

    public virtual void PlaySound() {
        AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.SPELL , false);
    }

    public virtual void RestartPowerUp() {

    }
    #endregion

}
