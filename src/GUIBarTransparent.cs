/*
 * Draws a cooldown bar as a textured quad whose width tracks a countdown. Start builds the quad,
 * records the parent scale and the screen-scaled image size, and hides the bar with a zero scale.
 * Each ChangeColdDown call rescales the stored sizes by the parent's scale change since the last
 * call. It then sets the width, texture tiling and texture offset from time/durationTime, and
 * shifts the centre so the right edge holds.
 */
using UnityEngine;

public class GUIBarTransparent : MonoBehaviour {
	
	public Texture2D image;
	public Material material;
	public Transform[] parentScale;
	public bool isRootParent = true;
	
	int hSliderValue;
	float hSValue;
	Vector2 _meshsize_ = Vector2.one;

	Transform _transform;
	Vector3 _paretnScale;
	Vector2 orginalSize = Vector2.one;
	Vector3 _lastParentScale = Vector3.one;
	Vector2 size = Vector2.one;
	Vector2 pozi = Vector2.one;
	Vector2 scalar = Vector2.one;
	bool firstLoop = true;
	
	// Use this for initialization
	void  Start ()
	{
		_transform = gameObject.transform;
		gameObject.AddComponent<MeshFilter>();	
		if (gameObject.GetComponent<MeshRenderer>() == null)
		{
			gameObject.AddComponent<MeshRenderer>();	
		}
		
		GetComponent<MeshFilter>().mesh = GetMesh();
		gameObject.renderer.material = material;
		// checking, if texture already was changed
		if (gameObject.renderer.material.mainTexture != image)
		{
			gameObject.renderer.material.mainTexture = image;
		}
		
		
		if (gameObject.transform.parent != null)
		{
			_paretnScale = gameObject.transform.parent.localScale;
		}
		else
		{
			_paretnScale = Vector3.one;
		}
		
		// With isRootParent off, the scale is the product of the localScale of each transform in
		// parentScale instead of the direct parent's scale.
		if (!isRootParent)
		{
			_paretnScale = Vector3.one;
			for (int i = 0; i < parentScale.Length; i++)
			{
				_paretnScale.x = _paretnScale.x * parentScale[i].localScale.x;
				_paretnScale.y = _paretnScale.y * parentScale[i].localScale.y;
				_paretnScale.z = _paretnScale.z * parentScale[i].localScale.z;
			}
		}
		
		
		_lastParentScale = _paretnScale;
		
		// Pixel size of image, scaled per axis by the screen's ratio to Utils.DestinityWidth and
		// Utils.DestinityHeight.
		orginalSize = new Vector2 (((float)image.width*(Screen.width / Utils.DestinityWidth)), ((float)image.height*(Screen.height / Utils.DestinityHeight)));
		
		
		gameObject.transform.localScale = Vector3.zero;

		hSliderValue = (int) orginalSize.x;
		hSValue = 0;
		size = isRootParent ? orginalSize : new Vector2 (_paretnScale.x/2.0f, orginalSize.y);
		
		pozi = new Vector2 (transform.position.x, transform.position.y);
		
		scalar = new Vector2 (_paretnScale.x/_lastParentScale.x, _paretnScale.y/_lastParentScale.y);
		
		
		size = new Vector2 (size.x * scalar.x, size.y * scalar.y);
		
	}
	
	
	
	/// <summary>
	/// Builds a unit quad centred on the origin, with corners top-left, top-right, bottom-right and
	/// bottom-left, and UVs that place the texture upright.
	/// </summary>
	protected Mesh GetMesh(){
	
		Mesh mesh = new Mesh();
		
		mesh.vertices = new Vector3[]{
			new Vector3(_meshsize_.x/2 * -1, _meshsize_.y/2,  0),
		    new Vector3(_meshsize_.x/2, _meshsize_.y/2,  0),
		    new Vector3(_meshsize_.x/2, _meshsize_.y/2 * -1, 0),
		    new Vector3(_meshsize_.x/2 * -1, _meshsize_.y/2 * -1, 0)
		};
			
		mesh.triangles = new int[]{0, 1, 2, 2, 3, 0};
		Vector2[] _uv = new Vector2[]{
	
			new Vector2(0,1),
			new Vector2(1,1),
			new Vector2(1,0),
			new Vector2(0,0)
		
		};
		
		mesh.uv = _uv;
			
		mesh.RecalculateBounds();
		mesh.RecalculateNormals();
		
		return mesh;
	}
	
	public void ChangeColdDown(float time, float durationTime)
	{
		
		time = durationTime - time;
		
		pozi = new Vector2 (transform.position.x, transform.position.y);
		
		if (gameObject.transform.parent != null)
		{
			_paretnScale = gameObject.transform.parent.localScale;
		}
		else
		{
			_paretnScale = Vector3.one;
		}
		
		if (!isRootParent)
		{
			_paretnScale = Vector3.one;
			for (int i = 0; i < parentScale.Length; i++)
			{
				_paretnScale.x = _paretnScale.x * parentScale[i].localScale.x;
				_paretnScale.y = _paretnScale.y * parentScale[i].localScale.y;
				_paretnScale.z = _paretnScale.z * parentScale[i].localScale.z;
			}
		}
		
		
		// The first call only captures the current scale, so no rescaling happens before a
		// baseline exists.
		if (firstLoop)
		{
			_lastParentScale = _paretnScale;
			firstLoop = false;
		}
		
		// scalar is the parent's scale change since the last call, and size and orginalSize are
		// multiplied by it to keep pace with a resized parent.
		scalar = new Vector2 (_paretnScale.x/_lastParentScale.x, _paretnScale.y/_lastParentScale.y);
		
		size = new Vector2 (size.x * scalar.x, size.y * scalar.y);
		
		orginalSize = new Vector2 (orginalSize.x * scalar.x, orginalSize.y * scalar.y);

		float temp = 0; 
		
		if (!isRootParent)
		{
			temp = ease (time, _paretnScale.x/2.0f, -_paretnScale.x/2.0f, durationTime);
			
			gameObject.renderer.material.SetTextureScale("_MainTex", new Vector2(temp/(_paretnScale.x/2) , 1));		
			gameObject.renderer.material.SetTextureOffset("_MainTex", new Vector2((1.0f - temp/(_paretnScale.x/2)) , 0));
		}
		else
		{
			// Linear ease example: with orginalSize.x 200, durationTime 10 and time 4, t is 6 and
			// temp is 200 - 200*0.6 = 80, so the texture scale is 0.4. A zero durationTime makes
			// t/d infinite or NaN.
			temp = ease (time, orginalSize.x, -orginalSize.x, durationTime);
			gameObject.renderer.material.SetTextureScale("_MainTex", new Vector2(temp/(orginalSize.x) , 1));	
			// An offset of 1 minus the scale shows the right-hand part of the texture, so a scale
			// of 0.4 gives an offset of 0.6.
			gameObject.renderer.material.SetTextureOffset("_MainTex", new Vector2((1.0f - temp/(orginalSize.x)) , 0));	
		}
		
		float delta = 0;
		
		delta = size.x - temp;
		
		size = new Vector2(temp, orginalSize.y);
		
		if (!isRootParent)
		{
			// Dividing by the parent scale turns the target width into a local scale.
			_transform.localScale = new Vector3(size.x/_paretnScale.x, 1, 1);	
		}
		else
		{
			_transform.localScale = new Vector3(size.x/_paretnScale.x, size.y/_paretnScale.y, 1);	
		}
		
		// Moving the centre right by half the lost width keeps the right edge in place, so the bar
		// shrinks toward it.
		pozi.x += delta/2.0f; 
		
		Vector3 pos = new Vector3(pozi.x, pozi.y, _transform.position.z);
		_transform.position = pos;
		
		_lastParentScale = _paretnScale;
	
	}
	
	public float ease(float t, float b, float c, float d) 
	{
		return b + c * (t /d);
	}
}
