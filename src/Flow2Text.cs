/*
 * Shows a level's opening text all at once and reveals it through the material's _Cutoff value,
 * which falls from 1 to 0 over 2.5 seconds, as a state of the GameManager state machine. A first
 * tap during the reveal finishes it at once, and a tap after it is done hides the text and moves
 * to Flow3Target. The same timer and fading "Tap to continue" prompt as the other intro states run
 * alongside. Touch is only re-armed while the button is up, so each step needs a fresh press.
 */
using UnityEngine;


public sealed class Flow2Text : FSMState<GameManager> {
    private static readonly Flow2Text instance = new Flow2Text();
	Color textCol = new Color(200.0f/255.0f, 241.0f/255.0f, 1, 0);
	Color baseTextCol = new Color(200.0f/255.0f, 241.0f/255.0f, 1, 1);
    Color baseTextCol2 = new Color(157.0f/255.0f, 218.0f/255.0f, 226.0f/255.0f, 1);

    private bool cantouch;
    public TextMesh levelText, levelTextLetter, helperText;
    private string fullText;
    private string currentText;
    private string currentLetter;
	/// <summary>
	/// Reveal length; Enter resets it to 2.5 on each visit because the finished reveal replaces it
	/// with a random value.
	/// </summary>
	float effectTotalTime = 2.5f;
    float effectTime = 0f;
    private bool textDone;
    private float prevProgress;
    private float imageTime;
    private Vector3 origScale;
	bool appearing = false;
	
    private Flow2Text() {}	
	static Flow2Text() {}

	public static Flow2Text Instance {
		get { return instance; }
	}
	
	public override void Enter(GameManager gManager){

		levelText = GameObject.Find("levelTextNew").GetComponent<TextMesh>();
        levelTextLetter = GameObject.Find("levelTextLetter").GetComponent<TextMesh>();

		GameManager.BackroundAnimation(true);
		
		OTObject bground = GameManager.GetBackground();
		
        if (levelText != null)
        {
            levelText.renderer.enabled = true;
            levelText.text = string.Empty;
            levelText.transform.position = new Vector3(bground.position.x, bground.position.y, levelText.transform.position.z);
            levelText.renderer.enabled = true;
			levelText.renderer.material.color = baseTextCol2;
			levelText.renderer.material.SetFloat("_Cutoff", 1f);
			levelText.renderer.material.SetColor("_TextColor", baseTextCol2);
        }
		
		helperText = GameObject.Find("helperText").GetComponent<TextMesh>();
        helperText.renderer.enabled = false;
        helperText.transform.position = new Vector3(bground.position.x, bground.position.y-(bground.size.y/2.5f), helperText.transform.position.z);
		origScale = helperText.transform.localScale;
        helperText.transform.localScale = new Vector3(origScale.x / 2, origScale.y / 2, origScale.z / 2);

		fullText = LevelManager.GetLevelInfo(LevelManager.actualLevel).beginText;

		// The level's begin text goes through Func.BreakText with 15; Substring(0,1) below throws
		// if the result is empty, so beginText must hold at least one character.
		fullText = Func.BreakText(fullText, 15);

        levelText.text = fullText;
        currentText = string.Empty;
		currentLetter = fullText.Substring(0,1);
		
		cantouch = false;
		textDone = false;
		imageTime = 0;
		effectTime = 0;
		effectTotalTime = 2.5f;
	}
	
	public override void Execute(GameManager gManager){
        // cantouch changes only while the button is up, so a press held over from the previous
        // state can't advance; it allows touch after 0.5 s or once the prompt phase (imageTime
        // below zero) has begun.
        if (!Input.GetMouseButton(0)) cantouch = imageTime > 0.5f || imageTime < 0f;
		
        if (!textDone)
        {
			effectTime += Time.deltaTime;
			// Cutoff is 1 minus the reveal progress: at 1 second of 2.5 it is 0.6.
			levelText.renderer.material.SetFloat("_Cutoff", 1 - (effectTime/effectTotalTime));
			
			if(effectTime >= effectTotalTime){
                textDone = true;
				levelText.renderer.material.SetFloat("_Cutoff", 0);
				effectTime = 0f;
				effectTotalTime = Random.value/3;
			}
        }

		if (imageTime >= 0){
			imageTime += Time.deltaTime;
			if (!Input.GetMouseButton(0)) cantouch = imageTime > 0.5f;
			if (imageTime > 1.5f){
				imageTime = -1;
				textCol.a = 0f;
				helperText.renderer.material.color = textCol;
				helperText.renderer.enabled = true;
				helperText.text = "Tap to continue";
			}
		} else {
			textCol.a = Mathf.Min (1f, textCol.a + Time.deltaTime * 2f);
			helperText.renderer.material.color = textCol;
			if (!Input.GetMouseButton(0)) cantouch = true;
		}

		if (Input.GetMouseButton(0) && cantouch){
			if (!textDone){
				levelText.renderer.material.SetFloat("_Cutoff", 0);
                textDone = true;
                cantouch = false;
                // Restarting the timer at 0.2 means touch is re-armed after another 0.3 seconds
                // with the button up, and the prompt appears 1.3 seconds later.
                imageTime = 0.2f;
                if (levelTextLetter != null)
                {
                    levelTextLetter.renderer.enabled = false;
                }
			} 
			else{
                if (levelText != null)
                {
                    levelText.renderer.enabled = false;
                }
                if (levelTextLetter != null)
                {
                    levelTextLetter.renderer.enabled = false;
                }
				gManager.ChangeState(Flow3Target.Instance);
			}
		}
	}
	
	public override void Exit(GameManager gManager){
		helperText.transform.localScale = origScale;
	}

	/// <summary>
	/// Moves levelText left by 80% of width, then moves both texts by half the background width
	/// times the progress gained since the last call; with a background 20 wide and progress going
	/// from 0.1 to 0.3, both shift 2 units right.
	/// </summary>
	private void SetTextPositions(float width, float progress){
        float bgwidth = GameManager.GetBackground().size.x/2;

        Vector3 tempPos = levelText.transform.position;
        tempPos.x -= width * 0.80f;
        tempPos.x += bgwidth * (progress - prevProgress);
        levelText.transform.position = tempPos;
        tempPos = levelTextLetter.transform.position;
        tempPos.x += bgwidth * (progress - prevProgress);
        levelTextLetter.transform.position = tempPos;

        prevProgress = progress;
	}
	
}
