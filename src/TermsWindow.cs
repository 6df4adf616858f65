/*
 * A modal window that shows either the terms text or the privacy text under a matching caption.
 * Show swaps the text and, if the window is not already open, builds the animation parameters,
 * scrolls to the top, activates the object and starts UpdateCoroutine. The coroutine fades in
 * three elements, then waits until OnCloseClick clears the shared opened flag, then fades them out
 * and deactivates the object.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TermsWindow : UIInitDisabled
{
    public static TermsWindow I;

    private bool opened;
    private UIElement.Params hideShowAnimation;
    private UIElement.Params contentAnimation;
    private UIElement.Params bgAnimation;
    public UIElement selfAnim;
    public UIElement contentAnim;
    public UIElement bgAnim;
    public ScrollRect scroll;
    public Text caption;
    public Text termsText;
    public Text privacyText;

    public override void OnInit()
    {
        I = this;
        this.gameObject.SetActive(false);
    }

    public void Show(bool isTerms)
    {
        termsText.gameObject.SetActive(isTerms);
        privacyText.gameObject.SetActive(!isTerms);
        caption.text = isTerms ? "Terms" : "Privacy";

        // The text is switched before this check, so calling Show on an open window swaps between
        // terms and privacy without replaying the animation.
        if (opened) return;
        opened = true;

        // With FadeIn, UIElement starts at these target values and blends back to its rest pose.
        // Here the window therefore slides up into place from 800 units below.
        hideShowAnimation = new UIElement.Params()
        {
            time = 0.5f,
            alpha = 1f,
            scale = 1f,
            shiftY = -800f,
            curve = UI.data.mainMenuButtonShowCurve
        };

        contentAnimation = new UIElement.Params()
        {
            time = 0.1f,
            alpha = 0f,
            scale = 1f
        };

        bgAnimation = new UIElement.Params()
        {
            time = 0.5f,
            alpha = 0f,
            scale = 1f
        };

        // Setup initial
        scroll.normalizedPosition = new Vector2(0, 1);

        // The object is activated before StartCoroutine because Unity cannot start a coroutine on
        // an inactive object.
        this.gameObject.SetActive(true);
        // A previous opening still closing is stopped, so it cannot deactivate this one.
        StopAllCoroutines();
        StartCoroutine(UpdateCoroutine());
    }

    IEnumerator UpdateCoroutine()
    {
        hideShowAnimation.delay = 0f;
        // The content's fade begins 0.3 s after the window's slide starts and lasts only 0.1 s.
        contentAnimation.delay = 0.3f;
        selfAnim.FadeIn(hideShowAnimation);
        contentAnim.FadeIn(contentAnimation);
        bgAnim.FadeIn(bgAnimation);

        while (selfAnim.isAnimating || contentAnim.isAnimating || bgAnim.isAnimating) yield return null;
        while (opened) yield return null;

        // Both delays are zeroed so all three elements fade out together.
        contentAnimation.delay = 0f;
        hideShowAnimation.delay = 0f;
        selfAnim.FadeOut(hideShowAnimation);
        contentAnim.FadeOut(contentAnimation);
        bgAnim.FadeOut(bgAnimation);

        while (selfAnim.isAnimating || contentAnim.isAnimating || bgAnim.isAnimating) yield return null;

        this.gameObject.SetActive(false);
    }

    public void OnCloseClick()
    {
        opened = false;
    }
}
