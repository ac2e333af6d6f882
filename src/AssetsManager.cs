using UnityEngine;

/// <summary>
/// Textures by Resources path, and the art set in the inspector: the end scene's door images, the
/// ActionTime prefab, and the menu backgrounds and layers for the shop.
/// </summary>
public class AssetsManager : MonoBehaviour
{
	public static AssetsManager instance = null;
	
	public Texture blueDor01;
	public Texture blueDor02;
	public Texture blueDor03;
	public Texture redDor01;
	public Texture redDor02;
	public Texture redDor03;
	
	public GameObject actionTime;
	
	public string backgroundShoopOn = "Background/menu_640x960_3";
	public Texture newConLayer;					// continue layer of the menu with the shop
	public Texture shoopUnlockTutorialLayer;	// continue layer that sends the player to the shop
	
	void Awake()
	{
		instance = this;
	}
	
	public static Texture GetTexture(string path)
	{
		return Resources.Load(path, typeof(Texture)) as Texture;
	}
	
	public static GameObject ActionTime
	{
		get { return instance.actionTime; }
	}
	
	public static string BackgroundShoopOn
	{
		get { return instance.backgroundShoopOn; }
	}
	
	public static Texture GetNewConLayer()
	{
		return instance.newConLayer;
	}
	
	public static Texture ShoopUnlockTutorialLayer()
	{
		return instance.shoopUnlockTutorialLayer;
	}
}
