/*
 * Drives one planet card in a level-select list. Init fills the name, icon and background, and
 * caches the card's original colors; the online or offline sprite follows the static
 * initAsOnlineMode flag, which is copied at that moment. Refresh must come after Init, because it
 * reads data and those cached colors. It settles whether the card is locked, unlocks and saves
 * once the locking planet has three stars, and switches between the score or last-result text, the
 * stars, and the purchase or play panels. OnClick and OnClickOnline set Game.useOnlineMode and
 * then call RunGame, which counts the play, stores the selected world, saves and opens the "Game"
 * scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIHSPlanet : MonoBehaviour {
	/// <summary>
	/// Read by each card only inside Init, so changing it later does not affect cards that are
	/// already initialised.
	/// </summary>
	public static bool	initAsOnlineMode = false;

	public bool onlineMode;

	// custom component
	public Text			starSystemNameText;
	public Text			planetNameText;
	public Text			highscoreText;
	public Image		background;
	public Image		icon;
	public Toggle[]		stars;
    public UIPlanetData data;

    public GameObject playButton;
    public Text highscoreLabel;
    public Text lockedText;
    public GameObject lockedRoot;
    public GameObject unlockedRoot;
    public GameObject unlockedBottom;

    public Button playButtonButton;
    public Button playButtonPanel;
    public Image playButtonImage;
    public Text playButtonText;

    //purchase
    public GameObject playContainer;
    public GameObject purchaseContainer;
    public GameObject buyButtonGray;
    public GameObject buyButtonActive;
    public Text costText;

    public GameObject redLighting;

    public PanelFlash panelFlash;

    Color backgroundColor;
    Color iconColor;
    Color starSystemNameTextColor;
    Color planetNameTextColor;

    /// <summary>
    /// Caches the current colors as the originals that SetLockedBrightness restores. If this runs
    /// again after a card has been dimmed, the dimmed colors become the new originals.
    /// </summary>
    public void Init(UIPlanetData _data) {
	    data = _data;
        onlineMode = initAsOnlineMode;

        backgroundColor = background.color;
        iconColor = icon.color;
        starSystemNameTextColor = starSystemNameText.color;
        planetNameTextColor = planetNameText.color;

        // For example, an online card with starSystemName "X" shows "ONLINE - X"; offline it shows
        // just "X".
        starSystemNameText.text = (onlineMode ? "ONLINE - " : string.Empty) + data.starSystemName;
		planetNameText.text = data.planetName;
		icon.sprite = data.icon;

	    if (onlineMode) {
		    background.sprite = data.backgroundOnline;
	    } else {
		    background.sprite = data.background;
	    }
    }

    public void Refresh() {
        // Normal and Online types share this path and ComingSoon gets a fixed locked look; any
        // other type leaves the card as Init set it.
        if (data.type == UIPlanetData.Type.Normal || data.type == UIPlanetData.Type.Online) {
            var world = Shared.GetWorld(data.id);

            // CanBeLocked only says the planet may be locked; the block below clears the lock once
            // the world in lockedByPlanetStars has bestStars equal to 3.
            bool locked = data.CanBeLocked();

            if (locked) {
                var lockBy = Shared.GetWorld(data.lockedByPlanetStars.id);
                if (lockBy.bestStars == 3) {
                    // The opened flag makes the save and the share event happen only on the first
                    // Refresh after unlocking; the share event uses the 1-based number id+1.
                    if (!world.opened) {
                        world.opened = true;
                        Shared.Save();
                        ShareWindow.shareEvent = new ShareWindow.Event(ShareWindow.Event.Type.OpenWorld, data.id+1, data.planetName);
                    }

                    locked = false;
                }
            }

            lockedRoot.SetActive(locked);
            unlockedBottom.SetActive(!locked);

            SetLockedBrightness(locked);

		    //visual
            
            playButtonPanel.interactable = !locked;

            if (!locked) {
			    //highscore
			    if (onlineMode) {
				    highscoreLabel.text = "L A S T  R E S U L T";

				    // lastWin 0 clears the text, 1 and 2 set the two result strings, and any other
				    // value keeps whatever text was there before.
				    switch (world.lastWin) {
					    case 0:
						    highscoreText.text = string.Empty;
						    break;
					    case 1:
						    highscoreText.text = "WIN";
						    break;
					    case 2:
						    highscoreText.text = "LOOSE";
						    break;
				    }
			    } else {
				    highscoreLabel.text = "H I G H  S C O R E";
				    highscoreText.text = world.bestScore.ToString();
				    //stars
				    int starsCount = Mathf.Clamp(world.bestStars, 0, 3);
				    for (int i = 0; i < 3; i++) {
					    stars[i].isOn = i < starsCount;
				    }
			    }

                //purchase
                if (data.cost > 0  && !world.purchased) {
                    purchaseContainer.SetActive(true);
                    playContainer.SetActive(false);

                    if (data.cost > UI.userCoins) {
                        buyButtonGray.SetActive(true);
                        buyButtonActive.SetActive(false);
                    } else {
                        buyButtonGray.SetActive(false);
                        buyButtonActive.SetActive(true);
                    }

                    costText.text = data.cost.ToString();

                    // Playing stays blocked until the world is bought.
                    playButtonPanel.interactable = false;
                } else {
                    purchaseContainer.SetActive(false);
                    playContainer.SetActive(true);

                    playButtonImage.sprite = UI.data.planetsPlayButtonNormal;
                    playButtonText.text = "P L A Y";

                    

                    playButtonPanel.interactable = true;
                }
            }

		    // Stars show only on unlocked offline cards, whichever branch ran above.
		    foreach (var x in stars) {
			    x.gameObject.SetActive(!locked && !onlineMode);
		    }

            // redLighting is optional on a card, so it is checked for null.
            if (redLighting != null) {
                redLighting.SetActive(!locked);
            }

            lockedText.text = data.lockedText;
	    //COMING SOON
		} else if (data.type == UIPlanetData.Type.ComingSoon) {
			playButtonPanel.interactable = false;

			starSystemNameText.gameObject.SetActive(false);
			planetNameText.text = data.planetName;
			background.sprite = data.background;
			icon.gameObject.SetActive(false);

			highscoreText.gameObject.SetActive(false);
			StarsVisibility(false);
			playButton.SetActive(false);
			highscoreLabel.gameObject.SetActive(false);

			unlockedBottom.gameObject.SetActive(false);
			lockedRoot.gameObject.SetActive(true);
			lockedText.text = "COMING SOON";

			// The same background factor as a locked card is used; the icon and both name texts
			// are hidden.
			background.SetBrightness(0.3906f);
			icon.gameObject.SetActive(false);
			starSystemNameText.gameObject.SetActive(false);
			planetNameText.gameObject.SetActive(false);

			if (redLighting != null) {
				redLighting.SetActive(false);
			}
		}
    }

	/// <summary>
	/// The factors are applied to the cached originals, not the current colors, so locking twice
	/// does not darken further and unlocking restores the colors exactly.
	/// </summary>
	void SetLockedBrightness(bool locked) {
		if (locked) {
			background.color = backgroundColor.SetBrightness(0.3906f);
			icon.color = iconColor.SetBrightness(0.1172f);
			starSystemNameText.color = starSystemNameTextColor.SetBrightness(0.1953f);
			planetNameText.color = planetNameTextColor.SetBrightness(0.1172f);
		} else {
			background.color = backgroundColor;
			icon.color = iconColor;
			starSystemNameText.color = starSystemNameTextColor;
			planetNameText.color = planetNameTextColor;
		}
	}

	/// <summary>
	/// Online cards check reachability first; with no connection a message is shown and the game
	/// does not start.
	/// </summary>
	public void OnClick() {
		if (onlineMode) {
			if (Application.internetReachability == NetworkReachability.NotReachable) {
				MessageWindow.ShowNoInternetConnection();
				return;
			} else {
				Game.useOnlineMode = 1;
			}
		} else {
			Game.useOnlineMode = 0;
		}

		SoundPlayHelper.Play(SoundData.I.play);
		print("ONLINE: " + Game.useOnlineMode);
		RunGame();
	}

	/// <summary>
	/// The purchased and coin checks are repeated here, so a second click after buying neither
	/// charges nor refreshes again.
	/// </summary>
	public void OnPurchaseClick() {
		var world = Shared.GetWorld(data.id);
        
		if (!world.purchased && data.cost <= UI.userCoins) {
			panelFlash.Execute();
			world.purchased = true;
			UI.OnCoinsSpent(data.cost);
			Refresh();
		}
	}

	public void OnClickOnline() {
		if (Application.internetReachability == NetworkReachability.NotReachable) {
			MessageWindow.ShowNoInternetConnection();
			return;
		}

		Game.useOnlineMode = 1;
		RunGame();
	}

	/// <summary>
	/// All three play counters grow on every start. The world id goes into the online or offline
	/// slot according to this card's mode, and is saved before the scene change is requested.
	/// </summary>
	void RunGame() {
		Shared.data.totalGamesPlayed++;
		Shared.data.totalGamesPlayedForLikeWindow++;
		Shared.data.totalGamesPlayedForMegadeal++;

		if (onlineMode) {
			Shared.data.selectedWorldOnlineId = data.id;
		} else {
			Shared.data.selectedWorldId = data.id;
		}
		
		Shared.Save();

		OpenSceneMenu.I.sceneName = "Game";
		OpenSceneMenu.I.Show();
	}

	/// <summary>
	/// Expects stars to hold at least three toggles; fewer would throw an index error.
	/// </summary>
	public void StarsVisibility(bool state) {
		for (int i = 0; i < 3; i++) {
			stars[i].gameObject.SetActive(state);
		}
	}
}
