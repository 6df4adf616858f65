/*
 * Shows a share prompt for the pending shareEvent, animates it in, waits until a button clears
 * opened, then animates it out and hides the object. Show starts UpdateCoroutine, and the three
 * click handlers end it. Only the OK path, marked by okClicked, sends the stored event through
 * FBQuabenia.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ShareWindow : UIInitDisabled
{
    public static ShareWindow I = null;
    /// <summary>
    /// Pending event to share. Show does nothing while it is null, and Close and Never clear it
    /// before the coroutine ends.
    /// </summary>
    public static Event shareEvent = null;

    public class Event
    {
        public enum Type { BuyShip, OpenWorld, NewHighscore }
        Type type;
        int id;
        string name;
        int value;

        public Event(Type _type, int _id, string _name, int _value = 0)
        {
            type = _type;
            id = _id;
            name = _name;
            value = _value;
        }

        public void Send()
        {
            switch (type)
            {
                case Type.BuyShip: FBQuabenia.NewShipEvent(id, name); break;
                case Type.OpenWorld: FBQuabenia.UnlockedNewMapEvent(id, name); break;
                case Type.NewHighscore: FBQuabenia.HighscoreEvent(id, name, value); break;
            }
        }
    }

    bool opened = false;
    bool okClicked = false;
    UIElement.Params hideShowAnimation;
    UIElement.Params bgAnimation;
    public UIElement selfAnim;
    public UIElement bgAnim;

    public override void OnInit()
    {
        I = this;

        gameObject.SetActive(false);
    }

    public void Show()
    {
        // Each check returns without clearing shareEvent, so a blocked call keeps the event for a
        // later Show.
        if (UI.IsAnotherSingleWindowOpened(this)) return;
        if (shareEvent == null) return;
        if (Shared.data.dontShowShare) return;
        if (FBQuabenia.isEditor) return;
        if (!FBQuabenia.isReady) return;
        if (Application.internetReachability == NetworkReachability.NotReachable) return;
        // Prevents a second coroutine from starting while the window is still open.
        if (opened) return;
        Shared.Save();
        opened = true;
        okClicked = false;

        hideShowAnimation = new UIElement.Params() { time = 0.5f, alpha = 1, scale = 1, shiftY = -800, curve = UI.data.mainMenuButtonShowCurve };
        bgAnimation = new UIElement.Params() { time = 0.5f, alpha = 0, scale = 1 };
        gameObject.SetActive(true);
        StartCoroutine(UpdateCoroutine());
    }

    IEnumerator UpdateCoroutine()
    {
        selfAnim.FadeIn(hideShowAnimation);
        bgAnim.FadeIn(bgAnimation);
        while (selfAnim.isAnimating || bgAnim.isAnimating) yield return null;

        while (opened) yield return null;

        selfAnim.FadeOut(hideShowAnimation);
        bgAnim.FadeOut(bgAnimation);
        while (selfAnim.isAnimating || bgAnim.isAnimating) yield return null;

        gameObject.SetActive(false);
        // Runs only after fade-out, so the event is sent with the window hidden.
        if (okClicked)
        {
            if (shareEvent != null)
            {
                shareEvent.Send();
                shareEvent = null;
            }
        }
    }

    public void OnCloseClick()
    {
        shareEvent = null;
        opened = false;
    }

    public void OnNeverClick()
    {
        opened = false;
        shareEvent = null;
        // Saving the flag makes Show skip the window on every later call.
        Shared.data.dontShowShare = true;
        Shared.Save();
    }

    public void OnOkClick()
    {
        opened = false;
        okClicked = true;
        // The coins are granted and saved at click time, before the event is sent.
        Shared.data.coins += 1000;
        Shared.Save();
    }
}
