/*
 * Full-screen black overlay. Show activates it, makes the image block raycasts and fades it to
 * opaque; Hide stops blocking at once, fades it to clear and then deactivates it. Both fades run
 * through FadeIn, which steps a value from 0 to 1 at 4 per second of unscaled time, so each takes
 * about a quarter second.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class UIFadeToBlack : UIInitDisabled 
{
    public static UIFadeToBlack I;

    public Image image;

    public override void OnInit()
    {
        I = this;
        // The overlay starts active and blocking, so the screen stays covered until Hide runs.
        this.gameObject.SetActive(true);
        image.raycastTarget = true;
    }

    public IEnumerator Show()
    {
        // enable raycast
        this.gameObject.SetActive(true);
        image.raycastTarget = true;

        yield return FadeIn(4f, delegate(float a) 
        {
            Util.SetAlpha(image, a);
        });
    }

    public IEnumerator Hide()
    {
        image.raycastTarget = false;

        yield return FadeIn(4f, delegate(float a) 
        {
            Util.SetAlpha(image, 1-a);
        });

        this.gameObject.SetActive(false);
    }

    IEnumerator FadeIn(float speed, Action<float> eachFrameCallback)
    {
        float alpha = 0;

        // The callback gets 0 before the loop, so the fade starts from its start value rather than
        // from whatever alpha was left.
        eachFrameCallback(alpha);

        while (alpha < 1f)
        {
            alpha += Time.unscaledDeltaTime * speed;
            // The clamp makes the last callback receive exactly 1, which also ends the loop.
            alpha = Mathf.Clamp01(alpha);

            eachFrameCallback(alpha);
            yield return null;
        }
    }
}
