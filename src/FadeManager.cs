/*
 * Fades an overlay sprite from its current alpha to 1 or 0. The static FadeIn and FadeOut calls
 * reach the instance stored in Start, move the overlay to the view position and arm the fade.
 * Update then interpolates alpha each frame until the duration ends and writes it to the sprite,
 * hiding the renderer whenever alpha is exactly 0.
 */
using UnityEngine;
using System.Collections;

public class FadeManager : MonoBehaviour
{
    private Hashtable tweenParams;
    private float alpha;
    private float start;
    private float end;
    private float startAlpha;
    private float endAlpha;
    private bool fading = false;

    /// <summary>
    /// Assigned in Start, so the static methods need Start to have run first.
    /// </summary>
    private static FadeManager instance;

    void Awake()
    {
    }
	
    // Use this for initialization
	void Start ()
    {
        this.tweenParams = new Hashtable();
        this.tweenParams["name"] = "fading";
        instance = this;
    }

    void Update()
    {
        if (this.fading)
        {
            // start counts elapsed seconds and end holds the duration; e.g. a 0.3 s fade from 0 to
            // 1 has alpha 0.5 after 0.15 s.
            this.start += Time.deltaTime;
            if (this.start >= this.end)
            {
                // Snaps to the target so a fade out ends on exactly 0 and the renderer turns off.
                this.alpha = this.endAlpha;
                this.fading = false;
            }
            else
            {
                this.alpha = Mathf.Lerp(this.startAlpha, this.endAlpha, this.start / this.end);   
            }

            this.GetComponent<OTSprite>().alpha = this.alpha;
            this.GetComponent<MeshRenderer>().enabled = this.alpha == 0 ? false : true;
        }
    }

    public static void FadeIn(float time)
    {
        instance._FadeIn(time);
    }

    public static void FadeOut(float time)
    {
        instance._FadeOut(time);
    }

    /// <summary>
    /// Returns -1 when no fade is running.
    /// </summary>
    public static float GetAlpha()
    {
        if (instance.fading)
            return instance.alpha;
        return -1;
    }

    public void _FadeIn(float time)
    {
        this.GetComponent<OTSprite>().position = OT.view.position;

        this.fading = true;
        this.start = 0;
        this.end = time;
        // Starting from the current alpha lets a fade reversed midway continue from where it was.
        this.startAlpha = this.alpha;
        this.endAlpha = 1;
        this.GetComponent<MeshRenderer>().enabled = this.alpha == 0 ? false : true;
    }

    public void _FadeOut(float time)
    {
        this.GetComponent<OTSprite>().position = OT.view.position;

        this.fading = true;
        this.start = 0;
        this.end = time;
        this.startAlpha = this.alpha;
        this.endAlpha = 0;
        this.GetComponent<MeshRenderer>().enabled = this.alpha == 0 ? false : true;
    }

    /// <summary>
    /// Sets only the field; the sprite changes when the next fade starts from this value.
    /// </summary>
    public void SetAlpha(float a)
    {
        this.alpha = a;
    }

    /// <summary>
    /// Makes the overlay opaque at once without starting a fade.
    /// </summary>
    public void FadeScreen()
    {
        this.GetComponent<OTSprite>().position = OT.view.position;
        this.alpha = 1;
        this.GetComponent<OTSprite>().alpha = this.alpha;
        this.GetComponent<MeshRenderer>().enabled = true;
    }

    
}
