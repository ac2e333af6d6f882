/*
 * Runs the full-screen tutorial state while the game is paused. SetTutorial picks the id, and
 * Enter then pauses power-ups, lines and elements, and finds the screen objects. The first time,
 * or when the screen object has changed, Enter maps the iTweenPath nodes onto the view. It then
 * stretches the background to the screen and builds the matching Tutorial subclass. Execute drives
 * that demo each frame, shows "Tap to continue" after 3 seconds and ends the tutorial on a fresh
 * press; the resume button can also end it. Exit unpauses everything and moves the background
 * away.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialFlowState
{
    /// <summary>
    /// Each node is shifted by translation and then its x and y are multiplied by scale, with z
    /// only shifted. Node (10,5) with translation (2,0) and scale (2,1) becomes (24,5). Ids with no
    /// group are skipped.
    /// </summary>
    void FixPaths(int tutId, Vector3 translation, Vector3 scale)
    {
        GameObject originalPaths = Func.FindChild(_screen.gameObject, "Paths");
        GameObject paths = Func.FindChild(originalPaths, "Tut"+tutId);
        if (paths != null)
        {
            foreach (var path in paths.GetComponents<iTweenPath>())
            {
                for (int i = 0; i < path.nodes.Count; i++)
                {
                    Vector3 delta = path.nodes[i];
                    delta += translation;
                    delta.x *= scale.x;
                    delta.y *= scale.y;
                    path.nodes[i] = delta;
                }
            }
        }
    }

    /// <summary>
    /// Tutorial path groups are looked up by name, as Tut1 up to Tut11, one per tutorial id; ids
    /// without paths have no group.
    /// </summary>
    void FixAllPaths()
    {
        GameObject originalPaths = Func.FindChild(_screen.gameObject, "Paths");
        if (originalPaths != null)
        {
            for (int i = 1; i <= TutorialLauncher.TUTORIAL_COUNT; i++)
            {
                FixPaths(i, bgTranslation, bgScale);
            }
            // Only marked when a Paths object exists, so a screen without one is checked again on
            // the next Enter.
            pathsFixed = true;
        }
    }
    
    static readonly TutorialFlowState instance = new TutorialFlowState();
    private TutorialFlowState()
    {
    }

    public static TutorialFlowState Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Set once FixAllPaths has run, so the nodes are never shifted twice; a new scene's tutorial
    /// screen brings new nodes, which Enter shifts again.
    /// </summary>
    private bool pathsFixed;

    public void Enter()
    {
        PowerUpPrefabFactory.SetPause(true);
        _background = GameManager.TutorialBackground;
        _ActiveObject();
        LineManager.IsPaused = true;
        _resumeButton = Func.FindChild(_background.gameObject, "TutorialResume").GetComponent<OTSprite>();
        // The old screen is kept so a different screen object, such as one from a new scene, makes
        // the paths shift again.
        OTSprite lastScreen = _screen;
        _screen = GameObject.Find("TutorialScreen").GetComponent<OTSprite>();
        _text = Func.FindChild(_background.gameObject, "TutorialText").GetComponent<TextMesh>();
        continueText = Func.FindChild(_background.gameObject, "ContinueText").GetComponent<TextMesh>();
        if (_background)
        {
            if (!pathsFixed || _screen != lastScreen) // On decale les path qu'une fois par scene
            {
                // Both values are measured before the background is moved and resized below. A
                // 1024 pixel wide screen over a background rect 512 wide gives an x scale of 2.
                bgTranslation =  OT.view.position - _background.position;
                bgScale = new Vector3((float)Screen.width / _background.rect.width, (float)Screen.height / _background.rect.height, 1);
                FixAllPaths();
            }
            _background.position = new Vector2(0, 0);
            _background.size = new Vector2(Screen.width, Screen.height);
        }
        // On met tout element du jeu en pause
        List<FreeElement> lst = GameManager.GetListElement();
        // Looping over a copy of the list; unlike the mana tutorial, there is no null check here.
        foreach (FreeElement element in lst.ToArray())
        {
            element.isPause = true;
        }
        // On insere le texte du tuto
        _InitializeCallback();
        cantouch = false;
        // Ids outside 1 to 11 give no tutorial; Execute and Exit check for null.
        tutorial = StartTutorial(tutorialId);
        tutTime = 0;
        textColor.a = 0;
        continueText.renderer.material.color = textColor;
    }

    public void SetTutorial(int tutId)
    {
        tutorialId = tutId;
    }

    public void Execute()
    {
        if (tutorial != null)
        {
            tutorial.Execute();
        }
        if (tutTime >= 0)
        {
            tutTime += Time.deltaTime;
            // After 3 seconds the continue text appears, and tutTime becomes -1 to start the fade
            // branch.
            if (tutTime > 3)
            {
                tutTime = -1;
                textColor.a = 0;
                continueText.renderer.material.color = textColor;
                continueText.renderer.enabled = true;
                continueText.text = "Tap to continue";
            }
        }
        else
        {
            textColor.a = Mathf.Min(1, textColor.a + Time.deltaTime * 2);
            continueText.renderer.material.color = textColor;
        }
        
        // Touch is allowed only once the fade has reached exactly 1 through the Mathf.Min clamp
        // and the button is up, so a held press must be released first.
        if (!Input.GetMouseButton(0) && textColor.a == 1)
            cantouch = true;
        
        if (Input.GetMouseButton(0) && cantouch)
        {
            // Drawing is disabled before the tutorial ends.
            StateGPManager.SetCanDrawn(false);
            Flow4Gameplay.Instance.EndTutorial();
        }
    }

    public void Exit()
    {
        PowerUpPrefabFactory.SetPause(false);
        // On relance les element de jeu
        if (tutorial != null)
        {
            tutorial.Exit();
        }
        // On remeet tout element du jeu en non-pause
        List<FreeElement> lst = GameManager.GetListElement();
        foreach (FreeElement element in lst)
        {
            element.isPause = false;
        }
        LineManager.IsPaused = false;
        MenuManager.PauseButtonActive(true);
        // The background is moved off to x -1000 and then deactivated.
        _background.position = new Vector2(-1000,0);
        _ReleaseObject();
    }

    /// <summary>
    /// Initialize the callbacks for all the input (Like the button 'Resume')
    /// </summary>
    private void _InitializeCallback()
    {
        _resumeButton.registerInput = true;
        _resumeButton.onInput = OnInputResumeButton;
    }

    /// <summary>
    /// Make all the object in the flowState visible
    /// </summary>
    private void _ActiveObject()
    {
        _background.gameObject.SetActiveRecursively(true);
    }

    private void _ReleaseObject()
    {
        _background.gameObject.SetActiveRecursively(false);
    }

    #region Callbacks on input

    /// <summary>
    /// rappel lorsque l'on clique sur le sprite 'reprendre'
    /// </summary>
    /// <param name="owner"></param>
    public void OnInputResumeButton(OTObject owner)
    {
        // Input is switched off first so the button cannot end the tutorial a second time.
        _resumeButton.registerInput = false;
        Flow4Gameplay.Instance.EndTutorial();
    }
    #endregion
    #region pour accelerer
    /// <summary>
    /// Cached references, refreshed on each Enter.
    /// </summary>
    private OTFilledSprite _background;
    private OTSprite _resumeButton;
    private OTSprite _screen;
    private TextMesh _text;
    public TextMesh levelText;
    #endregion

    private Color textColor = new Color(0.7843137254901961f, 0.9450980392156862f, 1f, 0f);
    private TextMesh continueText;
    private int tutorialId;
    private Tutorial tutorial;
    private bool cantouch = false;
    private Vector3 bgTranslation;
    private Vector3 bgScale;

    private Tutorial StartTutorial(int tutId)
    {
        switch (tutId)
        {
            case 1: return new Tutorial1(_text, _screen);
            case 2: return new Tutorial2(_text, _screen);
            case 3: return new Tutorial3(_text, _screen);
            case 4: return new Tutorial4(_text, _screen);
            case 5: return new Tutorial5(_text, _screen);
            case 6: return new Tutorial6(_text, _screen);
            case 7: return new Tutorial7(_text, _screen);
            case 8: return new Tutorial8(_text, _screen);
            case 9: return new Tutorial9(_text, _screen);
            case 10: return new Tutorial10(_text, _screen);
            case 11: return new Tutorial11(_text, _screen);
        }
        return null;
    }

    /// <summary>
    /// Seconds since Enter; -1 means the continue text is fading in.
    /// </summary>
    float tutTime = 0;
}
