/*
 * Asks the player to rate the game: Show opens a yes/no dialog unless a saved preference
 * suppresses it, and accepting opens the store page.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;

public class AppiraterBinding:MonoBehaviour
{	
	static Action<bool> i;
	[DllImport("__Internal")] private static extern void _Show();
	
	public static void Show()
	{
		_ShowOnAndroid();
	}
	
	static void _ShowOnAndroid () {
		if(PlayerPrefs.GetInt("DontShowRatingAlert") == 0){
			DialogManager.Instance.SetLabel("Sure!","Not now",string.Empty);
			DialogManager.Instance.ShowSelectDialog("Rate!","Spare few seconds to rate this game? (It is free for you and very important for us!)", 
				delegate(bool result){
					if(result){
						Application.OpenURL("market://details?id=com.valbevo.anotherdream");
			
						// Only accepting sets the flag, so declining lets the prompt reappear on
						// the next Show.
						PlayerPrefs.SetInt("DontShowRatingAlert",1);
					}
				});
		}
	}
}
