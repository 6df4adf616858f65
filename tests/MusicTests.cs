using System;
using Xunit;

/// <summary>Job 13: menu music in the menu, the world's music in a game, faded on change; the music option mutes it.</summary>
public class MusicTests
{
	[Fact]
	public void MenuMusicThenWorldMusicFadedAndTheOptionMutes()
	{
		using (var p = Play.AtMenu()) {
			var src = Music.I.source;
			Assert.Contains("Music: Menu volume 0.7", p.Screen());

			p.Do("click Options", "wait 2", "click Music", "wait 1.5");
			Assert.Contains("Music: Menu volume 0\n", p.Screen());
			p.Do("click Music", "wait 1.5");
			Assert.Equal(0.7f, src.volume, 2);

			p.Do("click Back", "wait 2", "click Planets", "wait 2", "click Play");
			float min = 1;
			for (int i = 0; i < 30; i++) {
				p.Do("wait 0.1");
				min = Math.Min(min, src.volume);
			}
			Assert.True(min < 0.1f);
			Assert.Contains("Music: World0 volume 0.7", p.Screen());
		}
	}
}
