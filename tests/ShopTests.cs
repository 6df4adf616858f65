/*
 * Drives the shop menu in a session whose store answers purchases as unpaid unless
 * StandardPurchasingModule.payNextPurchase is set. The tests check the refusal without internet,
 * the loading spinner while the store loads, and coin packs credited only when paid. They also
 * check a cheat pack that adds coins, and a daily video that pays once and is still remembered
 * when the menu is built again.
 */
using UnityEngine.Purchasing;
using Xunit;

/// <summary>Job 8: the shop: no internet, the store's coin packs (unpaid or paid), the cheat pack and the daily video.</summary>
public class ShopTests
{
	[Fact]
	public void StoreAnswersUnpaidUnlessPaidAndCheatPackAddsCoins()
	{
		using (var p = Play.AtMenu()) {
			var s = p.Do("internet off", "click Shop", "wait 1", "screen");
			Assert.Contains("\"No internet connection available\"", s);
			Assert.DoesNotContain("ShopMenu", s);

			p.Do("click Close", "internet on", "click Shop");
			bool spinner = false;
			// The spinner is sampled 30 times at 0.03 second steps because it may show only
			// briefly; |= keeps any sighting.
			for (int i = 0; i < 30; i++) {
				p.Do("wait 0.03");
				spinner |= UILoadingSpinner.I.gameObject.activeSelf;
			}
			Assert.True(spinner);
			s = p.Do("wait 2", "swipe -300", "wait 1", "screen");
			Assert.False(UILoadingSpinner.I.gameObject.activeSelf);
			Assert.Contains("\"1000\" \"COINS\" [Buy] \"$0.99\"", s);
			// The first Buy is unpaid and adds nothing; after payNextPurchase is set, the same
			// pack adds 1000 and leaves megadealPurchased false.
			p.Do("click Buy", "wait 1");
			Assert.Equal(0, Shared.data.coins);
			StandardPurchasingModule.payNextPurchase = true;
			p.Do("click Buy", "wait 1");
			Assert.Equal(1000, Shared.data.coins);
			Assert.False(Shared.data.megadealPurchased);

			s = p.Do("swipe -300", "swipe -300", "wait 1", "screen");
			Assert.Contains("\"10k\" \"COINS\"", s);
			p.Do("click Buy", "wait 1");
			// The 10k pack adds 10000 without payNextPurchase being set again: 1000 plus 10000 is
			// 11000.
			Assert.Equal(11000, Shared.data.coins);
		}
	}

	[Fact]
	public void VideoPaysOnceADayAndChecksAchievements()
	{
		using (var p = Play.AtMenu()) {
			var s = p.Do("click Shop", "wait 2", "screen");
			Assert.Contains("[Watch] \"Check out the video above, then click below\"", s);
			s = p.Do("click Watch", "wait 1", "screen");
			Assert.Equal(1, Shared.data.videoViewed);
			// 50 for the video, 500 for the video achievement, with its pop-up
			Assert.Equal(550, Shared.data.coins);
			Assert.Contains("AchPopup: \"Achievement!\" \"VIDEO 1\" \"+500\"", s);
			Assert.Contains("[Watch (off)] \"COME BACK TOMORROW\"", s);
			s = p.Do("click Watch", "wait 1");
			Assert.Contains("Watch does not take a click", s);
			// the card built again (menu reopened) still knows today's view
			s = p.Do("click Back", "wait 1.5", "click Shop", "wait 2", "screen");
			Assert.Contains("[Watch (off)]", s);
			Assert.Equal(550, Shared.data.coins);
			Assert.Equal(1, Shared.data.videoViewed);
		}
	}
}
