/*
 * Drives a gallery screen with two modes: a vertically draggable grid of unlockable image boxes,
 * and a full-screen viewer that swipes between images. Awake stores the component in a static
 * instance, and the static properties and wrappers forward to it, so they work only after Awake.
 * Start builds the images array and calls _Inicialize, which wires input handlers, looks up the
 * caption meshes and instantiates one box per image under the dragger, adding each to a linked
 * list in index order. In the viewer, the node _lln and currentImage track the middle image, while
 * pictureLayer1, 2 and 3 show its previous, current and next neighbours. Each swipe tweens all
 * three layers, and a completion callback rotates their images and moves them back into place.
 * allowTouch is cleared while a tween runs and set again in the tween callbacks; GoBack either
 * leaves to the main menu or closes the viewer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GalleryMenuManager : MonoBehaviour 
{
	// Static members
	private static GalleryMenuManager _instance = null;
	/// <summary>
	/// Index source when a swipe wraps backwards from the first node: currentImage becomes
	/// MAX_BOXES - 1.
	/// </summary>
	public static int MAX_BOXES = 27;

	/// <summary>
	/// Number of box prefabs created; also the size of the images array and the indexes read from
	/// the unlocked, unlockText and lookup arrays.
	/// </summary>
	public static int IMAGE_COUNT = 27;
	/// <summary>
	/// Grid width: i % COLUMNS is the column and i / COLUMNS the row, so with 3 columns i = 7 is
	/// column 1, row 2.
	/// </summary>
	public static int COLUMNS = 3;

	/// <summary>
	/// Set on a press on the dragger and cleared by _CheckCollision; while true, each dragger input
	/// call moves the grid.
	/// </summary>
	private static bool _isDragging = false;
	/// <summary>
	/// Mouse y of the previous drag step; each step moves the dragger by the difference from it,
	/// then stores the new y.
	/// </summary>
	private static float _clickedY = 0;

    //top
    private static bool upTouched = false;
    private static bool downTouched = false;

    /// <summary>
    /// Set by ShowPictureLayerN and ShowPictureComplete, cleared by HidePictureComplete and GoBack.
    /// </summary>
    private static bool _isGallery = false; // true == gallery slideshow  mode is on | false == regular

    //TEMP
    private static Vector2 tmpPos = new Vector2();


    /// <summary>
    /// Buffers a press on the back button so that only a release following a press triggers GoBack;
    /// cleared in GoBack.
    /// </summary>
    private bool touched;
    public OTObject top;
    public OTObject galleryBackButton;
    /// <summary>
    /// Parent of all box instances, so moving it scrolls the whole grid.
    /// </summary>
    public OTObject dragger;
    /// <summary>
    /// The three viewer layers: in PictureShowComplete layer 1 is placed left, layer 2 in the
    /// middle and layer 3 right.
    /// </summary>
    public OTFilledSprite pictureLayer1;
    public OTFilledSprite pictureLayer2;
    public OTFilledSprite pictureLayer3;
    /// <summary>
    /// Replaced in _Inicialize by the TextMesh on each layer's child named "text".
    /// </summary>
    public TextMesh text1;
    public TextMesh text2;
    public TextMesh text3;

    /// <summary>
    /// Moved in the image setup so its y grows with the number of grid rows.
    /// </summary>
    public GameObject limit;

	public GameObject imagePrefab;
	public GameObject[] images;
	public Texture noImageBig;
	public Texture noImageSmall;

	private Vector2 _beginpos;

    /// <summary>
    /// Gallery layer position captured at initialisation and exposed through BeginPosition.
    /// </summary>
    private Vector2 _beginPosition;

    private Vector2 _pic1Position;
    private Vector2 _pic2Position;
    private Vector2 _pic3Position;

	#region picture layer


	/// <summary>
	/// Horizontal distance in pixels from the press to the current mouse x; ShowPictureLayer
	/// subtracts it so a slide covers exactly one view width in total.
	/// </summary>
	private static float offset = 0;
	/// <summary>
	/// Part of offset already applied, so each frame translates the layers only by the new
	/// difference.
	/// </summary>
	private static float lastOffset = 0;
	private static bool isDraggingLayer = false; //used for picture sliding

	#endregion

    /// <summary>
    /// Last two mouse y samples while dragging the grid; their difference is the release speed used
    /// by _SpringEffect.
    /// </summary>
    private static float mouseY;
    private static float prevMouseY;

	/// <summary>
	/// How far past 0 or limitY the grid may be pulled while dragging before it is clamped.
	/// </summary>
	public float draggerOffset = 100;

	#region layers pictures sliding

	/// <summary>
	/// Cleared while any layer tween or the show/hide coroutine runs; the layer handlers ignore
	/// input until a completion callback sets it again.
	/// </summary>
	private static bool allowTouch = true;
	/// <summary>
	/// Only its y is read, when GoBack snaps the grid back.
	/// </summary>
	private static Vector2 defaultDraggerPos; // set in the begining - bottom-left corner of the dragger
	/// <summary>
	/// Press and release positions of a viewer swipe; the press position is zeroed once a slide
	/// starts.
	/// </summary>
	private static Vector2 _firstTouchPosition;
	private static Vector2 _secondTouchPosition;
	
	#endregion

    /// <summary>
    /// Tint applied to the three caption meshes in _Inicialize.
    /// </summary>
    private Color textCol = new Color(200f / 255, 241f / 255, 1f, 1f);

	/// <summary>
	/// Index of the middle image, changed together with _lln and wrapping within 0..MAX_BOXES - 1;
	/// RefreshTexts derives the side captions from it.
	/// </summary>
	public static int currentImage = 0;

    /// <summary>
    /// Set on release so the swipe is classified once in the same handler call, then cleared.
    /// </summary>
    private bool _touched;
    private bool imagesInitialized;
    private bool imagesUpdated;
    private int imagesUpdatedTimes;

    #region Color picture textures

    Vector3 pos1 = new Vector3();
    Vector3 pos2 = new Vector3();
    Vector3 pos3 = new Vector3();
	/// <summary>
	/// Highest y the dragger may rest at, computed in UpdateImagePositions; until that runs it is
	/// 0, so dragging clamps to -draggerOffset..draggerOffset.
	/// </summary>
	private float limitY;

	#endregion

    #region Properties
    public static bool IsDragging
    {
        get { return _isDragging; }
        set { _isDragging = value; }
    }

    /// <summary>
    /// Read through the instance, so it is valid only after Awake.
    /// </summary>
    public static OTObject Dragger
    {
        get { return _instance.dragger; }
    }
    public static float ClickedY
    {
        get { return _clickedY; }
        set { _clickedY = value; }
    }

    public static Vector2 BeginPosition
    {
        get { return _instance._beginPosition; }
        set { _instance._beginPosition = value; }
    }

    public static GameObject Limit
    {
        get { return _instance.limit; }
        set { _instance.limit = value; }
    }

    // no image texture for images 
    public static Texture NoImageBig
    {
        get { return _instance.noImageBig; }
    }
    public static Texture NoImageSmall
    {
        get { return _instance.noImageSmall; }
    }
    #endregion

    #region MonoBehaviour

	/// <summary>
	/// The array must exist before _Inicialize, because _InitializeImages stores each instance into
	/// it.
	/// </summary>
	private void Start()
    {
        // set array of images
        images = new GameObject[IMAGE_COUNT];
        _Inicialize();
	}

	void Update()
	{
		// Keyboard back: Space or Escape acts only while the gallery layer is the current layer.
		if (Input.GetKeyUp(KeyCode.Space) || Input.GetKeyUp(KeyCode.Escape))
        {
            if (LayerManager.CurrentLayer == LayerManager.GalleryLayer)
            {
				GoBack();
            }
		}
	}

    private void Awake()
    {
        // Set in Awake so the static members already work when any Start runs; the last instance
        // to wake replaces the others.
        _instance = this;
    }

    #endregion

    #region Static methods

    public static void CheckCollision()
    {
        _instance._CheckCollision();
    }
    #endregion

    #region private class methods

   

    /// <summary>
    /// Order matches image indexes because boxes are appended in the creation loop, so node
    /// position equals currentImage.
    /// </summary>
    private LinkedList<BoxElement> _listOfBoxes; //use boxes instead of images
    /// <summary>
    /// Node of the middle picture; Previous and Next are null at the ends, which is why every step
    /// wraps to Last or First.
    /// </summary>
    private LinkedListNode<BoxElement> _lln; // needed for sliding 




    /// <summary>
    /// Order matters: layer positions and handlers are set first, and the list is created before
    /// _InitializeImages fills it.
    /// </summary>
    private void _Inicialize()
    {
      
        // Enters in grid mode: top bar visible, viewer back button hidden.
        _instance.top.renderer.enabled = true;
        _instance.galleryBackButton.renderer.enabled = false;

		_instance._beginPosition = LayerManager.GalleryLayer.position;

        _instance._pic1Position = _instance.pictureLayer1.position;
        _instance._pic2Position = _instance.pictureLayer2.position;
        _instance._pic3Position = _instance.pictureLayer3.position;

		_instance.galleryBackButton.registerInput = true;
		_instance.galleryBackButton.onInput = OnInputGalleryBackButton;

		_instance.dragger.registerInput = true;
        _instance.dragger.onInput = OnInputDragger;

        // Only y is used later, by GoBack, to reset the scroll.
        defaultDraggerPos = new Vector2(0, 0);

        _instance.pictureLayer1.onInput = OnPictureLayer1Input;
        _instance.pictureLayer2.onInput = OnPictureLayer2Input;
        _instance.pictureLayer3.onInput = OnPictureLayer3Input;
        // Must exist before _InitializeImages runs at the end of this method.
        _listOfBoxes = new LinkedList<BoxElement>();

        // Loading colored textures for big picture
        _instance.pos1 = new Vector3();
        _instance.pos2 = new Vector3();
        _instance.pos3 = new Vector3();

        // Caption meshes are looked up on each layer's child named "text" and tinted with textCol.
        _instance.text1 = Func.FindChild(_instance.pictureLayer1.gameObject, "text").GetComponent<TextMesh>();
        _instance.text1.renderer.material.color = textCol;
        _instance.text2 = Func.FindChild(_instance.pictureLayer2.gameObject, "text").GetComponent<TextMesh>();
        _instance.text2.renderer.material.color = textCol;
        _instance.text3 = Func.FindChild(_instance.pictureLayer3.gameObject, "text").GetComponent<TextMesh>();
        _instance.text3.renderer.material.color = textCol;

        _InitializeImages();
    }

	/// <summary>
	/// In grid mode this resets the scroll and drag state and switches to the main menu; in viewer
	/// mode it hides the picture, resets every box and restores the top bar. Sparks spawn in both
	/// cases.
	/// </summary>
	private void GoBack()
	{
		if (!_isGallery)
		{
			// Keeps x and returns the grid to the default y.
			_instance.dragger.position = new Vector2(
				_instance.dragger.position.x,
				defaultDraggerPos.y);

			_isDragging = false;
			_clickedY = 0;

			upTouched = false;
			downTouched = false;

			_isGallery = false;

			LayerManager.SwitchToLayer(LayerManager.MainMenuLayer);
		}
		//If picture mode active
		else
		{
			// Starts the hide coroutine, which completes asynchronously; the box resets and chrome
			// changes below happen at once.
			HidePicture();

			foreach (BoxElement box in _listOfBoxes)
			{
				box.ResetBox();
			}

			_instance.top.renderer.enabled = true;
			_instance.galleryBackButton.renderer.enabled = false;
		}

		MainMenuManager.SpawnSparks();

		// Clears viewer mode after the else branch; in the first branch it is already false.
		if (_isGallery) _isGallery = false;

		touched = false;
    }

    // back button from gallery
    public void OnInputGalleryBackButton(OTObject owner)
    {
        // Buffering touch, because Get may not work sometimes
        if (Input.GetMouseButtonDown(0)) touched = true; // called when left-mouse button is just pressed

        // Acts on release only, and only if the press was seen on this button.
        if (Input.GetMouseButtonUp(0) && touched) GoBack();
    }

    //Dragger - images
    public void OnInputDragger(OTObject owner)
    {
        // Press starts a drag from the current mouse y; release ends it through _CheckCollision,
        // which clears IsDragging before the check below, so the release call does not move the
        // grid.
        if (Input.GetMouseButtonDown(0))
        {
            _isDragging = true;

            _clickedY = Input.mousePosition.y;
			prevMouseY = mouseY = _clickedY;
        }
        if (Input.GetMouseButtonUp(0))
        {
            _CheckCollision();
        }
        if (IsDragging)
        {
            _UpdateDrag(Input.mousePosition.y);
        }
    }

    /// <summary>
    /// Adds the mouse y change since _clickedY to the dragger y and clamps it. Example: limitY 0,
    /// draggerOffset 100, dragger at 90, mouse up by 30 → 120, clamped to 100.
    /// </summary>
    private void _UpdateDrag(float newMouseY)
    {
		prevMouseY = mouseY;
		mouseY = newMouseY;

		tmpPos.x = dragger.transform.position.x;
		// Reads Input.mousePosition.y rather than newMouseY; the two are equal when called from
		// OnInputDragger.
		tmpPos.y = dragger.transform.position.y + (Input.mousePosition.y - _clickedY);

		if (tmpPos.y  < -draggerOffset)
		{
			tmpPos.y = -draggerOffset;
        }
		else if (tmpPos.y > limitY + draggerOffset)
		{
			tmpPos.y = limitY + draggerOffset;
		}

		dragger.position = tmpPos;
		// Next step measures from here, so the motion is incremental.
		_clickedY = newMouseY;
        
    }

    public static void UpdateDrag(float newMouseY)
    {
        _instance._UpdateDrag(newMouseY);
    }
    //////////////////////////////////////////////////////////////////picture layer
    public void OnPictureLayer1Input(OTObject owner)
    {
        // Press records the start and resets offsets; each call while dragging moves all three
        // layers by the new x change; release classifies the swipe: under 50 pixels is a tap that
        // toggles the top bar and back-button input, under a third of the view width springs back,
        // otherwise it steps to the previous or next image.
        if (!allowTouch) return;
        if (Input.GetMouseButtonDown(0)) // done able click or slide
        {
            _firstTouchPosition = Input.mousePosition;
            //start moving
            isDraggingLayer = true;

            _touched = false;
            offset = 0;
            lastOffset = 0;

        }
        if (Input.GetMouseButtonUp(0)) //
        {
            _secondTouchPosition = Input.mousePosition;
            _touched = true;
            //stop move
            isDraggingLayer = false;
        }

        if (isDraggingLayer)
        {
            offset = Input.mousePosition.x - _firstTouchPosition.x; // current offset
            pictureLayer1.transform.Translate(offset - lastOffset, 0, 0);
            pictureLayer2.transform.Translate(offset - lastOffset, 0, 0);
            pictureLayer3.transform.Translate(offset - lastOffset, 0, 0);
            lastOffset = offset;
        }
        if (_touched)
        {
            _touched = false;
            float XMovement = System.Math.Abs(_secondTouchPosition.x - _firstTouchPosition.x); // offset

            if (XMovement < 50)
            {
                MainMenuManager.SpawnSparks();
                _instance.top.renderer.enabled = !_instance.top.renderer.enabled;
                _instance.galleryBackButton.registerInput = !_instance.galleryBackButton.registerInput;
                // A tap may still include a small drag, so the layers are tweened back by it.
                RevertPositions(offset);
            }
            else if (XMovement < OT.view.worldRect.width / 3) // if too shallow offset, restore positions
			{
                RevertPositions(offset);
			}
			else if (_secondTouchPosition.x > _firstTouchPosition.x)
			{
				// Finger moved right: step to the previous image, wrapping from the first node to
				// the last, and load it into layer 3 before sliding.
				if (_lln.Previous != null)
				{
                    pictureLayer3.image = _lln.Previous.Value.boxSprite.image;
                    _lln = _lln.Previous;
                    currentImage--;
				}
                else
				{
                    pictureLayer3.image = _listOfBoxes.Last.Value.boxSprite.image;
                    _lln = _listOfBoxes.Last;
                    currentImage = MAX_BOXES - 1;
				}

                ShowPictureLayer3(-1, owner);
            }
			else // gone right, so the previous pictureLayer goes in middle
			{
				// Finger moved left: step to the next image, wrapping from the last node to index
				// 0.
				if (_lln.Next != null)
				{
                    pictureLayer2.image = _lln.Next.Value.boxSprite.image;
                    _lln = _lln.Next;
                    currentImage++;
				}
				else
				{
                    pictureLayer2.image = _listOfBoxes.First.Value.boxSprite.image;
					_lln = _listOfBoxes.First;
					currentImage = 0;
				}

                ShowPictureLayer2(1, owner);
            }

        }

    }

    /// <summary>
    /// Same press, drag and release handling as OnPictureLayer1Input, but the layer loaded with the
    /// new neighbour differs: previous goes to layer 1, next to layer 3.
    /// </summary>
    public void OnPictureLayer2Input(OTObject owner)
    {
        if (!allowTouch) return;
        if (Input.GetMouseButtonDown(0)) // started click
        {
            _firstTouchPosition = Input.mousePosition;
            //start move
            isDraggingLayer = true;

            _touched = false;
            offset = 0;
            lastOffset = 0;

        }
        if (Input.GetMouseButtonUp(0)) // ended click
        {
            _secondTouchPosition = Input.mousePosition;
            _touched = true;
            //stop movement
            isDraggingLayer = false;
        }

        if (isDraggingLayer)
        {
            offset = Input.mousePosition.x - _firstTouchPosition.x;
            pictureLayer1.transform.Translate(offset - lastOffset, 0, 0);
            pictureLayer2.transform.Translate(offset - lastOffset, 0, 0);
            pictureLayer3.transform.Translate(offset - lastOffset, 0, 0);
            lastOffset = offset;
        }
        if (_touched)
        {
            _touched = false;
            float XMovement = System.Math.Abs(_secondTouchPosition.x - _firstTouchPosition.x); // calc slider move

            if (XMovement < 50)
            {
                MainMenuManager.SpawnSparks();
                _instance.top.renderer.enabled = !_instance.top.renderer.enabled;
                _instance.galleryBackButton.registerInput = !_instance.galleryBackButton.registerInput;
                RevertPositions(offset); //revert position
            }
            else if (XMovement < OT.view.worldRect.width / 3) // user offset is shallow, revert position 
			{
                RevertPositions(offset);
			}
			else if (_secondTouchPosition.x > _firstTouchPosition.x)
			{
				// Right swipe with layer 1 on the left: side -1 slides all layers right by the
				// rest of a view width, bringing layer 1 to the middle.
				if (_lln.Previous != null)
				{
                    pictureLayer1.image = _lln.Previous.Value.boxSprite.image;
					_lln = _lln.Previous;
					currentImage--;
				}
                else
				{
                    pictureLayer1.image = _listOfBoxes.Last.Value.boxSprite.image;
					_lln = _listOfBoxes.Last;
					currentImage = MAX_BOXES - 1;
				}

                ShowPictureLayer1(-1, owner);
            }
			else // gone right, so bigger goes to mid
			{
				// Left swipe: side 1 slides everything left so layer 3 comes to the middle.
				if (_lln.Next != null)
				{
                    pictureLayer3.image = _lln.Next.Value.boxSprite.image;
					_lln = _lln.Next;
					currentImage++;
				}
				else
				{
                    pictureLayer3.image = _listOfBoxes.First.Value.boxSprite.image;
					_lln = _listOfBoxes.First;
					currentImage = 0;
				}

                ShowPictureLayer3(1, owner);
            }
            
        }
    }

    /// <summary>
    /// Same handling again; here previous is loaded into layer 2 and next into layer 1.
    /// </summary>
    public void OnPictureLayer3Input(OTObject owner)
    {
        if (!allowTouch) return;
        if (Input.GetMouseButtonDown(0)) 
        {
            _firstTouchPosition = Input.mousePosition;
            //start move
            isDraggingLayer = true;

            _touched = false;
            offset = 0;
            lastOffset = 0;

        }
        if (Input.GetMouseButtonUp(0))
        {
            _secondTouchPosition = Input.mousePosition;
            _touched = true;
            //stop move
            isDraggingLayer = false;
        }

        if (isDraggingLayer)
        {
            offset = Input.mousePosition.x - _firstTouchPosition.x; // offset
            pictureLayer1.transform.Translate(offset - lastOffset, 0, 0);
            pictureLayer2.transform.Translate(offset - lastOffset, 0, 0);
            pictureLayer3.transform.Translate(offset - lastOffset, 0, 0);
            lastOffset = offset;
        }
        if (_touched)
        {
            _touched = false;
            float XMovement = System.Math.Abs(_secondTouchPosition.x - _firstTouchPosition.x); // calc mouse move

            if (XMovement < 50)
            {
                MainMenuManager.SpawnSparks();
                _instance.top.renderer.enabled = !_instance.top.renderer.enabled;
                _instance.galleryBackButton.registerInput = !_instance.galleryBackButton.registerInput;
                RevertPositions(offset);
            }
            else if (XMovement < OT.view.worldRect.width / 3) // if didnt slide enough, revert picture to normal position
			{
                RevertPositions(offset);
			}
			else if (_secondTouchPosition.x > _firstTouchPosition.x)
			{
				if (_lln.Previous != null)
				{
                    pictureLayer2.image = _lln.Previous.Value.boxSprite.image;
					_lln = _lln.Previous;
					currentImage--;
				}
				else
				{
                    pictureLayer2.image = _listOfBoxes.Last.Value.boxSprite.image;
					_lln = _listOfBoxes.Last;
					currentImage = MAX_BOXES - 1;
				}

                ShowPictureLayer2(-1, owner);
            }
			else // if move on right
			{
				if (_lln.Next != null)
				{
                    pictureLayer1.image = _lln.Next.Value.boxSprite.image;
					_lln = _lln.Next;
					currentImage++;
				}
				else
				{
                    pictureLayer1.image = _listOfBoxes.First.Value.boxSprite.image;
					_lln = _listOfBoxes.First;
					currentImage = 0;
				}

                ShowPictureLayer1(1, owner);
            }
            
        }
    }

    /// <summary>
    /// Tweens all three layers back by the dragged distance in 0.5 s; only the third tween reports
    /// completion, which re-enables touch.
    /// </summary>
    public void RevertPositions(float offset)
    {
        allowTouch = false;
        iTween.MoveBy(pictureLayer1.gameObject, iTween.Hash(
            "x", -offset,
            "time", .5f
            ));
        iTween.MoveBy(pictureLayer2.gameObject, iTween.Hash(
        "x", -offset,
        "time", .5f
        ));
        iTween.MoveBy(pictureLayer3.gameObject, iTween.Hash(
        "x", -offset,
        "time", .5f,
        "oncomplete", "PictureMoveComplete",
        "oncompletetarget", this.gameObject
        ));
    }
    /// <summary>
    /// Target of the oncomplete message from RevertPositions.
    /// </summary>
    public void PictureMoveComplete()
    {
        offset = 0;
        allowTouch = true;
    }
    /// <summary>
    /// Each wrapper starts the slide, enters viewer mode and clears the press position.
    /// </summary>
    public static void ShowPictureLayer1(int side, OTObject current)
    {
        ShowPictureLayer(side, current, _instance.pictureLayer1);
        _isGallery = true;
        _firstTouchPosition = Vector2.zero;
    }
    public static void ShowPictureLayer2(int side, OTObject current)
    {
        ShowPictureLayer(side, current, _instance.pictureLayer2);
        _isGallery = true;
        _firstTouchPosition = Vector2.zero;
    }
    public static void ShowPictureLayer3(int side, OTObject current)
    {
        ShowPictureLayer(side, current, _instance.pictureLayer3);
        _isGallery = true;
        _firstTouchPosition = Vector2.zero;
    }

    /// <summary>
    /// Moves each layer by the rest of one view width in the direction opposite to side. Example:
    /// width 10, dragged left 6 (offset -6), side 1 → move = -(10 - 6) = -4, so the total shift is
    /// -10.
    /// </summary>
    private static void ShowPictureLayer(int side, OTObject current, OTObject next)
    {
        allowTouch = false;
        float move = OT.view.worldRect.width - Mathf.Abs(offset);
        move *= -side;
        iTween.MoveBy(_instance.pictureLayer1.gameObject, iTween.Hash(
            "x", move,
            "time", .5f
            ));
        iTween.MoveBy(_instance.pictureLayer2.gameObject, iTween.Hash(
        "x", move,
        "time", .5f
        ));
        iTween.MoveBy(_instance.pictureLayer3.gameObject, iTween.Hash(
        "x", move,
        "time", .5f,
        "oncomplete", "PictureShowComplete",
        "oncompletetarget", _instance.gameObject,
        "oncompleteparams", side
        ));
    }
    /// <summary>
    /// side arrives as oncompleteparams of the last tween in ShowPictureLayer. _lln was already
    /// moved by the input handler, so its neighbours are the new left and right images.
    /// </summary>
    public void PictureShowComplete(float side)
    {
        offset = 0;
        allowTouch = true;
        // Moved right: images shift one layer right and the left layer gets the new previous
        // image.
        if (side == -1)
        {
            //middle pic => right, 
            pictureLayer3.image = pictureLayer2.image;
            //left pic => middle
            pictureLayer2.image = pictureLayer1.image;
            //change to left pic
            if (_lln.Previous != null)  pictureLayer1.image = _lln.Previous.Value.boxSprite.image;
            else                        pictureLayer1.image = _listOfBoxes.Last.Value.boxSprite.image;
        }
        else
        {
            //middle pic => left
            pictureLayer1.image = pictureLayer2.image;
            //right pic => middle
            pictureLayer2.image = pictureLayer3.image;
            // The right layer gets the new next image, wrapping to the first node at the end.
            if (_lln.Next != null)  pictureLayer3.image = _lln.Next.Value.boxSprite.image;
            else                    pictureLayer3.image = _listOfBoxes.First.Value.boxSprite.image;
        }
        
       

        // Layers go back to left, middle and right of the view, undoing the slide's displacement;
        // only the images carry the change.
        tmpPos = OT.view.position;

        pictureLayer2.position = tmpPos;
        tmpPos.x -= OT.view.worldRect.width;
        pictureLayer1.position = tmpPos;
        tmpPos.x += 2 * OT.view.worldRect.width;
        pictureLayer3.position = tmpPos;

		//Refresh texts
		RefreshTexts();
    }

    //show or hide the big picture
    private IEnumerator ShowPicture(float targetY, string callback)
    {
        //disable top and back button
        allowTouch = false;

        // Waits 0.3 s, fades in over 0.3 s and waits 0.4 s so the fade has finished; then the
        // layers move, the top bar is shown only when hiding, captions refresh and the fade out
        // begins. The callback named by callback restores touch.
        yield return new WaitForSeconds(0.3f);
        FadeManager.FadeIn(0.3f);
        yield return new WaitForSeconds(0.4f);

        _instance.top.renderer.enabled = callback == "HidePictureComplete";
        iTween.MoveTo(_instance.pictureLayer1.gameObject, iTween.Hash(
                    "y", targetY,
                    "time", .1f
                    ));
        iTween.MoveTo(_instance.pictureLayer2.gameObject, iTween.Hash(
                    "y", targetY,
                    "time", .1f
                    ));
        iTween.MoveTo(_instance.pictureLayer3.gameObject, iTween.Hash(
                    "y", targetY,
                    "time", .1f,
                    "oncomplete", callback,
                    "oncompletetarget", _instance.gameObject
                    ));
		_instance.RefreshTexts();
        FadeManager.FadeOut(0.3f);

    }
    /// <summary>
    /// Oncomplete target after ShowPicture moves the layers onto the screen.
    /// </summary>
    public void ShowPictureComplete()
    {
        allowTouch = true;
        _isGallery = true;
    }
    //animated showing and hiding the picture
    public static void ShowPicture()
    {
        // Target y is the view's own y, putting the layers on screen.
        _instance.StartCoroutine(_instance.ShowPicture(
            OT.view.position.y,
            "ShowPictureComplete"
            ));
    }
    public static void HidePicture()
    {
        // Target is one view height below the view, off screen.
        _instance.StartCoroutine(_instance.ShowPicture(
            OT.view.position.y - OT.view.worldRect.height,
            "HidePictureComplete"
            ));
    }

    public void HidePictureComplete()
    {
        allowTouch = true;
        _isGallery = false;
    }

	#region Images inialize & update

	/// <summary>
	/// Ends the drag and, if the grid rests below 0 or above limitY, springs it back to that bound;
	/// between them it stays put.
	/// </summary>
	private void _CheckCollision()
    {
        IsDragging = false;
        ClickedY = 0;

        if (dragger.position.y < 0)
        {
            StartCoroutine(_SpringEffect(0));
        }
        else if (dragger.position.y > limitY)
        {
            StartCoroutine(_SpringEffect(limitY));
        }
    }

    /// <summary>
    /// A release at 20 or more pixels per sample first carries the dragger on by diff over 0.3 s,
    /// unless it is already moving further out past the bound. Then, wherever it is off the bound,
    /// it eases back to the bound. Both tweens use the same name
    /// and drive SpringEffectUpdate.
    /// </summary>
    private IEnumerator _SpringEffect(float bound)
    {
        // Last step difference recorded by the drag, so a quick final flick gives a large diff.
        float diff = mouseY - prevMouseY;

        if (Mathf.Abs(diff) >= 20)
        {
            // try heading, then bouncing back
            if (diff > 0 && Dragger.position.y > bound)
            {
            }
            else if (diff < 0 && Dragger.position.y < bound)
            {

            }
            else
            {
                iTween.ValueTo(gameObject, iTween.Hash(
                    "name", "gallerySpringEffect",
                    "from", Dragger.position.y,
                    "to", Dragger.position.y + diff,
                    "time", 0.3f,
                    "easetype", iTween.EaseType.easeOutCubic,
                    "onupdate", "SpringEffectUpdate"
                    ));

                yield return new WaitForSeconds(0.3f);
            }
        }

        // Runs after any 0.3 s carry-on wait, so it starts from where that tween left the dragger.
        if (Dragger.position.y != bound)
        {
            iTween.ValueTo(gameObject, iTween.Hash(
                "name", "gallerySpringEffect",
                "from", Dragger.position.y,
                "to", bound,
                "time", 0.3f,
                "easetype", iTween.EaseType.easeOutCubic,
                "onupdate", "SpringEffectUpdate"
                ));
        }

    }

    /// <summary>
    /// Per-frame tween callback: keeps x and sets y to the tweened value.
    /// </summary>
    private void SpringEffectUpdate(float val)
    {
        tmpPos.x = Dragger.position.x;
        tmpPos.y = val;

        Dragger.position = tmpPos;
    }

    /// <summary>
    /// Creates IMAGE_COUNT box instances under the dragger in index order, places them in a grid,
    /// shows the texture of each unlocked image or locks the box with its unlock text, and appends
    /// each to the list.
    /// </summary>
    private void _InitializeImages()
    {
        Vector3 pos = new Vector3();
        Vector2 point = new Vector2();

        GameObject holder = Dragger.gameObject;

        // create images
        for (int i = 0; i < IMAGE_COUNT; i++)
        {
            GameObject newImage = (GameObject) Instantiate(imagePrefab);
            newImage.transform.parent = holder.transform;

            // Column spread across -0.5..0.5: with 3 columns x is -0.5, about -0.167 and about
            // 0.167.
            pos.x = (i % COLUMNS * 1f / COLUMNS) - 0.5f;
            // Each row is 0.033 higher than the previous one.
            pos.y = (i / COLUMNS) * 0.03f * 1.1f;
            pos.z = newImage.transform.position.z;

            newImage.transform.position = pos;

            BoxElement boxElement = newImage.GetComponent<BoxElement>();
            point.x = -180 + (i % COLUMNS) * 200;
            point.y = 180 - (i / COLUMNS) * 200;

            // numbers in menu
            boxElement.number = i + 1;

			if (PlayerStatInfo.GalleryInfo.unlocked[i])
			{
				boxElement.boxSprite.image = AssetsManager.GetTexture
                    (GalleryInfoStorage.GalleryImageLookup[i]);
			}
			else
			{
				boxElement.Lock(PlayerStatInfo.GalleryInfo.unlockText[i]);
			}

            images[i] = newImage;
            _listOfBoxes.AddLast(boxElement); // bi direct linked list
        }

		pos = Limit.transform.position;
		// Integer row count times 0.06: 27 children / 3 columns gives 9 rows and y 0.54. Every
		// child of the dragger is counted.
		pos.y = holder.transform.childCount / COLUMNS * 0.06f;
		Limit.transform.position = pos;

        imagesInitialized = true;
    }

    /// <summary>
    /// Lays out each child of the dragger on a grid spaced 0.32 view widths apart, refreshes its
    /// image or lock, and derives limitY. Example: width 10 gives spacing 3.2, and child 4 (column
    /// 1, row 1) lands at (0, 0).
    /// </summary>
    public void UpdateImagePositions()
    {
        Vector3 pos = new Vector3();
        Vector2 point = new Vector2();

        GameObject holder = Dragger.gameObject;
		
        limitY = 0;
        int imagesFound = holder.transform.GetChildCount();

        for (int i = 0; i < holder.transform.childCount; i++)
        {
            if (imagesFound < i) return;

			Transform child = holder.transform.GetChild(i);

			pos.x = i % COLUMNS * 1f / COLUMNS - 0.5f;
			pos.y = i / COLUMNS * 0.03f * 1.1f;
			pos.z = child.transform.position.z;

			float XMultiplier = OT.view.worldRect.width;
			float YMultiplier = XMultiplier * 0.32f;

			BoxElement bElement = child.GetComponent<BoxElement>();
			point.x = -YMultiplier + (i % COLUMNS) * YMultiplier;
			point.y = YMultiplier - (i / COLUMNS) * YMultiplier;

            // Both the BoxElement and every OTObject under it get the same point so the drawn and
            // touchable positions agree.
            bElement.position = point; // set BoxElement position, after caluclating it above, beause the calc is offloaded

            foreach (OTObject obj in bElement.transform.GetComponentsInChildren<OTObject>())
			    obj.position = point; //set OTObject position, because we want to touch it

			if (PlayerStatInfo.GalleryInfo.unlocked[i])
            {
                //unlocked? => use the right image
                bElement.boxSprite.image = AssetsManager.GetTexture(
                    GalleryInfoStorage.GalleryImageLookup[i]);
			}
			else 
			{ 
				bElement.Lock(PlayerStatInfo.GalleryInfo.unlockText[i]);
			}

            // Runs for every row but the last, so limitY ends as the negated y of the row before
            // last. With 27 boxes in 3 columns that is row 7, y = -6 spacings, so limitY = 6
            // spacings.
            if (i / COLUMNS < (holder.transform.childCount - 1) / COLUMNS)
                limitY = -bElement.position.y;

		}

		imagesUpdated = true;
        imagesUpdatedTimes++;

		pos = Limit.transform.position;
		pos.y = holder.transform.childCount / COLUMNS * 0.06f;
		Limit.transform.position = pos;
    }

	/// <summary>
	/// Captions show the unlock text of the previous, current and next images, wrapping at both
	/// ends, and are visible only for locked images. Example: 27 entries with currentImage 0 →
	/// previous 26, next 1.
	/// </summary>
	public void RefreshTexts()
	{
		

		if (text1 != null)
		{
            int prev = (currentImage - 1) < 0 ? 
				PlayerStatInfo.GalleryInfo.unlockText.Length - 1: (currentImage - 1);

			text1.text = PlayerStatInfo.GalleryInfo.unlockText[prev]; 
			text1.renderer.enabled = !PlayerStatInfo.GalleryInfo.unlocked[prev];
		}

		if (text2 != null)
		{
			text2.text = PlayerStatInfo.GalleryInfo.unlockText[currentImage];
			text2.renderer.enabled = !PlayerStatInfo.GalleryInfo.unlocked[currentImage];
		}

		if (text3 != null)
		{
            int next = (currentImage + 1 >= PlayerStatInfo.GalleryInfo.unlockText.Length) ?
                0 : (currentImage + 1);
            
			text3.text = PlayerStatInfo.GalleryInfo.unlockText[next];
			text3.renderer.enabled = !PlayerStatInfo.GalleryInfo.unlocked[next];
		}
	}


    public static void UpdateImages()
    {
        _instance.UpdateImagePositions();
    }



    /// <summary>
    /// Centres the viewer on box: the middle layer gets its image and the sides its wrapped
    /// neighbours. box must be in the list, since Find returns null otherwise.
    /// </summary>
    public static void SetPictureLayerTextures(BoxElement box) // used to center the layers around image we clicked on
    {
        _instance._lln = _instance._listOfBoxes.Find(box);

        _instance.pictureLayer2.image = _instance._lln.Value.boxSprite.image;

        if (_instance._lln.Next != null)
			_instance.pictureLayer3.image =
            _instance._lln.Next.Value.boxSprite.image;
		else _instance.pictureLayer3.image = _instance._listOfBoxes.First.Value.boxSprite.image;

        if (_instance._lln.Previous != null)
			_instance.pictureLayer1.image =
			_instance._lln.Previous.Value.boxSprite.image;
        else _instance.pictureLayer1.image = _instance._listOfBoxes.Last.Value.boxSprite.image;


		// Back button is hidden and stops taking input while a picture opens; a tap in the viewer
		// toggles its input again.
		_instance.galleryBackButton.renderer.enabled = false;
        _instance.galleryBackButton.registerInput = false;

    }

    #endregion

    #endregion
}
