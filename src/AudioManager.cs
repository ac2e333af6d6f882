using UnityEngine;

/// <summary>
/// The Dreams scene's sounds: the line and element sounds, the menu and event sounds, and the
/// level music on backgroundSource, which fades in and out.
/// </summary>
public class AudioManager : MonoBehaviour {
    public static AudioManager Instance = null;

    public AudioSource backgroundSource;			//Audio Source for the level music

    public AudioSource effectSource;				//Audio Source for the menu and event sounds

    public AudioClip menuTapSound;
    public AudioClip spellSound;
    public AudioClip dandylionSound;
    public AudioClip budzikSound;               //Alarm clock sound
    public AudioClip resumeSound;
    public AudioClip nowyElementSound;          //New element sound
    public AudioClip otwarcieDrzwiSound;        //Door opening sound
    public AudioClip fantasyCompletedSound;
    public AudioClip fantasyFaildSound;

    public float musicVolume = 1f;
    public float fadeTime = 1f;                 //Seconds the music takes to fade in or out

    private bool _fadeIn = false;
    private bool _fadeOut = false;

    public AudioSource drawSoulLine;				//Audio Source to play all sounds related to Line draw

    public AudioSource drawGoldLine;				//Audio Source to play all sounds related to Line draw

    public AudioSource drawPurpureLine;				//Audio Source to play all sounds related to Line draw

    public AudioSource drawSoulLine2;				//Audio Source to play all sounds related to Line draw

    public AudioSource endDrawLine;				//Audio Source to play all sounds related to Line draw

    public AudioSource destroyLine;				//Audio Source to play all sounds related to Line draw

	public AudioSource ChElSource;				//Audio Source to play chosen element sounds

    public AudioClip chousenElementSound;         //Chousen element sound

    public AudioClip chousenElementSound2;      //Chousen element sound 2

    public AudioClip chousenElementSound3;      //Chousen element sound 3

	public AudioClip chousenElementSound4;      //Chousen element sound 4

    public AudioClip chousenElementSound5;      //Chousen element sound 5

	public AudioClip DrawElementSound;          //Draw element sound

	public AudioClip DrawElementSound2;         //Draw element sound

	public AudioClip DrawElementSound3;         //Draw element sound

	public AudioClip DrawElementSound4;         //Draw element sound

	public AudioClip DrawElementSound5;         //Draw element sound

    private bool _isSound = true;

    public bool IsSound
    {
        get { return Instance._isSound; }
        set { Instance._isSound = value; }
    }

	public int chouseInt=1;


	public void PlayChousenElementSound(){

        if (!_isSound)
            return;

		// The float overload can return both ends, so the cast gives 1 to 5, or 6 only when the
		// draw is exactly 6.0. The last branch uses >= so that 6 still plays sound 5.
		chouseInt = (int)Random.Range(1f,6f);
		
		if(chouseInt==1){
			ChElSource.PlayOneShot(chousenElementSound);
		}

		if(chouseInt==2){
			ChElSource.PlayOneShot(chousenElementSound2);
		}

		if(chouseInt==3){
			ChElSource.PlayOneShot(chousenElementSound3);
		}

		if(chouseInt==4){
			ChElSource.PlayOneShot(chousenElementSound4);
		}

		if(chouseInt>=5){
			ChElSource.PlayOneShot(chousenElementSound5);
		}
	}


    /// <summary>
    /// Picks a random draw clip for the line type's source, then starts it at normal pitch so it
    /// plays forwards.
    /// </summary>
    private void PlayDraw(Utils.LINE_TYPE lType)
    {
        switch (lType)
        {
            case Utils.LINE_TYPE.SOUL_LINE:
			SelectSound(drawSoulLine);
			drawSoulLine.Play();
			// This resets the pitch after PlayEndDraw set it to -1, which would otherwise make the
			// new clip play in reverse.
			drawSoulLine.pitch=1;
                break;
            case Utils.LINE_TYPE.GOLD_LINE:
			SelectSound(drawGoldLine);
			drawGoldLine.Play();
			drawGoldLine.pitch=1;
                break;

            case Utils.LINE_TYPE.PURPURE_LINE:
			SelectSound(drawPurpureLine);
			drawPurpureLine.Play();
			drawPurpureLine.pitch=1;
                break;

            case Utils.LINE_TYPE.SOUL_LINE_2:
			SelectSound(drawSoulLine2);
			drawSoulLine2.Play();
			drawSoulLine2.pitch=1;
                break;
        }
    }

	/// <summary>
	/// The &gt;= checks overlap, so later ones overwrite earlier ones. For example, 4 first sets
	/// clip 3 and then clip 4. Each value from 1 to 5 ends with its own clip, and 6 gets clip 5.
	/// </summary>
	private void SelectSound(AudioSource source){
		chouseInt = (int)Random.Range(1f,6f);

		if(chouseInt==1){
			source.clip=DrawElementSound;
		}
		
		if(chouseInt==2){
			source.clip=DrawElementSound2;
		}
		
		if(chouseInt>=3){
			source.clip=DrawElementSound3;
		}
		
		if(chouseInt>=4){
			source.clip=DrawElementSound4;
		}
		
		if(chouseInt>=5){
			source.clip=DrawElementSound5;
		}
	}

    /// <summary>
    /// A negative pitch makes Unity play the current clip backwards from where it is, so the draw
    /// sound runs in reverse instead of stopping.
    /// </summary>
    private void PlayEndDraw(Utils.LINE_TYPE lType)
    {
        switch (lType)
        {
            case Utils.LINE_TYPE.SOUL_LINE:
                drawSoulLine.pitch = -1;
                break;
            case Utils.LINE_TYPE.GOLD_LINE:
                drawGoldLine.pitch = -1;
                break;

            case Utils.LINE_TYPE.PURPURE_LINE:
                drawPurpureLine.pitch = -1;
                break;

            case Utils.LINE_TYPE.SOUL_LINE_2:
                drawSoulLine2.pitch = -1;
                break;
        }
    }

    /// <summary>
    /// The break sound shares one source for every line type, so a second break restarts it.
    /// </summary>
    private void PlayDestroyLine(Utils.LINE_TYPE lType)
    {
        switch (lType)
        {
            case Utils.LINE_TYPE.SOUL_LINE:
                destroyLine.Play();
                drawSoulLine.Stop();
                break;
            case Utils.LINE_TYPE.GOLD_LINE:
                destroyLine.Play();
                drawGoldLine.Stop();
                break;
            case Utils.LINE_TYPE.PURPURE_LINE:
                destroyLine.Play();
                drawPurpureLine.Stop();
                break;
            case Utils.LINE_TYPE.SOUL_LINE_2:
                destroyLine.Play();
                drawSoulLine2.Stop();
                break;
        }
    }

    public void StopPlay(Utils.LINE_TYPE lType)
    {
        switch (lType)
        {
            case Utils.LINE_TYPE.SOUL_LINE:
            drawSoulLine.Stop();
                break;
            case Utils.LINE_TYPE.GOLD_LINE:
			drawGoldLine.Stop();
                break;
            case Utils.LINE_TYPE.PURPURE_LINE:
			drawPurpureLine.Stop();
                break;

            case Utils.LINE_TYPE.SOUL_LINE_2:
            drawSoulLine2.Stop();
                break;
        }
    }

    /// <summary>
    /// This also stops the end and break sources, not only the four draw sources.
    /// </summary>
    public void StopPlayAll()
    {
        drawSoulLine.Stop();
        drawGoldLine.Stop();
        drawPurpureLine.Stop();
        drawSoulLine2.Stop();
        endDrawLine.Stop();
        destroyLine.Stop();
    }

    public enum SOUND_PLAY
    {
        DRAW_LINE,
        END_DRAW,
        DESTROY_LINE,
        MENU_TAP,
        SPELL,
        DANDYLION,
        BUDZIK,
        RESUME,
        NOWY_ELEMENT,
        OTWARCIE_DRZWI,
        FANTASY_COMPLETED,
        FANTASY_FAILD
    }

    // Use this for initialization
    void Awake()
    {
        // Instance is set here, before any Start, because the first game state can play a sound
        // or load the music from GameManager.Start.
        Instance = this;
        // The setting is copied once at start, and later changes to PlayerStatInfo are only seen
        // through IsSound.
        _isSound = PlayerStatInfo.IsSoundOn;
    }

    // Update is called once per frame
    void Update()
    {
        // The music volume moves by musicVolume over fadeTime; a finished fade-out stops the music.
        if (_fadeIn)
        {
            backgroundSource.volume = Mathf.Min(musicVolume, backgroundSource.volume + musicVolume * Time.deltaTime / fadeTime);
            if (backgroundSource.volume >= musicVolume)
                _fadeIn = false;
        }
        if (_fadeOut)
        {
            backgroundSource.volume = Mathf.Max(0f, backgroundSource.volume - musicVolume * Time.deltaTime / fadeTime);
            if (backgroundSource.volume <= 0f)
            {
                _fadeOut = false;
                backgroundSource.Stop();
            }
        }
    }

    /// <summary>
    /// Starts the music clip from silence and fades it in, only while music is on.
    /// </summary>
    public void SoundIn()
    {
        _fadeOut = false;
        if (!PlayerStatInfo.IsMusicOn)
            return;
        backgroundSource.volume = 0f;
        backgroundSource.Play();
        _fadeIn = true;
    }

    public void SoundOut()
    {
        _fadeIn = false;
        _fadeOut = true;
    }

    /// <summary>
    /// Music on or off after PlayerStatInfo.IsMusicOn; turning it on fades the current clip in.
    /// </summary>
    public void InicializeMusic()
    {
        if (PlayerStatInfo.IsMusicOn)
        {
            if (!backgroundSource.isPlaying)
                SoundIn();
        }
        else
        {
            _fadeIn = false;
            _fadeOut = false;
            backgroundSource.Stop();
        }
    }

    /// <summary>
    /// Nothing plays while sound is off. isLoop is not read. The line sounds go to the line being
    /// drawn.
    /// </summary>
    public void PlaySound(SOUND_PLAY playType, bool isLoop = false)
    {
        if (!_isSound) return;
        switch (playType)
        {
            case SOUND_PLAY.DRAW_LINE:
                break;

            case SOUND_PLAY.END_DRAW:
			// This is a one-shot on the element source, so it can overlap a pick sound that is
			// still playing.
			ChElSource.PlayOneShot(DrawElementSound);
                break;

            case SOUND_PLAY.DESTROY_LINE:
                PlayDestroyLine(LineManager.ActualLine.typeLine);
                break;

            case SOUND_PLAY.MENU_TAP:
                effectSource.PlayOneShot(menuTapSound);
                break;
            case SOUND_PLAY.SPELL:
                effectSource.PlayOneShot(spellSound);
                break;
            case SOUND_PLAY.DANDYLION:
                effectSource.PlayOneShot(dandylionSound);
                break;
            case SOUND_PLAY.BUDZIK:
                effectSource.PlayOneShot(budzikSound);
                break;
            case SOUND_PLAY.RESUME:
                effectSource.PlayOneShot(resumeSound);
                break;
            case SOUND_PLAY.NOWY_ELEMENT:
                effectSource.PlayOneShot(nowyElementSound);
                break;
            case SOUND_PLAY.OTWARCIE_DRZWI:
                effectSource.PlayOneShot(otwarcieDrzwiSound);
                break;
            case SOUND_PLAY.FANTASY_COMPLETED:
                effectSource.PlayOneShot(fantasyCompletedSound);
                break;
            case SOUND_PLAY.FANTASY_FAILD:
                effectSource.PlayOneShot(fantasyFaildSound);
                break;
        }
    }
}
