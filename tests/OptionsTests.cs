/*
 * Drives game sessions from the main menu with scripted commands and checks the options menu
 * against the text that "screen" returns. The tests cover the default toggle states, clicks that
 * survive a Restart of the session, the two controls toggles that exclude each other and write
 * controlsType, the sound toggle muting the menu click, and the terms and privacy pages sharing
 * one window. Each test owns its session in a using block.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Job 10: the options menu (toggles saved at once and shown again, controls touch or tilt) and the terms window.</summary>
public class OptionsTests
{
	[Fact]
	public void TogglesAreSavedShownAfterRestartAndTiltSteersTheGame()
	{
		using (var p = Play.AtMenu()) {
			var s = p.Do("click Options", "wait 2", "screen");
			Assert.Contains("[x Sound] [x Music] [x Arrows] [x Touch] [ Tilt] [ Epilepsy]", s);
			// Five toggles are flipped here and Touch is left alone, yet the check after the
			// restart expects it cleared, because turning Tilt on is expected to turn Touch off.
			p.Do("click Sound", "click Music", "click Arrows", "click Tilt", "click Epilepsy");

			// issue 7: tilt on stores controls 1, shown again on the next run
			p.Restart();
			s = p.Do("wait 5", "click Options", "wait 2", "screen");
			Assert.Contains("[ Sound] [ Music] [ Arrows] [ Touch] [x Tilt] [x Epilepsy]", s);
			// Tilt on maps to controlsType 1, and the next test shows Touch maps to 0.
			Assert.Equal(1, Shared.options.controlsType);

			p.Do("click Back", "wait 2", "click Planets", "wait 2", "click Play", "wait 3");
			float x = PlayerShip.I.transform.position.x;
			p.Do("tilt 0.5", "wait 0.5");
			// A tilt of 0.5 held for half a second must move the ship right by more than 0.5 units
			// along x.
			Assert.True(PlayerShip.I.transform.position.x > x + 0.5f);
		}
	}

	[Fact]
	public void ControlsTogglesAreAlwaysOpposite()
	{
		using (var p = Play.AtMenu()) {
			p.Do("click Options", "wait 2");
			// Clicking the Touch toggle while it is checked does not leave both toggles off: Tilt
			// becomes checked instead.
			Assert.Contains("[ Touch] [x Tilt]", p.Do("click Touch", "screen"));
			Assert.Equal(1, Shared.options.controlsType);
			Assert.Contains("[x Touch] [ Tilt]", p.Do("click Tilt", "screen"));
			Assert.Equal(0, Shared.options.controlsType);
		}
	}

	[Fact]
	public void SoundOffSilencesTheGamesSounds()
	{
		using (var p = Play.AtMenu()) {
			p.Do("click Options", "wait 2", "click Sound", "click Back");
			// the back button's click
			var click = EngineHost.Live().Single(g => g.GetComponent<Sound>() != null).GetComponent<AudioSource>();
			Assert.True(click.isPlaying);
			// The click still plays, so sound off shows as volume 0 rather than as silence by not
			// playing; Single also requires exactly one live object with a Sound component.
			Assert.Equal(0f, click.volume);
		}
	}

	[Fact]
	public void TermsAndPrivacyOpenInOneWindowThatClosesAndOpensAgain()
	{
		using (var p = Play.AtMenu()) {
			var s = p.Do("click Options", "wait 2", "click Terms", "wait 1", "screen");
			Assert.Contains("\"Terms\" \"Terms of use ...\"", s);
			s = p.Do("click Privacy", "wait 1", "screen");
			Assert.Contains("\"Privacy\" \"Privacy policy ...\"", s);
			// Privacy replaces the Terms text in the same window rather than opening a second one.
			Assert.DoesNotContain("Terms of use", s);
			s = p.Do("click Close", "wait 1", "screen");
			Assert.DoesNotContain("TermsWindow", s);
			Assert.Contains("TermsWindow", p.Do("click Terms", "wait 1", "screen"));
		}
	}
}
