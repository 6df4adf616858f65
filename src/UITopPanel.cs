using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// In-game panel at the top of the screen; while shown it keeps the running score and the lives,
/// and in a duel the opponent's lives.
/// </summary>
public class UITopPanel : UIInitDisabled
{
	public static UITopPanel I;

	public UIElement element;
	public Text scoreText;
	public Text lifesText;
	public Text opponentLifesText;

	public override void OnInit()
	{
		I = this;
		gameObject.SetActive(false);
	}

	public bool visible
	{
		get { return gameObject.activeSelf; }
		set
		{
			if (value == gameObject.activeSelf) return;
			gameObject.SetActive(value);
			// Slides down from above the screen.
			if (value) element.FadeIn(new UIElement.Params { time = 0.5f, alpha = 1, scale = 1, shiftY = 200 });
		}
	}

	void Update()
	{
		scoreText.text = Util.Round(Game.I.wayPass).ToString();
		lifesText.text = Game.I.lifes.ToString();
		opponentLifesText.gameObject.SetActive(Game.I.onlineMode);
		opponentLifesText.text = Game.I.opponentLifes.ToString();
	}
}
