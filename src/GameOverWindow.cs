/*
 * Runs the end-of-round window. Show fills the texts from a Data snapshot, hides the stars and
 * starts ShowCoroutine. The coroutine slides the window in and, offline, counts the score up while
 * popping stars. It then waits for the replay or menu button. The click handlers only set flags,
 * which the coroutine polls through IsBreakAndExit, so the coroutine also does the closing: it
 * fades to black, replays or loads the menu scene, then deactivates the window and clears opened.
 */
using System.Collections;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class GameOverWindow : UIInitDisabled
{
  /// <summary>
  /// Snapshot of the finished round passed to Show; the three star fields are score thresholds
  /// compared against the counted score.
  /// </summary>
  public struct Data
  {
    public int score;
    public int bestScore;
    public int coins;
    public int star1score;
    public int star2score;
    public int star3score;

  }

  public static GameOverWindow I;
  Data d;
  public Text scoreText;
  public Text coinsText;
  public Text bestScoreText;
  public UIElement star1;
  public UIElement star2;
  public UIElement star3;
  public UIElement windowAnim;
  public GameObject particlesPrefab;
  public Transform particlesRoot;
  /// <summary>
  /// Value shown during the count-up, kept as a float so fractional per-frame steps accumulate.
  /// </summary>
  float score;
  /// <summary>
  /// True for the whole life of ShowCoroutine, so a second Show is ignored until the window has
  /// closed.
  /// </summary>
  bool opened;
  public AnimationCurve starScaleCurve;
  public AnimationCurve moveCurve;
  public UIElement backgroundTint;
  public GameObject offlineRoot;
  public GameObject onlineRoot;
  public GameObject winnerRoot;
  public GameObject looserRoot;
  public Text onlineReward;
  public override void OnInit()
  {
    I = this;
    gameObject.SetActive(false);
  }
  public void Show(Data d)
  {
    
    if (opened)
      return;
    this.d = d;
    score = 0;
    bestScoreText.text = d.bestScore.ToString();
    coinsText.text = d.coins.ToString();
    scoreText.text = "0";
    onlineReward.text = Game.I.worldData.onlineWinCoinsReward.ToString();
    star1.gameObject.SetActive(false);
    star2.gameObject.SetActive(false);
    star3.gameObject.SetActive(false);
    // Stars start at 1.2 scale and hidden; CheckStar reveals each one with starScaleCurve when its
    // threshold is reached.
    star1.SetScale(Vector3.one * 1.2f);
    star2.SetScale(Vector3.one * 1.2f);
    star3.SetScale(Vector3.one * 1.2f);
    gameObject.SetActive(true);

    offlineRoot.SetActive(!Game.I.onlineMode);
    onlineRoot.SetActive(Game.I.onlineMode);
    winnerRoot.SetActive(NetworkGame.I.opponentDied);
    looserRoot.SetActive(!NetworkGame.I.opponentDied);
    StartCoroutine(ShowCoroutine());


  }

  private bool IsBreakAndExit()
  {
    return menuClicked || replayClicked;
  }


  public IEnumerator ShowCoroutine()
  {
    if (opened)
      yield break;

    opened = true;
    // Clears flags from an earlier showing so IsBreakAndExit does not end this one at once.
    replayClicked = false;
    menuClicked = false;

    UIElement.Params p = new UIElement.Params();
    p.time = 0.5f;
    p.delay = 0f;
    p.alpha = 1f;
    p.scale = 1f;
    p.shiftX = 0;
    p.shiftY = -800;
    p.curve = moveCurve;

    windowAnim.FadeIn(p);
    // The tint reuses the timing but drops the curve and movement and fades from alpha 0.
    p.curve = null;
    p.alpha = 0f;
    p.shiftY = 0f;
    backgroundTint.FadeIn(p);

    while (windowAnim.isAnimating || backgroundTint.isAnimating)
      yield return null;
    GameAchievements.I.Show();

    // The bottom banner is shown only when achievements are not being displayed.
    if (!GameAchievements.I.displaying)
      Commercial.ShowBottomBanner();
   

    if (!Game.I.onlineMode)
    {

      // The speed makes the count take about 1/8 second per earned star, plus the star pauses. For
      // example, score 400 with 2 stars gives 400*8/2 = 1600 points per second, or 0.25 s. The Max
      // calls keep the speed positive at score 0 and the divisor nonzero with no stars.
      float incrSpeed = Mathf.Max(d.score, 1) * 8;
      incrSpeed /= Mathf.Max(1, Util.StarsCount(d.score, d.star1score, d.star2score, d.star3score));

      Sound scoreSound = null;

      while (score < d.score)
      {
        // A click ends the count early, leaving the shown score below d.score.
        if (IsBreakAndExit())
          break;

        // The counting sound is started only once per count-up.
        if (scoreSound == null)
        {
          scoreSound = SoundPlayHelper.Play(SoundData.I.score);
        }
        score += Time.deltaTime * incrSpeed;
        // Clamps so the last shown value equals d.score exactly and the loop ends.
        if (score > d.score)
          score = d.score;
        int scoreI = Util.Round(score);

        // Yielding CheckStar runs it as a nested coroutine, so the count pauses 0.2 s whenever a
        // star appears.
        yield return CheckStar(star1, scoreI, d.star1score);
        yield return CheckStar(star2, scoreI, d.star2score);
        yield return CheckStar(star3, scoreI, d.star3score);

        scoreText.text = scoreI.ToString();
        yield return null;
      }
    }

    // Online mode skips the count and comes straight here to wait for a button.
    while (!IsBreakAndExit())
      yield return null;

    Commercial.DestroyBottomBanner();

    // The fade to black finishes before the replay or scene load starts.
    yield return UIFadeToBlack.I.Show();

    if (replayClicked)
      Game.I.Replay();
    else
      Loading.Load("Menu");
    gameObject.SetActive(false);
    opened = false;
  }


  private void OnDestroy()
  {
    if (Application.isPlaying)
      Commercial.DestroyBottomBanner();
  }

  /// <summary>
  /// Reveals a star once, when the counted score first reaches its threshold; activeSelf false
  /// marks it as not yet shown. It plays that star's sound and shows the threshold as the score
  /// text. It scales the star in, waits 0.2 s, then spawns particles at the star's position.
  /// </summary>
  IEnumerator CheckStar(UIElement star, int scoreI, int starScore)
  {
    if (!star.gameObject.activeSelf && scoreI >= starScore)
    {
      if (star == star1)
        SoundPlayHelper.Play(SoundData.I.star1);
      if (star == star2)
        SoundPlayHelper.Play(SoundData.I.star2);
      if (star == star3)
        SoundPlayHelper.Play(SoundData.I.star3);
      star.gameObject.SetActive(true);
      scoreText.text = starScore.ToString();
      star.FadeIn(new UIElement.Params() { time = 0.2f, delay = 0f, scale = 0f, shiftX = 0, shiftY = 0, alpha = 0, scaleCurve = starScaleCurve });
      yield return new WaitForSeconds(0.2f);

      GameObject p = Util.CloneNoParent(particlesPrefab);
      p.transform.position = star.transform.position;
      // worldPositionStays true keeps the position copied from the star.
      p.transform.SetParent(particlesRoot, true);
      UIParticles em = p.GetComponent<UIParticles>();
      em.Emit();
    }
  }

  bool replayClicked;
  bool menuClicked;
  /// <summary>
  /// Sets a flag only; ShowCoroutine reacts on its next frame.
  /// </summary>
  public void OnNextClick()
  {
    menuClicked = true;
  }
  public void OnReplayClick()
  {
    replayClicked = true;
  }
}
