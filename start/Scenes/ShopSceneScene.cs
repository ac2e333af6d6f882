using UnityEngine;

// Scene "ShopScene", the donation store: ShopSceneManager draws the items; StoreAssets keeps what is owned.
public static class ShopSceneScene
{
	public static void Build()
	{
		SceneKit.Root();
		SceneKit.Add<StoreAssets>("StoreAssets", null);
		SceneKit.Add<ShopSceneManager>("ShopSceneManager", null);
	}
}
