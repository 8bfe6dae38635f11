/*
 * Each test starts a fresh game through Fresh.Start, drives it with text commands passed to
 * Game.Run, then checks the captured console log and Application.loadedLevel. The ad objects are
 * reached by name ("flurryAds", "fullAds"), and an event name sent to their flurryEventReceiver
 * must be a known one or Run throws.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Fresh;

/// <summary>The banner and full-screen ads, and the full-screen ad session.</summary>
public class AdsTests
{
	/// <summary>
	/// Matches whole lines after trimming trailing whitespace, so a message that only begins a
	/// longer line is not counted.
	/// </summary>
	static int Count(string text) { return Log.Split('\n').Count(line => line.TrimEnd() == text); }

	[Fact]
	public void BannerAndFullScreenAdLeadToTheNextLevelOnce()
	{
		Game game = Start();
		Assert.Equal(2, Count("Flurry: session started for FLURRY_ANDROID_APP_ID"));
		Assert.Equal(2, Count("Flurry: test mode off"));
		game.Run("send flurryAds displayAd", "send flurryAds removeAd");
		Assert.Equal(1, Count("Flurry: display ad Archery Banner_Bottom"));
		Assert.Equal(1, Count("Flurry: remove ad Archery Banner_Bottom"));
		Assert.Equal(0, Application.loadedLevel);

		// Pressing Play on the map screen removes the banner a second time, shows the interstitial
		// and loads level 1 at once; closing the ad afterwards must not load again.
		game.Run("tap arrowsButton", "tap nextSettingsButton", "tap playButton");
		Assert.Equal(2, Count("Flurry: remove ad Archery Banner_Bottom"));
		Assert.Equal(1, Count("Flurry: display ad Archery Interstitial"));
		Assert.Equal(1, Application.loadedLevel);
		game.Run("send flurryAds flurryEventReceiver onAdClosed");
		Assert.Equal(1, Application.loadedLevel);

		// Destroying the ads object and running one zero wait ends the session and removes the
		// banner a third time.
		UnityEngine.Object.Destroy(GameObject.Find("flurryAds"));
		game.Run("wait 0");
		Assert.Equal(1, Count("Flurry: session ended"));
		Assert.Equal(3, Count("Flurry: remove ad Archery Banner_Bottom"));
	}

	[Fact]
	public void APendingFullScreenAdEndsOnceWhicheverEventComes()
	{
		Game game = Start();
		FlurryBase ads = GameObject.Find("flurryAds").GetComponent<FlurryBase>();
		ads.FullAd = true;
		// The second event arrives after the first has cleared FullAd, so the level stays at 1
		// rather than advancing twice.
		game.Run("send flurryAds flurryEventReceiver onAdClosed", "send flurryAds flurryEventReceiver spaceDidFailToReceiveAd");
		Assert.Equal(1, Application.loadedLevel);
		Assert.False(ads.FullAd);
		Assert.Throws<ArgumentException>(() => game.Run("send flurryAds flurryEventReceiver noSuchEvent"));
	}

	[Fact]
	public void FullScreenAdSessionLogsEveryEventAndLoadsNothing()
	{
		Game game = Start();
		game.Run("send fullAds displayAd", "send fullAds removeAd", "send fullAds flurryEventReceiver onVideoCompleted");
		Assert.Equal(1, Count("Flurry: display ad BottomAdSpace"));
		Assert.Equal(1, Count("Flurry: remove ad BottomAdSpace"));
		Assert.Equal(1, Count("Flurry: spaceDidFailToReceiveAd -> fullAds"));
		Assert.Equal(2, Count("--- spaceDidFailToReceiveAd"));
		Assert.Equal(1, Count("Reklama wyświetlona. Można przejść dalej"));
		Assert.DoesNotContain("no receiver", Log);
		Assert.Equal(0, Application.loadedLevel);
	}
}
