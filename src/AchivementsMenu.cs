/*
 * Builds one achievement row per entry of UI.data.achivements by cloning a template, then animates
 * the rows, the back button and the shared upper panel in and out. Create does the cloning;
 * BeginFadeIn logs the screen and refreshes the rows; FadeIn and FadeOut start their animations
 * and return WaitAnimations, which yields until no UIElement under this menu and not UpperPanel is
 * still animating.
 */
using UnityEngine;
using Prime31;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Achievements menu: one UIAchItem per entry of UI.data.achivements, cloned from sourceItem.
/// </summary>
public class AchivementsMenu : UIMenu {

    public static AchivementsMenu I;
    public GameObject sourceItem;
    public UIElement backButton;
    [NonSerialized]
    public UIElement upperPanel;
    public Action OnBackClickCallback;
    List<UIAchItem> items = new List<UIAchItem>();

    public override void OnInit()
    {
        I = this;

        gameObject.SetActive(false);
    }

    public override void Create()
    {
	    // create
	    foreach (var x in UI.data.achivements)
	    {
            GameObject go = Util.Clone(sourceItem);
            go.SetActive(true);
		    UIAchItem ach = go.GetComponent<UIAchItem>();
		    ach.Init(x);
		    items.Add(ach);
	    }

	    // The template is destroyed only after every clone exists, so it never appears as a row of
	    // its own.
	    Util.Destroy(sourceItem);
	}

    /// <summary>
    /// upperPanel is not serialized, so code must assign it before Close, which reads its
    /// gameObject.
    /// </summary>
    public void Close()
    {
        Util.Destroy(gameObject);
        Util.Destroy(upperPanel.gameObject);
    }
	
	void Update () {
	
	}

    public override void BeginFadeIn()
    {
        GoogleAnalytics.I.LogScreen("Achivements Menu");
        GoogleAnalytics.I.DispatchHits();
        // Progress may have changed since Create, so every row reads it again.
        foreach (var x in items) x.Refresh();
    }

    public override IEnumerator FadeIn()
    {
        UpperPanel.Show(this);
        var p = new UIElement.Params { time = 0.5f, alpha = 0, scale = 1 };
        backButton.FadeIn(p);
        // Rows drop in 0.05 s apart, top to bottom.
        p.alpha = 1;
        p.shiftY = -600;
        p.curve = UI.data.mainMenuButtonShowCurve;
        foreach (var x in items)
        {
            x.animatedContent.FadeIn(p);
            p.delay += 0.05f;
        }
        // The fades run on their own; the returned enumerator only lets the caller wait for them
        // to end.
        return WaitAnimations();
    }

    public override IEnumerator FadeOut()
    {
        UpperPanel.Hide();
        var p = new UIElement.Params { time = 0.25f, alpha = 0, scale = 1 };
        backButton.FadeOut(p);
        foreach (var x in items) x.animatedContent.FadeOut(p);
        return WaitAnimations();
    }

    IEnumerator WaitAnimations()
    {
        UIElement[] elems = GetComponentsInChildren<UIElement>();
        while (UIElement.IsAnyAnimating(elems) || UpperPanel.IsAnimating)
            yield return null;
    }
}
