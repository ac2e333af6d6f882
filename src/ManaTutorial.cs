/*
 * Shows the mana help screen over a paused game and closes it when the player taps. Enter hides
 * the HUD and pause button, pauses lines, every listed element and element creation, then places
 * the helper text under the background at half size. Execute runs each frame after Enter. It waits
 * 2.5 seconds, fades in "Tap to continue" and ends the tutorial through Flow4Gameplay on a press
 * that begins after the wait. Exit undoes Enter's changes, including the text scale it saved, and
 * then saves player stats.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManaTutorial
{
    /// <summary>
    /// Created eagerly, and the private constructor keeps this the only instance, reached through
    /// Instance.
    /// </summary>
    static readonly ManaTutorial instance = new ManaTutorial();
    private ManaTutorial()
    {
    }

    public static ManaTutorial Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Alpha starts at 0 so the helper text can fade in from invisible once the wait ends.
    /// </summary>
    private Color textCol = new Color(0.7843137254901961f, 0.9450980392156862f, 1f, 0f);
    private bool cantouch = false;
    private TextMesh helperText;
    /// <summary>
    /// Counts seconds since Enter while zero or above; Execute sets it to -1 to switch from waiting
    /// to fading.
    /// </summary>
    private float imageTime = 0;
    private Vector3 origScale;

    public void Enter()
    {
        GUIManager.HideHUD();
        MenuManager.PauseButtonActive(false);
        MenuManager.instance.manaText.gameObject.renderer.enabled = true;
        LineManager.IsPaused = true;
        List<FreeElement> lst = GameManager.GetListElement();
        // Null entries in the element list are skipped, here and in Exit.
        for (int i = 0; i < lst.Count; i++ )
        {
            if (lst[i] != null)
                lst[i].isPause = true;
        }
        Flow4Gameplay.Instance.StopCreate = true;
        imageTime = 0f;
        cantouch = false;
        helperText = GameObject.Find("helperText").GetComponent<TextMesh>();
        helperText.renderer.enabled = false;

        var bg = GameManager.GetBackground();
        // Puts the text below the background's centre by size.y / 2.5; a background 800 units tall
        // puts it 320 units below centre.
        helperText.transform.position = new Vector3(bg.position.x, bg.position.y - bg.size.y / 2.5f, helperText.transform.position.z);
        origScale = helperText.transform.localScale;
        // Halved here and restored from origScale in Exit, so Exit must follow an Enter that set
        // origScale.
        helperText.transform.localScale = new Vector3(origScale.x / 2, origScale.y / 2, origScale.z / 2);
        GameManager.instance.manaTutorial.SetActiveRecursively(true);
    }

    public void Execute()
    {
        // While the button is up, touching is allowed only after the 2.5 s wait; a held press
        // leaves cantouch as it was.
        if (!Input.GetMouseButton(0))
            cantouch = imageTime > 2.5f || imageTime < 0f;

        if (imageTime >= 0)
        {
            imageTime += Time.deltaTime;
            if (!Input.GetMouseButton(0)) cantouch = imageTime > 2.5f;
            if (imageTime > 2.5f)
            {
                // Negative time sends later frames to the fade branch and keeps this setup from
                // running twice.
                imageTime = -1;
                textCol.a = 0;
                helperText.renderer.material.color = textCol;
                helperText.renderer.enabled = true;
                helperText.text = "Tap to continue";
            }
        }
        else
        {
            // Alpha rises by 2 per second, so the text is fully visible 0.5 seconds after the
            // wait, clamped at 1.
            textCol.a = Mathf.Min(1, textCol.a + Time.deltaTime * 2);
            helperText.renderer.material.color = textCol;
            if (!Input.GetMouseButton(0)) cantouch = true;
        }
        
        // A press held since before the wait leaves cantouch false, so the finger must lift and
        // press again.
        if (Input.GetMouseButton(0) && cantouch)
        {
            Flow4Gameplay.Instance.EndManaTutorial();
        }
    }

    public void Exit()
    {
        helperText.transform.localScale = origScale;
        helperText.renderer.enabled = false;
        List<FreeElement> lst = GameManager.GetListElement();
        for (int i = 0; i < lst.Count; i++ )
        {
            if (lst[i] != null)
                lst[i].isPause = false;
        }
        LineManager.IsPaused = false;
        MenuManager.PauseButtonActive(true);
        GUIManager.ShowHUD();
        Flow4Gameplay.Instance.StopCreate = false;
        GameManager.instance.manaTutorial.SetActiveRecursively(false);
        // Stats are saved each time the mana tutorial closes.
        PlayerStatInfo.SaveStatInfo();
    }
}
