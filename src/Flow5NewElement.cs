/*
 * Shows the element unlocked by the level just won, as a single shared state. Enter clears the
 * gameplay scene and places the element's sprite and an arrow at a random position, then waits for
 * a tap. OnInput starts a one-second tween toward the newElementPosition scene object. Execute
 * runs the tween while the element grows, then switches to Flow6InfoNewElement when the tween ends
 * or on a fresh press. Exit puts the flags back so the next entry starts clean.
 */
using UnityEngine;

/// <summary>
/// Flow 5 game state
/// </summary>
public sealed class Flow5NewElement : FSMState<GameManager> {

    #region Variables

    private static readonly Flow5NewElement instance;

    /// <summary>
    /// Becomes true only after the mouse button has been released, so the press that tapped the
    /// element cannot also skip the animation.
    /// </summary>
    private bool cantouch = false;
    private OTEaseElasticIn _circIn = new OTEaseElasticIn();
    private OTEaseLinear _linear = new OTEaseLinear();
    private OTSprite newElement;
    private OTAnimatingSprite arrow;
    private bool _isElementClicked = false;
    private float _tweenTime = 0f;
    private float _duration = 0f;
    private Vector2 fromValue;
    private Vector2 toValue;
    private bool _isAnimation = false;

    #endregion

    #region Constructor
    
        private Flow5NewElement() {

        }

        static Flow5NewElement() {
            instance = new Flow5NewElement();
        }

        public static Flow5NewElement Instance {
            get {
                return instance;
            }
        }

    #endregion

    #region Table Method

    /// <summary>
    /// Enter this state
    /// </summary>
    /// <param name="gManager"></param>
    public override void Enter(GameManager gManager) {
        // Clears gameplay leftovers (cache, HUD, lines, pause button) before the unlock screen is
        // drawn.
        ElementCache.ClearCache();
        GUIManager.HideHUD();
        LineManager.DestroyImmediatelyAllLine(false);
        MenuManager.PauseButtonActive(false);
        GameManager.SetBackground("Background/BlackScreen");

        // create new element and arrow
        cantouch = false;
        newElement = OT.CreateObject(OTObjectType.Sprite).GetComponent<OTSprite>();
        // Uses the previous level, because Flow4Gameplay has already called LevelManager.NextLevel
        // before switching here.
        newElement.image = AssetsManager.GetTexture(LevelManager.GetLevelInfo(LevelManager.GetPreviousLevel()).newElement);
        newElement.size = new Vector2(99.25f * (Screen.width / Utils.DestinityWidth), 84f * (Screen.height / Utils.DestinityHeight));
        newElement.name = "NewUnlockElement";

        arrow = OT.CreateObject(OTObjectType.AnimatingSprite).GetComponent<OTAnimatingSprite>();
        // The arrow's own size is scaled by the screen-to-reference ratio and then enlarged 2.5
        // times.
        arrow.size = new Vector2(arrow.size.x * Screen.width / Utils.DestinityWidth, arrow.size.y * Screen.height / Utils.DestinityHeight) * 2.5f;
        arrow.animation = OT.AnimationByName("ArrowAnimation");

        // new pos
        newElement.position = new Vector2 (((Screen.width / 2) * -1) + arrow.size.x / 2 + (Random.value * (Screen.width - arrow.size.x)),
                                        ((Screen.height / 2) * -1) + arrow.size.y / 2 + (Random.value * (Screen.height - arrow.size.y)));
        // delegates
        newElement.registerInput = true;
        newElement.onInput = OnInput;

        // The arrow is placed on the element; the random position above uses the arrow's size, so
        // the arrow stays on screen.
        arrow.position = newElement.position;
    }

    /// <summary>
    /// Update of this state
    /// </summary>
    /// <param name="gManager"></param>
    public override void Execute(GameManager gManager) {
        if (!Input.GetMouseButton(0)) {
            cantouch = true;
        }
        // Skip: a new press after the tap jumps straight to the final position and size and
        // changes state.
        if (Input.GetMouseButton(0) && cantouch && _isElementClicked) {
            _isAnimation = false;
            newElement.position = toValue;
            newElement.size = new Vector2(397f * (Screen.width / Utils.DestinityWidth), 336f * (Screen.height / Utils.DestinityHeight));
            // animation -> change size of element and move it down
            GameManager.SChangeState(Flow6InfoNewElement.Instance);
        }

        // animation
        if (_isAnimation) {
            // Position follows an elastic ease from the tap point to the target. Size grows
            // linearly from 99.25x84 to 397x336 (four times), both scaled by the
            // screen-to-reference ratios.
            if (_tweenTime < _duration) {
                // change pos
                Vector2 position = Vector2.zero;
                position.x = _circIn.ease(_tweenTime, fromValue.x, toValue.x - fromValue.x, _duration);
                position.y = _circIn.ease(_tweenTime, fromValue.y, toValue.y - fromValue.y, _duration);
                newElement.position = position;

                // change size
                Vector2 size = Vector2.zero;
                size.x = _linear.ease(_tweenTime, 99.25f * (Screen.width / Utils.DestinityWidth), 397f * (Screen.width / Utils.DestinityWidth) - 99.25f * (Screen.width / Utils.DestinityWidth), _duration);
                size.y = _linear.ease(_tweenTime, 84f * (Screen.height / Utils.DestinityHeight), 336f * (Screen.height / Utils.DestinityHeight) - 84f * (Screen.height / Utils.DestinityHeight), _duration);
                newElement.size = size;
            }
            else {
                _isAnimation = false;
                newElement.position = toValue;
                newElement.size = new Vector2(397f * (Screen.width / Utils.DestinityWidth), 336f * (Screen.height / Utils.DestinityHeight));
                // animation -> change size of element and move it down
                GameManager.SChangeState(Flow6InfoNewElement.Instance);
            }

            // Time advances after the check, so the frame on which _tweenTime reaches _duration
            // snaps to the final values and changes state.
            _tweenTime += Time.deltaTime;
        }
    }

    /// <summary>
    /// Exit of this state
    /// </summary>
    /// <param name="gManager"></param>
    public override void Exit(GameManager gManager) {
        // Resets flags only; the sprite created in Enter is not destroyed here.
        cantouch = false;
        _isElementClicked = false;
        _tweenTime = 0f;
        _duration = 0f;
        _isAnimation = false;
    }

    #endregion

    #region Event Method

    /// <summary>
    /// Main event for state - when touch big element, move it down
    /// </summary>
    /// <param name="owner"></param>
    public void OnInput(OTObject owner) {
        // sound feedback
        AudioManager.Instance.PlaySound(AudioManager.SOUND_PLAY.NOWY_ELEMENT, false);

        // animation -> change size of element and move it down
        newElement.registerInput = false;
        OT.DestroyObject(arrow);
                
        _duration = 1;

        // end potion
        Vector3 pos = GameObject.Find("newElementPosition").transform.position;
        toValue = new Vector2(pos.x, pos.y);
        fromValue = newElement.position;

        _isAnimation = true;
        _isElementClicked = true;
        // Clearing cantouch makes the current press count as an old touch, so only a later press
        // can skip the tween.
        cantouch = false;
    }

    #endregion

}
