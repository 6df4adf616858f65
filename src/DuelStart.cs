/*
 * Runs the intro animation before an online duel, on this screen's sprites and UI groups. Init
 * activates every element and makes it invisible, so it must run before Show. Show fades in the
 * local player's hex, grid and wins, and then the opponent's loading pieces. Hide brings the
 * opponent in and slides both sides to start points chosen by server or client role. It then fades
 * everything out, deactivates it and disables this component. Each timed step goes through FadeIn,
 * which feeds a 0-to-1 value into a callback frame by frame.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class DuelStart : MonoBehaviour {

    /// <summary>
    /// Set to the last instance to wake, so other code can reach this screen without a reference.
    /// </summary>
    public static DuelStart I;

    public CanvasGroup networkingBegin;
    public SpriteRenderer playerHex;
    public SpriteRenderer playerHexGlow;
    public SpriteRenderer oppLoading;
    public SpriteRenderer oppHexLoading;
    public SpriteRenderer oppHex;
    public SpriteRenderer oppHexGlow;

    public SpriteRenderer hexGrid;

    public Text waitingText;

    public Transform serverStartPoint;
    public Transform clientStartPoint;

    public CanvasGroup myWinsGroup;
    public CanvasGroup oppWinsGroup;

    public Text myWins;
    public Text oppWins; 

    bool testHide;

    void Awake()
    {
        I = this;
    }

    /// <summary>
    /// Activates the renderer's object but leaves it transparent, so a later fade can reveal it.
    /// </summary>
    void InitElement(SpriteRenderer sr)
    {
        sr.gameObject.SetActive(true);
        sr.SetAlpha(0);
    }

    public void Init()
    {
        InitElement(playerHex);
        InitElement(playerHexGlow);
        InitElement(oppLoading);
        InitElement(oppHex);
        InitElement(oppHexGlow);
        InitElement(oppHexLoading);
        InitElement(hexGrid);
        networkingBegin.gameObject.SetActive(true);
        networkingBegin.alpha = 0;
        // Starts almost invisible, and Show's first fade scales it up to full size along with the
        // alphas.
        waitingText.transform.localScale = Vector3.one * 0.001f;
        myWinsGroup.alpha = 0;
        oppWinsGroup.alpha = 0;
    }

    public IEnumerator Show()
    {
        myWins.text = "WINS: " + Util.FormatK(Shared.data.onlineWins);

        // At speed 2 each fade takes about half a second, and the three run one after another, so
        // the opponent pieces appear only after the local side is fully shown.
        yield return FadeIn(2, a => {
            networkingBegin.alpha = a;
            playerHex.SetAlpha(a);
            playerHexGlow.SetAlpha(a);
            hexGrid.SetAlpha(a);
            myWinsGroup.alpha = a;
            waitingText.transform.localScale = Vector3.one * a;
        });

        yield return FadeIn(2, a => {
            oppHexLoading.SetAlpha(a);
        });

        yield return FadeIn(2, a => {
            oppLoading.SetAlpha(a);
        });
    }


    /// <summary>
    /// Calls the callback once with 0 before any frame passes. Each frame it then adds deltaTime
    /// times speed, clamped, so the last call gets exactly 1. At speed 2 and 60 fps that is about
    /// 30 steps, and the loop ends after the frame that reaches 1.
    /// </summary>
    IEnumerator FadeIn(float speed, System.Action<float> eachFrameCallback)
    {
        float alpha = 0;

        eachFrameCallback(alpha);

        while (alpha < 1)
        {
            alpha += Time.deltaTime * speed;
            alpha = Mathf.Clamp01(alpha);
            eachFrameCallback(alpha);
            yield return null;
        }
    }

    public IEnumerator Hide()
    {
        // Cross-fade in which the loading pieces, grid and banner go out while the opponent's hex,
        // glow and wins come in.
        yield return FadeIn(2, a => {
            oppHexLoading.SetAlpha(1 - a);
            oppLoading.SetAlpha(1 - a);
            hexGrid.SetAlpha(1 - a);
            networkingBegin.alpha = 1 - a;
            oppHex.SetAlpha(a);
            oppHexGlow.SetAlpha(a);
            oppWinsGroup.alpha = a;
        });

        // The parents are moved, so each hex travels with its glow. Start positions are captured
        // once so every Lerp runs from a fixed origin.
        Transform left = playerHex.transform.parent;
        Transform right = oppHex.transform.parent;

        Vector3 leftPos = left.position;
        Vector3 rightPos = right.position;

        Vector3 folowLeft = serverStartPoint.position;
        Vector3 folowRight = clientStartPoint.position;

        // On the client the targets are swapped, so the left side (the local player) ends at
        // clientStartPoint, and on the server at serverStartPoint.
        if(!NetworkGame.isServer)
        {
            folowLeft = clientStartPoint.position;
            folowRight = serverStartPoint.position;
        }

        yield return FadeIn(1, a => {

            left.position = Vector3.Lerp(leftPos, folowLeft, a);
            right.position = Vector3.Lerp(rightPos, folowRight, a);
            
            // Each frame, any ship that exists is pinned to its moving hex.
            if(PlayerShip.I)
            {
                PlayerShip.I.transform.position = left.position;
            }

            if(PlayerShip.networkOpponent)
            {
                PlayerShip.networkOpponent.transform.position = right.transform.position;
            }
            
        });

        yield return FadeIn(1, a => {
            playerHex.SetAlpha(1-a);
            playerHexGlow.SetAlpha(1-a);
            oppHex.SetAlpha(1-a);
            oppHexGlow.SetAlpha(1-a);
            myWinsGroup.alpha = 1-a;
            oppWinsGroup.alpha = 1-a;

            if(PlayerShip.networkOpponent)
            {
                // During the fade-out, the opponent's trails ramp from 0 up to 0.2.
                PlayerShip.networkOpponent.SetTrailsAlpha(a * 0.2f);
            }
        });

        if(PlayerShip.networkOpponent)
        {
            PlayerShip.networkOpponent.SetTrailsAlpha(0.2f); //make opponent darker
        }

        HideGameObjects();

        // Waits one frame before disabling this component, which stops the spinner and wins
        // updates in Update.
        yield return null;
        enabled = false;
    }

    public void HideGameObjects()
    {
        playerHex.gameObject.SetActive(false);
        playerHexGlow.gameObject.SetActive(false);
        oppLoading.gameObject.SetActive(false);
        oppHexLoading.gameObject.SetActive(false);
        oppHex.gameObject.SetActive(false);
        oppHexGlow.gameObject.SetActive(false);
        hexGrid.gameObject.SetActive(false);
        networkingBegin.gameObject.SetActive(false);
        myWinsGroup.gameObject.SetActive(false);
        oppWinsGroup.gameObject.SetActive(false);
    }

    void Update () {
        // Spins the loading indicator at 400 degrees per second.
        oppLoading.transform.Rotate(Vector3.back, Time.deltaTime * 400);

        if(Input.GetKeyDown(KeyCode.Return))
        {
            testHide = true;
        }

        // Refreshed every frame from Game.I, so the opponent's count shown during Hide's fade is
        // current.
        oppWins.text = "WINS: " + Util.FormatK(Game.I.opponentWins);
    }
}
