/*
 * Starts sessions with a given remote table JSON and reads the per-world WorldConsts assets from
 * Resources to see which values the table overwrote. A row's cell for a world wins; otherwise its
 * Default applies, and an empty Default leaves worlds without their own cell untouched. The checks
 * also cover decimal parsing under a comma culture, a row that fails to parse, and a run with no
 * table at all, which delays the menu.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

/// <summary>Job 15: the remote constants sheet (Game.json) changes the world constants it names; without it they stay.</summary>
public class RemoteConstantsTests
{
	// speed: World2 has its own cell, the other worlds take Default; star1Score: only World1 has a value
	const string Table = "[{\"Variable\":\"speed\",\"Default\":\"3\",\"World2\":\"5\"},"
		+ "{\"Variable\":\"star1Score\",\"Default\":\"\",\"World1\":\"77\"}]";

	static WorldConsts Consts(int world)
	{
		return Resources.Load<WorldConsts>("Consts/World" + world);
	}

	[Fact]
	public void TableChangesNamedConstantsAndTheGameUsesThem()
	{
		using (var p = new Play(tableJson: Table)) {
			Assert.Contains("MainMenu", p.Do("wait 1", "screen"));
			// World1 and World5 have no speed cell, so both take Default 3; World2's star1Score
			// keeps 100 because the row's Default is empty, and warpSpeed, absent from the table,
			// keeps the asset's 4.
			Assert.Equal(3f, Consts(1).speed);
			Assert.Equal(5f, Consts(2).speed);
			Assert.Equal(3f, Consts(5).speed);
			Assert.Equal(77, Consts(1).star1Score);
			Assert.Equal(100, Consts(2).star1Score);
			Assert.Equal(4f, Consts(1).warpSpeed);

			p.Do("click OK", "wait 1", "click Planets", "wait 2", "click Play", "wait 2");
			Assert.Equal(3f, Game.I.worldConsts.speed);
			Assert.Contains("UIStarsTutorial: \"77\"", p.Do("wait 5", "screen"));
		}
	}

	[Fact]
	public void DotDecimalsReadAlikeWhereTheDeviceWritesADecimalComma()
	{
		var culture = CultureInfo.CurrentCulture;
		// Under de-DE the decimal separator is a comma, yet "2.5" must still read as 2.5; the
		// finally restores the culture for the other tests.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			using (var p = new Play(tableJson: "[{\"Variable\":\"speed\",\"Default\":\"2.5\"}]")) {
				Assert.Contains("MainMenu", p.Do("wait 1", "screen"));
				Assert.Equal(2.5f, Consts(3).speed);
			}
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void MalformedTableIsLoggedAndTheMenuOpensWithTheGamesValues()
	{
		using (var p = new Play(tableJson: "[{\"Variable\":\"star1Score\",\"World1\":\"seventy\"}]")) {
			p.exceptionsAllowed = true;
			Assert.Contains("MainMenu", p.Do("wait 4", "screen"));
			// The FormatException from "seventy" is expected in the log, while star1Score keeps
			// the asset's 50.
			Assert.Contains("Exception: System.FormatException", p.Log);
			Assert.Equal(50, Consts(1).star1Score);
		}
	}

	[Fact]
	public void WithoutTableTheMenuWaitsOutTheTimeoutAndValuesStay()
	{
		using (var p = new Play()) {
			// With no table the menu is still absent after 2 seconds and appears by 4, once the
			// timeout has passed.
			Assert.DoesNotContain("MainMenu", p.Do("wait 2", "screen"));
			Assert.Contains("MainMenu", p.Do("wait 2", "screen"));
			Assert.Equal(2f, Consts(1).speed);
			Assert.Equal(50, Consts(1).star1Score);
		}
	}
}
