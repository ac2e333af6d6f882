/*
 * Types a level's opening text out one letter at a time as a state of the GameManager state
 * machine. levelText holds what has been typed, and levelTextLetter shows the next letter growing
 * from size 0 to 1. Enter switches motion blur on, places both texts at the background centre,
 * wraps the text and sets the time per letter. Execute advances letters, runs the delayed "Tap to
 * continue" prompt and handles taps. A tap while typing shows the full text at once; a tap after
 * typing hides both texts and moves to Flow3Target.
 */
using UnityEngine;


public sealed class Flow2TextOld : FSMState<GameManager> {
    private static readonly Flow2TextOld instance = new Flow2TextOld();
	Color textCol = new Color(200.0f/255.0f, 241.0f/255.0f, 1, 0);
	Color baseTextCol = new Color(200.0f/255.0f, 241.0f/255.0f, 1, 1);

    private bool cantouch;
    public TextMesh levelText, levelTextLetter, helperText;
    private string fullText;
    private string currentText;
    private string currentLetter;
    /// <summary>
    /// Seconds per letter, set so that typing the whole text would take one second.
    /// </summary>
    private float letterTime;
    private float currentLetterTime;
    private bool textDone;
    private float prevProgress;
    private float imageTime;
    private Vector3 origScale;
	
    private Flow2TextOld() {}	
	static Flow2TextOld() {}

	public static Flow2TextOld Instance {
		get { return instance; }
	}
	
	public override void Enter(GameManager gManager){
        if (gManager.mblure != null)
        {
            gManager.mblure.enabled = true;
        }
		levelText = GameObject.Find("levelText").GetComponent<TextMesh>();
        levelTextLetter = GameObject.Find("levelTextLetter").GetComponent<TextMesh>();
		GameManager.BackroundAnimation(true);
		
		OTObject bground = GameManager.GetBackground();
		
        if (levelText != null)
        {
            levelText.renderer.enabled = true;
            levelText.text = string.Empty;
            levelText.transform.position = new Vector3(bground.position.x, bground.position.y, levelText.transform.position.z);
			levelText.renderer.material.color = baseTextCol;
        }

        if (levelTextLetter != null)
        {
            levelTextLetter.renderer.enabled = true;
            // currentLetter still holds the last state's value at this point; the letter is set
            // again further down in Enter, once this text's first letter is known.
            levelTextLetter.text = currentLetter;
            levelTextLetter.transform.position = new Vector3(bground.position.x, bground.position.y, levelText.transform.position.z);
			levelTextLetter.renderer.material.color = baseTextCol;
        }

		
		helperText = GameObject.Find("helperText").GetComponent<TextMesh>();
        helperText.renderer.enabled = false;
        helperText.transform.position = new Vector3(bground.position.x, bground.position.y-(bground.size.y/2.2f), helperText.transform.position.z);
		origScale = helperText.transform.localScale;
        helperText.transform.localScale = new Vector3(origScale.x / 2, origScale.y / 2, origScale.z / 2);

		fullText = LevelManager.GetLevelInfo(LevelManager.actualLevel).beginText;

		fullText = Func.BreakText(fullText, 25);

        currentText = string.Empty;
		
		currentLetter = fullText.Substring(0,1);
		levelTextLetter.text = currentLetter;
        // At most one letter is added per frame, so on short budgets typing runs past a second: 50
        // characters give 0.02 s each, and at 60 frames per second (about 0.0167 s) each letter
        // needs two frames, about 1.7 s in all. An empty text makes Substring above throw before
        // this division is reached.
        letterTime = 1f / (fullText.Length);
        currentLetterTime = 0;
		
		cantouch = false;
		textDone = false;
		imageTime = 0;
	}
	
	public override void Execute(GameManager gManager){
        if (!Input.GetMouseButton(0)) cantouch = true;
		
        if (!textDone)
        {
            currentLetterTime += Time.deltaTime;
            // Letter size follows its own timer: halfway through letterTime it is 0.5, and it is
            // capped at 1.
            levelTextLetter.characterSize = Mathf.Min(currentLetterTime / letterTime, 1);
            if (currentLetterTime > letterTime)
            {
                Bounds prevBounds = levelTextLetter.renderer.bounds;
                float currentWidth = prevBounds.size.x;

                currentText += currentLetter;

                // The next letter is read at the typed length; once all letters are typed it
                // becomes empty, which marks typing as done.
                currentLetter = (currentText.Length < fullText.Length) ? fullText.Substring(currentText.Length, 1) : string.Empty;
				textDone = currentLetter == string.Empty;

                levelText.text = currentText;
                levelTextLetter.text = currentLetter;

                currentLetterTime = 0;
            }
        }

		if (imageTime >= 0){
			imageTime += Time.deltaTime;
			// Within the timer phase touch is re-armed only after 0.5 seconds, overriding the
			// release check at the start of Execute.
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
                // Skipping the typing jumps straight to the full text and restarts the prompt
                // timer at 0.2, so touch returns after another 0.3 s and the prompt after 1.3 s.
                currentText = fullText;
                levelText.text = currentText;

                textDone = true;
                cantouch = false;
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
	/// Same movement as in Flow2Text: with width 2, levelText first moves 1.6 units left before
	/// both texts follow the change in progress.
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
