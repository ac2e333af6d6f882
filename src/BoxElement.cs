/*
 * A gallery tile sprite that turns mouse input on itself into either a tap that opens its picture
 * or a drag of the gallery list. It also sets its own image to a level background or a
 * placeholder. The press and release positions are static, so all boxes share them.
 */
using UnityEngine;

public class BoxElement : OTSprite
{
	public OTSprite boxSprite;
	
	public int number;
	
	private bool _isTouched = false;
	private bool _firstClicked = false;
	/// <summary>
	/// Shared by every box, so a press on one box and a release on another are still compared as
	/// one gesture.
	/// </summary>
	private static Vector2 _firstTouchPosition;
	private static Vector2 _secondTouchPosition;
	
	protected override void Start()
	{
		base.Start();
		onInput = OnInput;
	}
	
	protected override void Update()
	{
		base.Update();
	}
	
	public void OnInput(OTObject owner)
	{
        if( Input.GetMouseButtonDown(0) )
        {
            _firstClicked = true;
            
			GalleryMenuManager.ClickedY = Input.mousePosition.y;
			
			_firstTouchPosition = Input.mousePosition;
			// Cleared on press so the distance check below cannot cancel anything until the
			// release has been recorded.
			_secondTouchPosition = Vector2.zero;
        }
        
        if( Input.GetMouseButtonUp(0) )
        {
			GalleryMenuManager.CheckCollision();
            _isTouched = true;
            
			_secondTouchPosition = Input.mousePosition;
        }
        
        if( GalleryMenuManager.IsDragging )
        {
            GalleryMenuManager.UpdateDrag(Input.mousePosition.y);
        }
       
		// Press and release more than 50 pixels apart count as a drag, so the tap is dropped. For
		// example, a press at y 200 and a release at y 260 are 60 apart, and no picture opens.
		if( _secondTouchPosition != Vector2.zero && Vector2.Distance(_firstTouchPosition, _secondTouchPosition) > 50 )
		{
			_firstClicked = false;
			_isTouched = false;
		}

        if( _isTouched )
        {
            if( _firstClicked )
            {
                _firstClicked = false;
                _isTouched = false;

				MainMenuManager.SpawnSparks();

              	GalleryMenuManager.IsDragging = false;
				// number is 1-based while currentImage is 0-based.
				GalleryMenuManager.currentImage = number - 1;
				GalleryMenuManager.SetPictureLayerTextures( this );

				GalleryMenuManager.ShowPicture();
            }

        }
        else
        {
            // Any input call that does not complete a tap turns dragging on and restarts the drag
            // from the current mouse height.
            GalleryMenuManager.IsDragging = true;
            GalleryMenuManager.ClickedY = Input.mousePosition.y;
        }
	}
	
	public void ResetBox()
	{
		_isTouched = false;
		_firstClicked = false;
	}
	
	public void Unlock()
	{
		// The texture path comes from number; for example, box 3 loads
		// "Background/Levels/Level3_1".
		boxSprite.image = AssetsManager.GetTexture("Background/Levels/" +  "Level" + number + "_1");
	}

	public void Lock(string text)
	{
		boxSprite.image = GalleryMenuManager.NoImageBig;
	}

}
