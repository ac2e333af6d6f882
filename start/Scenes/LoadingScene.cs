using UnityEngine;

// Scene "Loading", the one LoadingManager.LoadScene goes through: LoadingAnimation spins its text and layer,
// and its Start asks LoadingManager.PropertyLoadLevel to load the scene asked for.
public static class LoadingScene
{
	public static void Build()
	{
		SceneKit.Root();
		GameObject loading = SceneKit.Obj("Loading", null);
		SceneKit.Sprite<OTSprite>("layer", loading, 0, 0, 640, 960);
		SceneKit.Text("text", loading, 0, 0, "Loading...");
		loading.AddComponent<LoadingAnimation>();
		SceneKit.WireScene();
	}
}
