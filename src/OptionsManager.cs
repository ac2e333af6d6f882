/*
 * Shows an options window in IMGUI over a 640 by 960 design space, holding music and sound
 * switches, a progress reset and a Back button, plus a second page that confirms deleting
 * progress. Show opens it with a fade-in, and RenderGUI must be called during a GUI pass to draw
 * it, with DoWindow picking the page from activeWindow. A press sets a flag and starts a 0.4 s
 * pulse in Update. Crossing its midpoint saves music or sound, and its end switches pages, deletes
 * progress, or starts the fade-out, after which requested turns false. The color field is shared
 * by the fade and the press pulse.
 */
using UnityEngine;

public class OptionsManager : MonoBehaviour {
	private const string PLAYER_PREFS_MUSIC = "Music";
	private const string PLAYER_PREFS_SOUND = "Sound";
	
	public Texture2D lbBg;
	public Texture2D rbBg;
	public GUIStyle lbBtnStyle;
	public GUIStyle rbBtnStyle;
	
	public float W = 640f;
	public float H = 960f;
	
	public float WINDOW_X = 0.05f;
	public float WINDOW_Y = 0.1f;
	public float WINDOW_W = 0.9f;
	public float WINDOW_H = 0.7f;
	
	public float CLOSE_X = 0.8f;
	public float CLOSE_Y = 0.1f;
	public float CLOSE_W = 0.08f;
	public float CLOSE_H = 0.08f;
	
	public float MUSIC_X = 0.1f;
	public float MUSIC_Y = 0.25f;
	public float MUSIC_W = 0.8f;
	public float MUSIC_H = 0.08f;
	
	public float SOUND_X = 0.1f;
	public float SOUND_Y = 0.35f;
	public float SOUND_W = 0.8f;
	public float SOUND_H = 0.08f;
	
	public float DELETE_X = 0.1f;
	public float DELETE_Y = 0.45f;
	public float DELETE_W = 0.8f;
	public float DELETE_H = 0.08f;
	
	public float SAVE_X = 0.1f;
	public float SAVE_Y = 0.6f;
	public float SAVE_W = 0.3f;
	public float SAVE_H = 0.08f;
	
	public float RL_X = 0.6f;
	public float RL_Y = 0.6f;
	public float RL_W = 0.3f;
	public float RL_H = 0.08f;
	
	public float PROGRESS_X = 0.2f;
	public float PROGRESS_Y = 0.38f;
	public float PROGRESS_W = 0.6f;
	public float PROGRESS_H = 0.3f;
	
	public float VALUE_X = 0.6f;
	
	private Rect rect;
	private Rect current = new Rect();
	/// <summary>
	/// Passed as the GUI.Window id: 0 draws the settings page and 1 draws the delete confirmation.
	/// </summary>
	private int activeWindow;
	private Matrix4x4 smallTextMatrix;
	
	private bool requested;
	private bool music;
	private bool sound;
	private bool delete;
	
	private bool fadingIn;
	private bool fadingOut;
	/// <summary>
	/// Both fade-in and fade-out take 0.4 s.
	/// </summary>
	private float fadeDuration = 0.4f;
	/// <summary>
	/// Computed in Update and copied into color by RenderGUI only while a fade runs.
	/// </summary>
	private float alpha;
	private float fadeTime;
	private Color color = new Color(1f, 1f, 1f, 1f);
	
	private float clickTime;
	private float clickDuration = 0.4f;
	private float lastProgress;
	private bool allowTouch = true;
	private bool yesClicked;
	private bool noClicked;
	private bool musicClicked;
	private bool soundClicked;
	private bool resetClicked;
	private bool backClicked;
	
	private void Start()
	{
		rect = new Rect();
		
		// Builds the left and right button styles from the shared skin, with their own
		// backgrounds, corner alignment and padding. NapMenuManager reads fields with these names
		// through MainMenuManager.Options.
		lbBtnStyle = new GUIStyle(MainMenuManager.Skin.button);
		lbBtnStyle.normal.background = lbBg;
		lbBtnStyle.alignment = TextAnchor.LowerLeft;
		lbBtnStyle.padding.left = 41;
		lbBtnStyle.padding.bottom = -13;
		
		rbBtnStyle = new GUIStyle (MainMenuManager.Skin.button);
		rbBtnStyle.normal.background = rbBg;
		rbBtnStyle.alignment = TextAnchor.LowerRight;
		rbBtnStyle.padding.right = 47;
		rbBtnStyle.padding.bottom = -13;
		
		// Scales design coordinates to 90% of the screen. On a 1280 by 1920 screen both factors
		// are 1.8, giving slightly smaller text than the main GUI matrix.
		smallTextMatrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3(Screen.width * 0.9f / 640f, Screen.height * 0.9f / 960f, 1f));
		
		sound = PlayerStatInfo.IsSoundOn;
		music = PlayerStatInfo.IsMusicOn;
	}
	
	private void Update()
	{
		if (fadingIn || fadingOut)
		{
			fadeTime += Time.deltaTime;
			// Fade progress is capped at 1 and inverted for fade-out. At 0.2 s, alpha is 0.5
			// either way.
			alpha = Mathf.Min(1f, fadeTime / fadeDuration);
			if (fadingOut)
			{
				alpha = 1f - alpha;
			}
			if (fadeTime > fadeDuration)
			{
				if (fadingOut)
				{
					// Hiding happens only after the fade-out is complete, so the window stays
					// visible while it fades.
					requested = false;
				}
				fadingIn = false;
				fadingOut = false;
			}
		}
		
		if (yesClicked || noClicked || musicClicked || soundClicked || resetClicked || backClicked)
		{
			clickTime += Time.deltaTime;
			float progress = clickTime / clickDuration;
			color.a = progress > 0.5f ? progress * 2f - 1f : 1f - progress * 2f;
			if (clickTime > clickDuration)
			{
				ClickCallback();
				
				allowTouch = true;
				yesClicked = false;
				noClicked = false;
				musicClicked = false;
				soundClicked = false;
				resetClicked = false;
				backClicked = false;
			}
			else if (progress > 0.5f && lastProgress <= 0.5f)
			{
				ClickMiddleCallback();
			}
			lastProgress = progress;
		}
	}
	
	private void UpdateRect(Rect r)
	{
		current.Set(r.x, r.y, r.width, r.height);
		float progress = clickTime / clickDuration;
		// Same dip as the press pulse: with H = 960, the button sinks up to 4.8 units at progress
		// 0.5 and returns by progress 1.
		current.y -= progress <= 0.5f ? -0.01f * H * progress : -0.01f * H * (1f - progress);
	}
	
	private void Click(Rect r)
	{
		// Reads the local sound flag. The Sound button flips that flag before calling Click, so
		// turning sound on plays the click and turning it off does not.
		if (sound)
		{
			MenuSounds.PlayClickSound();
		}
		
		allowTouch = false;
		clickTime = 0f;
		current.Set(r.x, r.y, r.width, r.height);
	}
	
	private void ClickCallback()
	{
		if (resetClicked)
		{
			// Reset only switches to the confirmation page. Nothing is deleted until Yes is
			// pressed.
			activeWindow = 1;
		}
		else if (backClicked)
		{
			// Settings were already saved at the press midpoint, so Back only starts the fade-out.
			Save();
		}
		else if (noClicked)
		{
			activeWindow = 0;
		}
		else if (yesClicked)
		{
			GetComponent<MainMenuManager>().DeleteProgress();
			activeWindow = 0;
		}
	}
	
	private void ClickMiddleCallback()
	{
		if (musicClicked)
		{
			// Music flips here, at the pulse midpoint, because the toggle handler in DoWindow
			// restores the old value before the press starts.
			music = !music;
			PlayerStatInfo.IsMusicOn = music;
			PlayerStatInfo.SaveStatInfo();
		}
		else if (soundClicked)
		{
			// The sound flag was already flipped in DoWindow, so here it is only stored and saved.
			PlayerStatInfo.IsSoundOn = sound;
			PlayerStatInfo.SaveStatInfo();
		}
	}
	
	public void Show()
	{
		requested = true;
		activeWindow = 0;
		// Reloads both switches from stored settings each time the window opens.
		music = PlayerStatInfo.IsMusicOn;
		sound = PlayerStatInfo.IsSoundOn;
		fadingIn = true;
		fadeTime = 0f;
	}
	
	public bool IsRenderingGUI()
	{
		return requested;
	}
	
	public void RenderGUI()
	{
		if (requested)
		{
			rect.x = W * WINDOW_X;
			rect.y = H * WINDOW_Y;
			rect.width = W * WINDOW_W;
			rect.height = H * WINDOW_H;
			
			Color oldColor = GUI.color;
			if (fadingIn || fadingOut)
			{
				color.a = alpha;
				GUI.color = color;
			}
			// Calls DoWindow, using activeWindow as the window id.
			GUI.Window(activeWindow, rect, DoWindow, string.Empty);
			GUI.color = oldColor;
		}
	}
	
	private void DoWindow(int windowId)
	{
		switch (windowId)
		{
		case 0:				
			rect.x = W * MUSIC_X;
			rect.y = H * MUSIC_Y;
			// Each label button takes half of MUSIC_W, and its value toggle sits to the right,
			// starting at VALUE_X.
			rect.width = W * MUSIC_W / 2f;
			rect.height = H * MUSIC_H;
			if (musicClicked)
			{
				Color old = GUI.color;
				GUI.color = color;
				UpdateRect(rect);
				GUI.Button(current, PLAYER_PREFS_MUSIC);
				GUI.color = old;
			}
			else if (GUI.Button(rect, PLAYER_PREFS_MUSIC))
			{
				if (allowTouch)
				{
					Click(rect);
					musicClicked = true;
				}
			}
			
			rect.x = W * VALUE_X;
			rect.y = H * MUSIC_Y;
			rect.width = W * MUSIC_W / 2f;
			rect.height = H * MUSIC_H;
			if (musicClicked)
			{
				Color old = GUI.color;
				GUI.color = color;
				UpdateRect(rect);
				// During the press, the toggle is drawn at the shifted rect, and its result is
				// discarded so the value cannot change mid-animation.
				GUI.Toggle(current, music, music ? " on" : " off");
				GUI.color = old;
			}
			else if (allowTouch)
			{
				bool change = music;
				music = GUI.Toggle(rect, music, music ? " on" : " off");
				if (change != music)
				{
					// GUI.Toggle already returned the flipped value. Restoring it here leaves the
					// midpoint callback as the single flip; otherwise the two flips would cancel.
					music = change;
					Click(rect);
					musicClicked = true;
				}
			}
			else
			{
				// Input is locked by another press, so the toggle is drawn but its result is
				// ignored.
				GUI.Toggle(rect, music, music ? " on" : " off");
			}
			
			rect.x = W * SOUND_X;
			rect.y = H * SOUND_Y;
			rect.width = W * SOUND_W / 2f;
			rect.height = H * SOUND_H;
			if (soundClicked)
			{
				Color old = GUI.color;
				GUI.color = color;
				UpdateRect(rect);
				GUI.Button(current, PLAYER_PREFS_SOUND);
				GUI.color = old;
			}
			else if (GUI.Button(rect, PLAYER_PREFS_SOUND))
			{
				if (allowTouch)
				{
					sound = !sound;
					
					Click(rect);
					soundClicked = true;
				}
			}
			
			rect.x = W * VALUE_X;
			rect.y = H * SOUND_Y;
			rect.width = W * SOUND_W / 2f;
			rect.height = H * SOUND_H;
			if (soundClicked)
			{
				Color old = GUI.color;
				GUI.color = color;
				UpdateRect(rect);
				GUI.Toggle(current, sound, sound ? " on" : " off");
				GUI.color = old;
			}
			else if (allowTouch)
			{
				bool change = sound;
				// Unlike music, sound keeps the toggle's new value, since the midpoint callback
				// stores sound without flipping it.
				sound = GUI.Toggle(rect, sound, sound ? " on" : " off");
				if (change != sound)
				{
					Click(rect);
					soundClicked = true;
				}
			}
			else
			{
				GUI.Toggle(rect, sound, sound ? " on" : " off");
			}
			
			rect.x = W * DELETE_X;
			rect.y = H * DELETE_Y;
			rect.width = W * DELETE_W / 2f;
			rect.height = H * DELETE_H;
			if (resetClicked)
			{
				Color old = GUI.color;
				GUI.color = color;
				UpdateRect(rect);
				GUI.Button(current, "Reset");
				GUI.color = old;
			}
			else if (GUI.Button(rect, "Reset"))
			{
				if (allowTouch)
				{
					Click(rect);
					resetClicked = true;
				}
			}
			
			rect.x = W * SAVE_X;
			rect.y = H * SAVE_Y;
			rect.width = W * SAVE_W;
			rect.height = H * SAVE_H;
			if (backClicked)
			{
				Color old = GUI.color;
				GUI.color = color;
				UpdateRect(rect);
				GUI.Button(current, "Back", lbBtnStyle);
				GUI.color = old;
			}
			else if (GUI.Button(rect, "Back", lbBtnStyle) || Input.GetKeyUp(KeyCode.Escape))
			{
				if (allowTouch)
				{
					Click(rect);
					backClicked = true;
				}
			}
			break;
			
		case 1:
			rect.x = W * PROGRESS_X;
			rect.y = H * PROGRESS_Y;
			rect.width = W * PROGRESS_W;
			rect.height = H * PROGRESS_H;
			// Draws the long question with the smaller text matrix, then restores the main matrix
			// for the buttons.
			GUI.matrix = smallTextMatrix;
			GUI.Label(rect, "Delete all progress in 'Fall Asleep' campaign? (it won't delete unlocked items)");
			GUI.matrix = MainMenuManager.GUIMatrix;
		
			rect.x = W * SAVE_X;
			rect.y = H * SAVE_Y;
			rect.width = W * SAVE_W;
			rect.height = H * SAVE_H;
			if (noClicked)
			{
				Color old = GUI.color;
				GUI.color = color;
				UpdateRect(rect);
				GUI.Button(current, "No", lbBtnStyle);
				GUI.color = old;
			}
			else if (GUI.Button(rect, "No", lbBtnStyle) || Input.GetKeyUp(KeyCode.Escape))
			{
				if (allowTouch)
				{
					Click(rect);
					noClicked = true;
				}
			}
		
			rect.x = W * RL_X;
			rect.y = H * RL_Y;
			rect.width = W * RL_W;
			rect.height = H * RL_H;
			if (yesClicked)
			{
				Color old = GUI.color;
				GUI.color = color;
				UpdateRect(rect);
				GUI.Button(current, "Yes", rbBtnStyle);
				GUI.color = old;
			}
			else if (GUI.Button(rect, "Yes", rbBtnStyle))
			{
				if (allowTouch)
				{
					Click(rect);
					yesClicked = true;
				}
			}
			break;
		}
	}
	
	/// <summary>
	/// Only starts the fade-out. Update clears requested once the fade-out ends.
	/// </summary>
	private void Save()
	{
		fadingOut = true;
		fadeTime = 0f;
	}
}
