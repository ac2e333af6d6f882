using UnityEngine;

/// <summary>
/// Loads a scene through the "Loading" scene: its LoadingAnimation calls PropertyLoadLevel, which
/// loads the scene asked for.
/// </summary>
public class LoadingManager
{
	public const string LOADING_SCENE = "Loading";
	
	private static string _sceneName = string.Empty;
	private static bool _isLoading = false;
	
	/// <summary>
	/// Callers may ask every frame until the scene changes; only the first call loads.
	/// </summary>
	public static void LoadScene(string sceneName)
	{
		if(_isLoading)
			return;
		
		_isLoading = true;
		_sceneName = sceneName;
		Application.LoadLevel(LOADING_SCENE);
	}
	
	public static void PropertyLoadLevel()
	{
		_isLoading = false;
		Application.LoadLevel(_sceneName);
	}
}
