using UnityEngine;

/// <summary>
/// The menu click sound, played on the AudioSource of the "MenuSounds" object, which also plays
/// the menu music.
/// </summary>
public class MenuSounds : MonoBehaviour
{
	public AudioClip clickSound;
	
	private static MenuSounds instance = null;
	
	void Awake()
	{
		instance = this;
	}
	
	public static void PlayClickSound()
	{
		if(PlayerStatInfo.IsSoundOn)
		{
			instance.GetComponent<AudioSource>().PlayOneShot(instance.clickSound);
		}
	}
}
