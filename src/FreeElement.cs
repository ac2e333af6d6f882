/*
 * A falling, rotating sprite the player picks by touching its child object, with several ways to
 * be destroyed. RegisterInputs hooks the child's input and this object's collision callbacks, and
 * Awake then records the starting size and collider radii. Each frame Update either runs a
 * timed-destruction countdown or moves the element down, rotates it, plays the grow/shrink tween
 * and destroys it once it leaves the view. Every destruction path sets isDestroy, turns off
 * collision and input, and ends in Destroy, which unregisters the element from GameManager and
 * deactivates it. Reset and ResetData put the flags, collider radii and animation back to their
 * starting state.
 */
using UnityEngine;

public class FreeElement : OTAnimatingSprite, IElement, IFreeElement
{

    public OTObject.ObjectDelegate fingerSecondCollision;

    /// <summary>
    /// Length of the timed destruction in seconds. DestroyOnTime overwrites it, and at half of it
    /// Update stops the good particle.
    /// </summary>
    float _timeToDestry = 1.0f;
    /// <summary>
    /// Base size for the touch tween: the grow phase starts from it and the shrink phase returns to
    /// it. Awake fills it from size, and SetSize replaces it with a screen-scaled value.
    /// </summary>
    Vector2 _orginalSize = Vector2.zero;

    int _healthPoint;

    /// <summary>
    /// Already scaled to screen height by SetSpeed. Move turns it into 130 units per second per
    /// unit of speed.
    /// </summary>
    public float _speedElement;

    float _rotationSpeed;

    public float _oldRotateSpeed;

    /// <summary>
    /// Seconds counted since DestroyOnTime started. Reset sets it back to zero.
    /// </summary>
    float _actualTimeToDestroy;

    bool _isTouched;

    bool _isMoving;

    bool _isDestroy;
    bool _isPause;
    /// <summary>
    /// The child's registerInput value captured in Awake, which ResetData restores.
    /// </summary>
    bool _registerInputChildEl;
    bool _isTimeDestroy;
    /// <summary>
    /// Makes the halfway particle stop happen once per timed destruction.
    /// </summary>
    bool _ishalfTimeToEmitParticle;

    bool _isLineDestroy;

    protected bool shouldDisable;
    /// <summary>
    /// Set once a power-up particle has been sent at this element. It stops Move, and it makes
    /// Destroy report the element type to GameManager.
    /// </summary>
    protected bool _destroyWithPowerUp;
    /// <summary>
    /// The touch tween has two phases, grow then shrink. Each phase-switching method turns the
    /// other flag off, so only one phase runs at a time.
    /// </summary>
    bool _isGrowUp;
    bool _isGrowDown;

    /// <summary>
    /// Elapsed and total seconds of the current tween phase, shared by both phases.
    /// </summary>
    float _tweenTime;
    float _duration;

    Vector2 fromValue;
    Vector2 toValue;

    /// <summary>
    /// Sphere collider radii: the RADIUS values apply to this object's collider and the COLLISION
    /// values to the child's collider. SetFreeParameters and SetChousenParameters swap between the
    /// ORIGINAL and CHOUSEN sets.
    /// </summary>
    private const float ORINAL_COLLISION_SIZE = 0.7f;
    private const float CHOUSEN_COLLISION_SIZE = 0.4f;
    private const float ORGINAL_RADIUS_SIZE = 0.2f;
    private const float CHOUSEN_RADIUS_SIZE = 0.2f;
    private const float ORGINAL_INPUT_RADIUS_SIZE = 0.7f;
    protected const float CHOUSEN_INPUT_RADIUS_SIZE = 0.2f;

    float _2PI = Mathf.PI * 2;

    /// <summary>
    /// Ends up as the last child of the input child found in RegisterInputs. DestroyOnTime stops
    /// the particle systems on its children.
    /// </summary>
    GameObject _idleParticle;

    /// <summary>
    /// Created once by initParticles and kept inactive until a destruction method moves it to the
    /// element and plays it.
    /// </summary>
    GameObject _goodDestroyParticle;

    GameObject _badDestroyParticle;

    /// <summary>
    /// The child object that receives input. Its collider is the larger sphere used for touches.
    /// </summary>
    OTObject _child;

    Utils.FREE_ELEMENT_TYPE _elementType;

    public Color color1 = Color.yellow;
    public Color color2 = Color.red;

    /// <summary>
    /// Reused by Move each frame instead of creating a new vector.
    /// </summary>
    Vector2 tmpVec = new Vector2();

    /// <summary>
    /// The elastic ease drives the shrink phase and the linear ease drives the grow phase.
    /// </summary>
    OTEaseElasticOut _elasticOut = new OTEaseElasticOut();
    OTEaseLinear _easeLinear = new OTEaseLinear();

    bool _destroyAnimRunning;

    string animSet = string.Empty;

    public FreeElement()
    {
    }

    public void SetHealthPoint(int hp)
    {
        _healthPoint = hp;
    }

    public int GetHealthPoint()
    {
        return _healthPoint;
    }

    protected override string GetTypeName()
    {
        return "Free_Element";
    }

    public void SetSpeed(float speed)
    {
        // Scales speed by the ratio of screen height to Utils.DestinityHeight. For example, a
        // ratio of 2 turns a speed of 1 into 2.
        _speedElement = speed * (Screen.height / Utils.DestinityHeight);
    }

    public float GetSpeed()
    {
        return _speedElement;
    }

    public bool IsTouched()
    {
        return _isTouched;
    }

    public void SetTouched(bool touched)
    {
        _isTouched = touched;
    }

	public void SetElementType(Utils.FREE_ELEMENT_TYPE type)
	{
		_elementType = type;
	}
	
	public Utils.FREE_ELEMENT_TYPE GetElementType()
	{
		return _elementType;
	}
    public bool IsMoving()
    {
        return _isMoving;
    }

    public void SetMoving(bool moving)
    {
        _isMoving = moving;
    }

    public float rotationSpeed
    {
        get { return _rotationSpeed; }
        set { _rotationSpeed = value; }
    }

    public bool isDestroy
    {
        get { return _isDestroy; }
        set { _isDestroy = value; }
    }

    public bool IsLineDestroy
    {
        get { return _isLineDestroy; }
        set { _isLineDestroy = value; }
    }

    /// <summary>
    /// Pausing turns off child input and collision and calls Pauze. Unpausing gives input and
    /// collision back only to elements not being destroyed, so an element that is being destroyed
    /// just resumes its animation.
    /// </summary>
    public bool isPause
    {
        get { return _isPause; }
        set
        {
            _isPause = value;
            if (value)
            {
                if (child != null)
                {
                    child.registerInput = false;
                }
                collidable = false;
                Pauze();
            }
            else
            {
                if (!isDestroy)
                {
                    if (child != null)
                    {
                        child.registerInput = true;
                    }
                    collidable = true;
                }
                if (isDestroy)
                {
                    Resume();
                }
                else
                {
                    // With no stored set or the Idle set, the Idle loop restarts; any other set
                    // resumes where it stopped. The stored name is cleared afterwards.
                    if (string.IsNullOrEmpty(animSet) || animSet == "Idle")
                    {
                        PlayLoop("Idle");
                    }
                    else
                    {
                        Resume();
                    }
                    animSet = string.Empty;
                }
            }
        }
    }

    public OTObject child
    {
        get { return _child; }
        set { _child = value; }
    }

    // Use this for initialization
    public virtual void InitData()
    {
        if (autoCointainerResize)
        {
            // Takes its size from the current frame scaled by the view's size factor.
            size = CurrentFrame().size * OT.view.sizeFactor;
        }
    }

    public virtual void CreateObject()
    {

    }

    protected override void Awake()
    {
        // RegisterInputs must run first, because InicializeData and the child collider lookup
        // below both read child.
        RegisterInputs();
        InicializeData();

        SphereCollider sc = GetComponent<SphereCollider>();
        SphereCollider sc2 =((SphereCollider)child.gameObject.GetComponent(typeof(SphereCollider)));
        
        if (sc != null)
        {
            sc.radius = ORGINAL_RADIUS_SIZE;
        }
        if (sc2 != null)
        {
            sc2.radius = ORINAL_COLLISION_SIZE;
        }

        base.Awake();
    }

    protected override void Start()
    {
        base.Start();
    }
    /// <summary>
    /// Scales both sides by the same screen-height ratio as SetSpeed, and makes the result the base
    /// size for the touch tween.
    /// </summary>
    public void SetSize(float x, float y)
    {
        _orginalSize.x = x * (Screen.height / Utils.DestinityHeight);
        _orginalSize.y = y * (Screen.height / Utils.DestinityHeight);

        size = _orginalSize;
    }
    public virtual void RegisterInputs()
    {
        // Each child with an OTObject gets OnInput as its input handler and becomes _child, so the
        // last such child wins.
        foreach (Transform child1 in transform)
        {
            OTObject currentChild = ((OTObject)child1.gameObject.GetComponent(typeof(OTObject)));
            if (currentChild != null)
            {
                currentChild.onInput = OnInput;
                _child = currentChild;
            }
            // The loop overwrites _idleParticle each time, so the last child of _child is kept.
            foreach (Transform cr in _child.gameObject.transform)
            {
                _idleParticle = cr.gameObject;
            }
        }

        onUnityCollision = OnUnityCollision;
        onCollision = OnCollision;
    }

    // Update is called once per frame
    protected override void Update()
    {
        // The grow phase eases linearly from the base size to double over 0.2 s, then switches to
        // the shrink phase. For example, a width of 50 reaches 75 at 0.1 s.
        if (_isGrowUp)
        {
            if (_tweenTime < _duration)
            {
                Vector2 curValue = Vector2.zero;
                curValue.x = _easeLinear.ease(_tweenTime, fromValue.x, toValue.x - fromValue.x, _duration);
                curValue.y = _easeLinear.ease(_tweenTime, fromValue.y, toValue.y - fromValue.y, _duration);
                size = curValue;
            }
            else
            {
                // The tween time is reset here and then advanced below, so the shrink block that
                // follows starts in this same frame.
                _GrownDownAnimation();
            }
            _tweenTime += Time.deltaTime;
        }

        if (_isGrowDown)
        {
            if (_tweenTime < _duration)
            {
                Vector2 curValue = Vector2.zero;
                curValue.x = _elasticOut.ease(_tweenTime, fromValue.x, toValue.x - fromValue.x, _duration);
                curValue.y = _elasticOut.ease(_tweenTime, fromValue.y, toValue.y - fromValue.y, _duration);
                size = curValue;
            }
            else
            {
                _isGrowDown = false;
            }
            _tweenTime += Time.deltaTime;
        }

        // Timed destruction, as a worked example with a time of 1: the good particle stops and is
        // hidden after 0.5 s, and the element is destroyed after 1 s. The return skips movement,
        // rotation, the view check and base.Update for the whole countdown.
        if (_isTimeDestroy)
        {
            _actualTimeToDestroy += Time.deltaTime;

            if (!_ishalfTimeToEmitParticle && _actualTimeToDestroy > _timeToDestry / 2)
            {
                if (_goodDestroyParticle != null)
                {
                    _goodDestroyParticle.GetComponent<ParticleSystem>().Stop();
                    _goodDestroyParticle.SetActiveRecursively(false);
                }
                _ishalfTimeToEmitParticle = true;
            }
            if (_actualTimeToDestroy > _timeToDestry)
            {
                Destroy();
            }

            return;
        }

        // Falling stops while the element is touched, being destroyed, paused or targeted by a
        // power-up.
        if (!IsTouched() && !isDestroy && !isPause && !_destroyWithPowerUp)
        {
            Move();
        }

        // Rotation keeps running in all of those states.
        Rotation();

        // Leaving the view destroys the element. Only non-nightmare elements below y 0 are counted
        // with AddOneToDestroyElementCount.
        if (!isDestroy && outOfView)
        {
            if (_elementType != Utils.FREE_ELEMENT_TYPE.NIGHTMARE)
            {
                if (position.y < 0)
                {
                    GameManager.AddOneToDestroyElementCount(true);
                }
            }
            Destroy();
        }
        base.Update();
    }

    public virtual void Move()
    {
		tmpVec.x = 0;
        // Moves down by 130 × speed per second. At speed 1 and 60 frames per second that is about
        // 2.17 units per frame.
        tmpVec.y = 130 * _speedElement * Time.deltaTime * -1;
        position += tmpVec;
		
    }

    public virtual void Rotation()
    {
        // The rotation rate grows with width. For example, a width of 100 at rotation speed 1
        // gives −100 per second.
        rotation += size.x * _rotationSpeed * Time.deltaTime * -1;
    }

    public virtual void Destroy()
    {
        
        // Unregisters the element, deactivates its whole object tree, disables this component and
        // parks it at the origin.
        GameManager.UnregisterElement(this);

        gameObject.SetActiveRecursively(false);
        enabled = false;

        position = new Vector2(0, 0);
        if (_destroyWithPowerUp)
            GameManager.AddOneToEndCountAndRefreshGUI(_elementType);
    }

	/// <summary>
	/// Unlike Destroy, this removes the particle objects immediately and hands the element to
	/// OT.DestroyObject.
	/// </summary>
	public virtual void Dispose()
	{
	    GameManager.UnregisterElement(this);
        shouldDisable = true;

        if (_goodDestroyParticle != null)
        {
            DestroyImmediate(_goodDestroyParticle, true);
        }
        if (_badDestroyParticle != null)
        {
            DestroyImmediate(_badDestroyParticle, true);
        }

		if (this != null && this.gameObject != null)
		{
		    OT.DestroyObject(this);
		}
	}

    public virtual void Reset()
    {
        // isDestroy is cleared before isPause is set to false, so the isPause setter turns child
        // input and collision back on and restarts the Idle loop.
        isDestroy = false;
        _destroyAnimRunning = false;
        _isTimeDestroy = false;
        _isTouched = false;
        isPause = false;
        _isGrowUp = false;
        _isGrowDown = false;
        _destroyWithPowerUp = false;
        SetTouched(false);
        SetMoving(true);
        SetFreeParameters();
        _ishalfTimeToEmitParticle = false;
        _actualTimeToDestroy = 0;
        // Shows the renderer again after DestroyOnTime hid it.
        gameObject.renderer.enabled = true;


        // Creates only the particles that are missing, so existing ones are reused.
        initParticles();
        onAnimationFinish = null;
        animationFrameset = "Idle";
        PlayLoop("Idle");
    }

    /// <summary>
    /// Starts the timed destruction that Update finishes: collision and input go off, the sprite is
    /// hidden, idle particles stop and the good particle plays at the element.
    /// </summary>
    public virtual void DestroyOnTime(float time, bool isElementColor = false)
    {
        isDestroy = true;
        _isTimeDestroy = true;
        _timeToDestry = time;
        collidable = false;
        _child.registerInput = false;
        depth = 950;

        animation = null;
        spriteContainer = null;

        gameObject.renderer.enabled = false;

        if (_idleParticle != null)
        {
            foreach (Transform cr in _idleParticle.transform)
            {
                ParticleSystem ps = cr.GetComponent<ParticleSystem>();
                ps.Stop();
            }
        }

        // Relies on initParticles having already created the particle.
        _goodDestroyParticle.SetActiveRecursively(true);
        _goodDestroyParticle.transform.position = transform.position;
        // The particle uses color1 when the element's own colour is requested, and
        // LineManager.Color1 otherwise.
        if (isElementColor)
        {
            _goodDestroyParticle.GetComponent<ParticleSystem>().startColor = color1;
        }
        else
        {
            _goodDestroyParticle.GetComponent<ParticleSystem>().startColor = LineManager.Color1;
        }
        _goodDestroyParticle.GetComponent<ParticleDisabler>().Play();
    }

    /// <summary>
    /// Ignored once destruction has begun. The animation plays once, and AnimationFinish then calls
    /// Destroy.
    /// </summary>
    public virtual void DestroyWithAnimation(string animName)
    {
        if (isDestroy)
        {
            return;
        }
        _destroyAnimRunning = true;
        isDestroy = true;
        PlayOnce(animName);
        collidable = false;
        _child.registerInput = false;
        onAnimationFinish = AnimationFinish;
    }

    /// <summary>
    /// Does nothing if the element is already being destroyed or no particle is given. It does not
    /// set isDestroy; it only stops movement until the spawned particle's MoveToObject acts on this
    /// element.
    /// </summary>
    public virtual void DestroyWithPowerUp(GameObject particle = null, int manaStart = 1, bool isManaMulti = false)
    {
        if (isDestroy)
        {
            return;
        }

        if (particle == null)
        {
            return;
        }

        // Picks a side at random: −1 puts the particle past the left edge and 1 past the right
        // edge, at a random height within two screen heights and at z 300.
        int direction = Random.Range(-1f, 1f) < 0 ? -1 : 1;
        GameObject part = Instantiate(particle, new Vector3(direction * Screen.width, Random.Range(-Screen.height * 2, Screen.height * 2), 300f), Quaternion.identity) as GameObject;

        part.GetComponent<MoveToObject>().target = transform.position;
        part.GetComponent<MoveToObject>().element = this;
        part.GetComponent<MoveToObject>().isMana = isManaMulti;
        part.GetComponent<MoveToObject>().startMana = manaStart;

        _destroyWithPowerUp = true;
    }

    public virtual void DestroyWithParticle(bool isGoodPaticle = false, GameObject particle = null, bool instant = false)
    {
        // Passing instant lets an element that is already being destroyed go through this again.
        if (isDestroy && !instant)
        {
            return;
        }

        isDestroy = true;
        // Which particle plays: no particle with the good flag plays the good particle in color1.
        // No particle without the good flag, or a given particle with the good flag, plays the bad
        // particle tinted Utils.DestroyColor. A given particle without the good flag plays none.
        // Destroy runs in every case.
        if (particle == null || isGoodPaticle == true)
		{
			if (particle == null && isGoodPaticle == true)
			{
				_goodDestroyParticle.SetActiveRecursively(true);
				_goodDestroyParticle.transform.position = transform.position;
				_goodDestroyParticle.GetComponent<ParticleSystem>().startColor = color1;
				_goodDestroyParticle.GetComponent<ParticleDisabler>().Play();
			}
			else
			{				
				_badDestroyParticle.SetActiveRecursively(true);
				_badDestroyParticle.transform.position = transform.position;
				Color col = LineManager.Color1;
				_badDestroyParticle.renderer.material.SetColor("_TintColor", Utils.DestroyColor);
				_badDestroyParticle.GetComponent<ParticleDisabler>().Play();
			}
		}
        else if (particle != null)
        {
        }
        
        Destroy();
    }

    public virtual void DestroyWithParticleAndGetMana(int manaStart, bool isGoodParticle = false, GameObject particle = null)
    {
        if (isDestroy)
        {
            return;
        }

        // Spawns three floating labels with consecutive values and adds up their total. For
        // example, manaStart 2 shows +2, +3 and +4 and adds 9.
        int manToAdd = 0;

        GameObject prefab = GameManager.ManEarnObject;

        GameObject mana1 = Instantiate(prefab) as GameObject;
        mana1.transform.position = transform.position;
        // The labels move up-right, down-right and left.
        mana1.GetComponent<ManaPointEarn>().direction = new Vector2(1, 1);
        mana1.GetComponent<TextMesh>().text = "+" + manaStart;
        manToAdd += manaStart;
        manaStart++;

        GameObject mana2 = Instantiate(prefab) as GameObject;
        mana2.transform.position = transform.position;
        mana2.GetComponent<ManaPointEarn>().direction = new Vector2(1, -1.5f);
        mana2.GetComponent<TextMesh>().text = "+" + manaStart;
        manToAdd += manaStart;
        manaStart++;

        GameObject mana3 = Instantiate(prefab) as GameObject;
        mana3.transform.position = transform.position;
        mana3.GetComponent<ManaPointEarn>().direction = new Vector2(-1, 0);
        mana3.GetComponent<TextMesh>().text = "+" + manaStart;
        manToAdd += manaStart;
        manaStart++;

        // In ManaStore games the total goes to whichever flow is current. Endless levels also add
        // it to the score, and the player's mana always receives it.
        if (GameManager.SGameType == EndType.ManaStore)
        {
            if (GameManager.GetCurrentState == Flow4Gameplay.Instance)
            {
                Flow4Gameplay.Instance.AddMana(manToAdd);
            }
            else if (GameManager.GetCurrentState == FlowChallenge.Instance)
            {
                
                FlowChallenge.Instance.AddMana(manToAdd);
            }
        }

        if (LevelManager.isEndless)
        {
            PlayerStatInfo.Score += manToAdd;
        }

        PlayerStatInfo.AddManaPoint(manToAdd);

        DestroyWithParticle(isGoodParticle, particle);
    }

    public virtual void AnimationFinish(OTObject owner)
    {
        Destroy();
    }

    /// <summary>
    /// Each particle is instantiated at most once and starts inactive and stopped.
    /// </summary>
    public void initParticles()
    {
        if (_goodDestroyParticle == null)
        {
            _goodDestroyParticle = Instantiate(LineManager.GoodDestroyParticle, transform.position, Quaternion.identity) as GameObject;
            _goodDestroyParticle.SetActiveRecursively(false);
            _goodDestroyParticle.GetComponent<ParticleSystem>().Stop();
        }
        if (_badDestroyParticle == null)
        {
            _badDestroyParticle = Instantiate(LineManager.BadDestroyparticle, transform.position, Quaternion.identity) as GameObject;
            _badDestroyParticle.SetActiveRecursively(false);
            _badDestroyParticle.GetComponent<ParticleSystem>().Stop();
        }
    }
    //child
    public virtual void OnInput(OTObject owner)
    {
        if (isDestroy)
            return;

        // RegisterChousenElement is called only when drawing is allowed. When accepted, the
        // element stops, grows, and ignores further input on its child.
        if (StateGPManager.CanDrawn() && GameManager.RegisterChousenElement(this))
        {
            StateGPManager.SetStartCanDrawn(true);
            SetMoving(false);
            SetTouched(true);
            _child.registerInput = false;
            _GrowUpAnimation();
        }
        else
        {
            // When refused, drawing is turned off and the element stays untouched.
            StateGPManager.SetCanDrawn(false);
            SetTouched(false);
        }
    }
    //parent
    public virtual void OnUnityCollision(GameObject owner)
    {
        // An untouched element that collides is destroyed with the bad particle, and the current
        // line and chosen element are cleared.
        if (!IsTouched() && !isDestroy)
        {
            DestroyWithParticle();
            StateGPManager.SetCanDrawn(false);
            LineManager.DestroyImmediately();
			GameManager.DestroyChousenElement();
            isDestroy = true;

            if(LevelManager.actualLevel == Utils.LEVEL.LEVEL_1)
            {
                GameManager.TutorialLauncher.UpdateForTut(10, 2);
            }
        }
    }

    public virtual void OnCollision(OTObject owner)
    {
        if (isDestroy)
        {
            return;
        }

        // The other element comes from owner.collisionObject. A non-nightmare partner is destroyed
        // too, with its collision and input off first, while a nightmare partner is left alone.
        if ((owner.collisionObject as FreeElement).GetElementType() != Utils.FREE_ELEMENT_TYPE.NIGHTMARE)
        {
            (owner.collisionObject as FreeElement).collidable = false;
            (owner.collisionObject as FreeElement).child.registerInput = false;

            (owner.collisionObject as FreeElement).DestroyWithParticle();

            
        }

        // This element is always destroyed, and the line and chosen element are cleared.
        collidable = false;
        _child.registerInput = false;
        StateGPManager.SetCanDrawn(false);
        LineManager.DestroyImmediately();
        DestroyWithParticle();
		GameManager.DestroyChousenElement();
    }

    public void ResetData()
    {
        // Does nothing during destruction. Otherwise it rewires input, restores the child's input
        // flag captured in Awake and sets the free collider radii, but leaves size unchanged.
        if (isDestroy)
            return;

        RegisterInputs();
        _child.registerInput = _registerInputChildEl;
        SetTouched(false);
        SetMoving(true);
        SetFreeParameters();
    }

    public virtual void SetFreeParameters()
    {
            // Own collider radius 0.2, child collider radius 0.7.
            SphereCollider sc = GetComponent<SphereCollider>();
            SphereCollider sc2 = (SphereCollider)child.gameObject.GetComponent(typeof(SphereCollider));
            sc.radius = ORGINAL_RADIUS_SIZE;
            sc2.radius = ORINAL_COLLISION_SIZE;
    }

    public virtual void SetChousenParameters()
    {
            // The child collider shrinks to 0.4 and the own collider stays at 0.2.
            SphereCollider sc = GetComponent<SphereCollider>();
            SphereCollider sc2 = (SphereCollider)child.gameObject.GetComponent(typeof(SphereCollider));
            sc.radius = CHOUSEN_RADIUS_SIZE;
            sc2.radius = CHOUSEN_COLLISION_SIZE;
    }

	public virtual void StopRotation(bool stopRrotate)
	{
	}

    void InicializeData()
    {
        // Reads _child, so it must run after RegisterInputs.
        _registerInputChildEl = _child.registerInput;
        _orginalSize = size;
    }

    void _GrowUpAnimation()
    {
        // A call while the element is already growing does not restart the tween.
        if (_isGrowUp)
        {
            return;
        }

        _isGrowUp = true;
        _isGrowDown = false;
        _tweenTime = 0;
        _duration = 0.2f;
        // Snaps back to the base size first, so growing always goes from base to double. For
        // example, 40×40 becomes 80×80 over 0.2 s.
        size = _orginalSize;
        fromValue = size;
        toValue = size * 2;
        
    }

    /// <summary>
    /// Shrinks from the current size back to the base size over 1 s with elastic easing.
    /// </summary>
    void _GrownDownAnimation()
    {
        _isGrowUp = false;
        _isGrowDown = true;
        _tweenTime = 0;
        _duration = 1f;
        fromValue = size;
        toValue = _orginalSize;
    }
}
