using Xunit;

/// <summary>Job 1: the launch, the epilepsy warning and the quit window.</summary>
public class LaunchTests
{
	[Fact]
	public void FirstLaunchShowsWarningThenMainMenuAndEscapeAsksToQuit()
	{
		using (var p = new Play()) {
			var s = p.Do("wait 5", "screen");
			Assert.Contains("EpilepsyWarningWindow", s);
			Assert.Contains("MainMenu", s);
			s = p.Do("click OK", "wait 1", "screen");
			Assert.DoesNotContain("EpilepsyWarningWindow", s);
			Assert.True(Shared.options.epilepsyMessageViewed);

			s = p.Do("key Escape", "wait 1", "screen");
			Assert.Contains("QuitWindow", s);
			p.Do("click Close", "wait 1");
			Assert.False(UnityEngine.EngineHost.QuitRequested);
			p.Do("key Escape", "wait 1", "click OK", "wait 1");
			Assert.True(UnityEngine.EngineHost.QuitRequested);

			// the warning was seen once: the next launch goes straight to the menu
			p.Restart();
			s = p.Do("wait 5", "screen");
			Assert.DoesNotContain("EpilepsyWarningWindow", s);
		}
	}
}
