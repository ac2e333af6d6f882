/*
 * Runs the intro screen as one shared state of the layer manager. Enter destroys four named
 * particle objects, zeroes the edge-detect threshold, and rescales and places the helper text.
 * Execute advances the threshold through a linear ease for 6.5 seconds. On LEVEL_1 it then fades
 * in a tap prompt and waits for a fresh touch before loading the Dreams scene; any other level
 * loads that scene on the first frame. Exit puts back the helper text scale that Enter changed.
 */
using System;
using U3DXT.iAds;
using UnityEngine;
using Object = UnityEngine.Object;

public sealed class Flow2Intro : FSMState<LayerManager>
{
        [HideInInspector] public TextMesh helperText;
                      TextMesh _introText;
		     /// <summary>
		     /// Stays false until a frame sees the mouse button up, so a press still held from the
		     /// previous screen cannot skip the intro.
		     /// </summary>
		     bool _cantouch;
             float effectProgress;
             bool isEffext = true;
             bool isglowEffect = true;
             float glowEffectProgress;
             EdgeDetectEffect effect;
             Vector3 origScale;
             /// <summary>
             /// Counts seconds up to 1.5 before the prompt appears, then holds -1 to mark the
             /// fade-in phase.
             /// </summary>
             float imageTime;
             OTEaseLinear _easeLinear = new OTEaseLinear();
             Color textCol = new Color(200 / 255f, 241 / 255f, 255 / 255f, 0);
             Vector3 cubePosition = Vector3.one;
             Color _baseTextCol = new Color(200 / 255f, 241 / 255f, 255 / 255f, 1);
	//------------------------------------------------------------

    Flow2Intro()
    {
    }

    private static readonly Flow2Intro _instance;

    static Flow2Intro()
    {
        _instance = new Flow2Intro();
    }

    public static Flow2Intro Instance
    {
        get
        {
            return _instance;
        }
    }
 
    //------------------------------------------------------------
	public override void Enter(LayerManager mManager)
	{
		effectProgress = 0;
        isEffext = true;
        isglowEffect = true;
        effect = OT.view.camera.GetComponent<EdgeDetectEffect>();

        if (LevelManager.actualLevel == Utils.LEVEL.LEVEL_1)
        {
            effect.enabled = true;
        }
        // The effect is enabled here only on LEVEL_1, but its threshold is reset to 0 on every
        // level.
        effect.threshold = effectProgress;
        LayerManager.SetIntroBackground();
        _introText = GameObject.Find("IntroText").GetComponent<TextMesh>();
        if (_introText != null)
        {
            if (LevelManager.actualLevel == Utils.LEVEL.LEVEL_1)
            {
                _introText.renderer.enabled = true;
                _introText.renderer.material.color = _baseTextCol;
            }
        }
		_cantouch = false;

        imageTime = 0;

        // Clean particle
        UnityEngine.Object.DestroyImmediate(GameObject.Find("cloudParticle"));
        UnityEngine.Object.DestroyImmediate(GameObject.Find("cloudParticle2"));
        UnityEngine.Object.DestroyImmediate(GameObject.Find("SparkleParticles"));
        UnityEngine.Object.DestroyImmediate(GameObject.Find("SparkleParticlesSecondary"));

        // Touch helper initialization
        var background = LayerManager.BackgroundLayer;
        helperText = GameObject.Find("helperText").GetComponent<TextMesh>();
        helperText.renderer.enabled = false;
        helperText.transform.position = new Vector3(background.position.x, background.position.y - background.size.y / 2.5f,
                                                (helperText.transform.position.z));
        origScale = helperText.transform.localScale;
        // On a screen exactly Utils.DestinityWidth by Utils.DestinityHeight the text ends at half
        // its original size. Exit restores origScale, because Enter reads the current scale, so
        // skipping that would halve it again on every entry.
        helperText.transform.localScale = new Vector3(origScale.x / 2.0f * (Screen.width / Utils.DestinityWidth),
                                                  origScale.y / 2.0f * (Screen.height / Utils.DestinityHeight),
                                                  origScale.z / 2.0f);

    }

	//------------------------------------------------------------
	public override void Execute(LayerManager mManager)
	{

        if (isEffext)
        {
            effectProgress += Time.deltaTime;
            // Feeds elapsed seconds, 0, 4 and 6.5 to the linear ease. Once more than 6.5 seconds
            // have passed the flag clears and the threshold keeps its last value.
            effect.threshold = _easeLinear.ease(effectProgress, 0, 4, 6.5f);
            if (effectProgress > 6.5f)
            {
                isEffext = false;
            }
        }

		if (!Input.GetMouseButton(0))
		{
			_cantouch = true;
		}

        if (LevelManager.actualLevel == Utils.LEVEL.LEVEL_1)
        {
            if (imageTime >= 0)
            {
                imageTime += Time.deltaTime;
                if (imageTime > 1.5f)
                {
                    // -1 sends the following frames to the else branch, where alpha rises by 2 per
                    // second, reaching full opacity about 0.5 seconds after the prompt appears.
                    imageTime = -1;
                    textCol.a = 0;
                    helperText.renderer.material.color = textCol;
                    helperText.renderer.enabled = true;
                    helperText.text = "Tap to continue";
                }
            }
            else
            {
                textCol.a = Mathf.Min(1, textCol.a + Time.deltaTime*2);
                helperText.renderer.material.color = textCol;
            }
            if (Input.GetMouseButton(0) && _cantouch)
            {
                effect.enabled = false;
                LoadingManager.LoadScene("Dreams");
                return;
            }
        }
        else
        {
            // Any level other than LEVEL_1 leaves on the first Execute, with no prompt and no
            // touch check.
            effect.enabled = false;
            LoadingManager.LoadScene("Dreams");
            return;
        }
	}

	//------------------------------------------------------------
	public override void Exit(LayerManager mManager)
	{
        helperText.transform.localScale = origScale;
	}
}
