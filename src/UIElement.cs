/*
 * Tweens a UI element's position, scale and alpha between a rest pose captured once in Init and a
 * target built from a Params value. FadeIn and FadeOut both go through Begin, which sets timing
 * and targets and applies the first frame at once. Update counts down the delay and then the time,
 * using unscaled time, and calls ApplyChanges to turn the remaining time into a blend factor.
 * Fade-in blends from the target back to the rest pose; fade-out blends from the rest pose to the
 * target. Alpha is written to a CanvasGroup if one exists, otherwise to an Image, otherwise to a
 * Text.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class UIElement : MonoBehaviour
{
    /// <summary>
    /// The shift values add to the rest position, scale multiplies the rest scale, and alpha is
    /// absolute. A Params created with new leaves scale and alpha at 0; Reset sets both to 1 but
    /// leaves waitFrame and the curves unchanged.
    /// </summary>
    public struct Params
    {
        public float time; 
        public float delay; 
        public float shiftX; 
        public float shiftY; 
        public float scale; 
        public float alpha;
        public bool waitFrame;
        public AnimationCurve curve;
        public AnimationCurve scaleCurve;

        public void Reset()
        {
            time = 0f;
            delay = 0f;
            shiftX = 0f;
            shiftY = 0f;
            scale = 1f;
            alpha = 1f;
        }
    }

    private float delay;
    private float initialTime; 
    private float time;
    private bool waitFrame;

    private AnimationCurve curve; 
    private AnimationCurve scaleCurve; 
    private bool animating;

    private Vector2 initialPos;
    private Vector3 initialScale;
    private float initialAlpha;

    private Vector2 targetPos;
    private Vector2 targetScale;
    private float targetAlpha;

    private RectTransform rtform;
    private UnityEngine.UI.Image image;
    private UnityEngine.UI.Text text;
    private CanvasGroup group;
    private bool fadeOutMode = false;
    private bool initiated;
    public bool paused;

    public bool isAnimating
    {
        get { return animating; }
    }

    void Awake()
    {
        Init();
    }

    void Init()
    {
        // The rest pose is read only once, so later tweens always blend relative to the first
        // captured pose.
        if (initiated) return;

        initiated = true;

        rtform = this.transform as RectTransform;
        initialPos = rtform.anchoredPosition;
        initialScale = rtform.localScale;

        group = GetComponent<CanvasGroup>();
        // Only the first component found in the order CanvasGroup, Image, Text is used for alpha.
        if (group != null)
        {
            initialAlpha = group.alpha;
        }
        else
        {
            image = GetComponent<UnityEngine.UI.Image>();
            if (image != null)
            {
                initialAlpha = image.color.a;
            }
            else
            {
                text = GetComponent<UnityEngine.UI.Text>();
                if (text != null)
                {
                    initialAlpha = text.color.a;
                }
            }
        }
    }

    public void SetScale(Vector2 _scale)
    {
        // Changing the rest scale makes later tweens scale relative to the new value.
        initialScale = _scale;
        this.transform.localScale = _scale;
    }

    public void FadeIn(Params parameters)
    {
        fadeOutMode = false;
        Begin(parameters);
    }

    public void FadeOut(Params parameters)
    {
        fadeOutMode = true; 
        Begin(parameters);
    }

    public void GoToEndNow()
    {
        // With time at 0, ApplyChanges places the element at its end pose: the rest pose for a
        // fade-in, the target for a fade-out.
        time = 0;
        waitFrame = false;
        delay = 0;
        ApplyChanges();
        animating = false;
    }

    private void Begin(Params parameters)
    {
        // The rest pose is read first, as FadeIn may come before Awake on an inactive object.
        Init();
        // initialTime stays fixed as the divisor in ApplyChanges while time counts down.
        initialTime = parameters.time;
        time = parameters.time;
        delay = parameters.delay;

        targetPos.x = initialPos.x + parameters.shiftX;
        targetPos.y = initialPos.y + parameters.shiftY;
        targetScale = initialScale * parameters.scale;
        targetAlpha = parameters.alpha;

        curve = parameters.curve;
        scaleCurve = parameters.scaleCurve;
        waitFrame = parameters.waitFrame;

        animating = true;
        // Applying at once shows the start pose on this frame; a fade-in with shiftY -800 appears
        // 800 below rest immediately instead of flashing at rest for a frame.
        ApplyChanges();
    }

    public void OnClickCallback(Action<UIElement> Callback)
    {
        UnityEngine.UI.Button bt = GetComponent<UnityEngine.UI.Button>();
        // The wrapper passes this element to the callback. Each call adds another listener to the
        // button.
        bt.onClick.AddListener(delegate(){ Callback(this); });
    }

    public void OnClickCallback(UnityEngine.Events.UnityAction Callback)
    {
        UnityEngine.UI.Button bt = GetComponent<UnityEngine.UI.Button>();
        bt.onClick.AddListener(Callback);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (paused) return;

        if (waitFrame)
        {
            // waitFrame skips exactly one Update before the delay starts counting.
            waitFrame = false;
            return;
        }

        if (animating)
        {
            if (delay > 0f)
            {
                // Frames spent on the delay do not advance time; the countdown begins on the next
                // frame.
                delay -= Time.unscaledDeltaTime;
                return;
            }

            time -= Time.unscaledDeltaTime;
            ApplyChanges();

            if (time <= 0f)
            {
                animating = false;
            }
        }
    }

    private void ApplyChanges()
    {
        float alpha = 0f;
        if (initialTime == 0)
        {
            alpha = 1f;
        }
        else
        {
            // Max stops overshoot on the last frame. With initialTime 0.5 and 0.25 left, the
            // factor is 0.5, and 0.5 again after a fade-out flips it.
            alpha = Mathf.Max(time, 0) / initialTime;
        }

        if (fadeOutMode) alpha = 1f - alpha;
        // The scale blend is taken before curve is applied, so scaleCurve and curve each shape the
        // same raw factor independently.
        float scaleAlpha = alpha;

        if (scaleCurve != null)
        {
            scaleAlpha = scaleCurve.Evaluate(scaleAlpha);
        }

        if (curve != null)
        {
            alpha = curve.Evaluate(alpha);
        }

        // Called here because GoToEndNow may come before Awake on an inactive object.
        Init();

        rtform.anchoredPosition = Vector2.Lerp(initialPos, targetPos, alpha);
        rtform.localScale = Vector3.Lerp(initialScale, targetScale, scaleAlpha);

        if (group != null)
            group.alpha = Mathf.Lerp(initialAlpha, targetAlpha, alpha);
        else
        {
            if (image != null)
            {
                Color c = image.color;
                c.a = Mathf.Lerp(initialAlpha, targetAlpha, alpha);
                image.color = c;
            }
            else
            {
                if (text != null)
                {
                    Color c = text.color;
                    c.a = Mathf.Lerp(initialAlpha, targetAlpha, alpha);
                    text.color = c;
                }
            }
        }
    }

    /// <summary>
    /// Reports whether any element in the set is still tweening, which lets callers wait until a
    /// group has finished.
    /// </summary>
    public static bool IsAnyAnimating(UIElement[] elements)
    {
        foreach (var x in elements)
        {
            if (x.animating) return true;
        }

        return false;
    }

    public static bool IsAnyAnimating(List<UIElement> elements)
    {
        foreach (var x in elements)
        {
            if (x.animating) return true;
        }

        return false;
    }
}
