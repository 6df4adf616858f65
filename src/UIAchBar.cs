/*
 * Progress bar that sets the fill width from a 0 to 1 value. SetDelta either applies the value at
 * once and disables the component, or, when smooth is set, stores it as a target and enables
 * Update to ease toward it each frame.
 */
using UnityEngine;

public class UIAchBar : MonoBehaviour
{
    public UnityEngine.UI.Image fill;
    public float minWidth;
    public float maxWidth;
    public bool smooth;
    private float delta;
    private float lerpDelta;

    public void SetDelta(float d)
    {
        // Disable updating when delta is stable
        if (!smooth)
        {
            delta = d;
            UpdateBar(d);
            enabled = false;
        }
        else
        {
            lerpDelta = d;
            enabled = true;
        }
    }

    void UpdateBar(float d)
    {
        // A value of 0 or less hides the fill. Otherwise the width is never below minWidth: with
        // maxWidth 200 and minWidth 20, d 0.25 gives 50 and d 0.05 gives 20.
        fill.gameObject.SetActive(d > 0);

        d = Mathf.Clamp01(d);
        Vector2 size = fill.rectTransform.sizeDelta;
        size.x = Mathf.Max(minWidth, d * maxWidth);

        fill.rectTransform.sizeDelta = size;
    }

    void Update()
    {
        // At 60 fps the factor is about 0.27, so each frame covers roughly a quarter of the
        // remaining gap. Update keeps running after the target is reached.
        delta = Mathf.Lerp(delta, lerpDelta, Time.deltaTime * 16f);
        UpdateBar(delta);
    }
}
