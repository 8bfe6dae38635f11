/*
 * Tests set stored preferences or SaveGame statics, build a Game, tap through the menu, and check
 * the active panel, menu fields, labels, sprites and the values written back to PlayerPrefs.
 * Calling Reset and then new Game lets a test change statics between the reset and the menu's
 * start, which Start cannot do. OnlyOpen checks the six panels together, while Shown and Unlocked
 * read sprite and achievement state off the scene.
 */
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using Xunit;
using static Fresh;

/// <summary>The menu, the achievements screen and the shop.</summary>
public class MenuTests
{
	static readonly string[] Panels = { "mainPanel", "achievementsPanel", "leaderboardsPanel", "playersPanel", "mapBowPanel", "shopPanel" };

	/// <summary>
	/// Requires the given panel to be found and every other listed panel not found; a name outside
	/// Panels demands that all six be closed.
	/// </summary>
	static void OnlyOpen(string panel)
	{
		foreach (string p in Panels) Assert.Equal(p == panel, Open(p));
	}

	[Fact]
	public void MenuOpensWithTheSavedProgress()
	{
		// Each stored key lands in a SaveGame static, and map=2 with bowSkin=1 also sets the
		// menu's map and bow indices.
		Game game = Start("gamesPlayed=7 adscount=4 disableAds=1 buyButton=1 flurryAds=1 bowUnlocked=1 mapUnlocked=1 map=2 bowSkin=1 bullseye=2");

		Assert.Equal(7, SaveGame.m_gamesCounter);
		Assert.Equal(4, SaveGame.__AdsCounter);
		Assert.True(SaveGame.disableAds);
		Assert.Equal(new[] { 1, 1, 2, 1, 2 }, new[] { SaveGame.m_bowUnlocked, SaveGame.m_mapUnlocked, SaveGame.mapChoose, SaveGame.bowChoose, SaveGame.m_bullseye });
		Assert.Equal(new[] { 2, 1 }, new[] { game.menu.m_mapNumber, game.menu.m_bowNumber });
		OnlyOpen("mainPanel");
		Assert.Equal("7", Text("gamesLabel"));
		// buyButton=1 hides the buy button, and flurryAds=1 leaves no ads object in the scene.
		Assert.False(game.menu.buyButton.activeSelf);
		Assert.False(Open("flurryAds"));
		Assert.IsType<PlayGamesPlatform>(Social.Active);
	}

	[Fact]
	public void AwakeKeepsFivePowerupsUnlessMoreAreStoredAndAStoredZeroKeepsTheDefaults()
	{
		// A stored 3 is below the starting five and is ignored; a stored 7 replaces it.
		Start("powerupToUse=3");
		Assert.Equal(5, SaveGame.m_powerupsToUse);
		Start("powerupToUse=7");
		Assert.Equal(7, SaveGame.m_powerupsToUse);

		// With the static lowered to 2 first, the stored 3 now wins, so the stored count replaces
		// the current one only when it is larger. Stored zeros for adscount and howmanyGames leave
		// the preset 9 and 4.
		Reset("powerupToUse=3 adscount=0 howmanyGames=0 adsEveryGames=6");
		SaveGame.m_powerupsToUse = 2;
		SaveGame.__AdsCounter = 9;
		SaveGame.__HowManyGames = 4;
		new Game();
		Assert.Equal(new[] { 3, 9, 4, 6 }, new[] { SaveGame.m_powerupsToUse, SaveGame.__AdsCounter, SaveGame.__HowManyGames, SaveGame.__AdsEvery });
	}

	[Fact]
	public void ReturningPlayersLandOnTheirPanel()
	{
		// A started game in mode 1 reopens the players panel in SHOOTING_RUSH and raises adscount
		// from 3 to 4.
		Reset("adscount=3");
		SaveGame.gameStarted = true;
		SaveGame.m_modeChoose = 1;
		Game game = new Game();
		OnlyOpen("playersPanel");
		Assert.Equal(ButtonClick.GameModeTypes.SHOOTING_RUSH, game.menu.GameMode);
		Assert.Equal(4, PlayerPrefs.GetInt("adscount"));

		// A started game with m_oneRound false also lands on the players panel.
		Reset();
		SaveGame.gameStarted = true;
		SaveGame.m_oneRound = false;
		new Game();
		OnlyOpen("playersPanel");

		// With several players in mode 2, the map and bow panel opens directly, without its back
		// button. It shows the stored map and leaves adscount at 3.
		Reset("adscount=3 map=3");
		SaveGame.m_morePlayers = true;
		SaveGame.m_modeChoose = 2;
		game = new Game();
		OnlyOpen("mapBowPanel");
		Assert.False(Open("backRoundButton"));
		Assert.Equal("map3", GameObject.Find("mapTextures").GetComponent<SpriteRenderer>().sprite.name);
		Assert.Equal(ButtonClick.GameModeTypes.TARGETS_REVENGE, game.menu.GameMode);
		Assert.Equal(3, PlayerPrefs.GetInt("adscount"));
	}

	[Fact]
	public void PlayerLabelFollowsTheRecordedResults()
	{
		// Two recorded scores give "PLAYER: 3". In mode 2 the one recorded time gives "PLAYER: 2",
		// so in that mode the label counts times rather than scores.
		Reset();
		SaveGame.m_morePlayers = true;
		SaveGame.m_playerScore.AddRange(new[] { 10, 20 });
		new Game();
		Assert.Equal("PLAYER: 3", Text("playerLabel"));

		Reset();
		SaveGame.m_morePlayers = true;
		SaveGame.m_modeChoose = 2;
		SaveGame.m_playerScore.AddRange(new[] { 10, 20 });
		SaveGame.m_playerTime.Add(3f);
		new Game();
		Assert.Equal("PLAYER: 2", Text("playerLabel"));
	}

	[Fact]
	public void ModeButtonsOpenThePlayersPanelAndCountTheAds()
	{
		var modes = new[] { ("arrowsButton", ButtonClick.GameModeTypes.LAZY_ARROWS), ("rushButton", ButtonClick.GameModeTypes.SHOOTING_RUSH),
			("revengeButton", ButtonClick.GameModeTypes.TARGETS_REVENGE) };
		foreach (var (button, mode) in modes)
		{
			// Each mode button stores its enum value as m_modeChoose and raises adscount from 4 to
			// 5.
			Game game = Start("adscount=4");
			game.Run("tap " + button);
			OnlyOpen("playersPanel");
			Assert.Equal(mode, game.menu.GameMode);
			Assert.Equal((int)mode, SaveGame.m_modeChoose);
			Assert.Equal(5, PlayerPrefs.GetInt("adscount"));
		}
	}

	[Fact]
	public void PlayersAndRoundsStayInTheirRanges()
	{
		Game game = Start();
		game.Run("tap arrowsButton");
		Assert.False(Open("right2Button"));
		// With one player the rounds controls are hidden, so the click is sent directly; the
		// rounds stay at 1.
		game.menu._RoundsRightBtn.SendMessage("OnClick");
		Assert.Equal(1, SaveGame.m_roundAmount);

		// Five taps stop at four players, and with four players the rounds controls appear.
		game.Run(Enumerable.Repeat("tap rightButton", 5).ToArray());
		Assert.Equal(4, SaveGame.m_playersAmount);
		Assert.Equal("4", Text("playerNumberLabel"));
		Assert.True(Open("right2Button") && Open("left2Button") && Open("roundsNumber") && Open("roundsTitle"));
		// Twelve taps stop at ten rounds and clear m_oneRound; twelve taps back stop at one round
		// and set the flag again.
		game.Run(Enumerable.Repeat("tap right2Button", 12).ToArray());
		Assert.Equal("10", Text("roundsNumberLabel"));
		Assert.False(SaveGame.m_oneRound);
		game.Run(Enumerable.Repeat("tap left2Button", 12).ToArray());
		Assert.Equal(1, SaveGame.m_roundAmount);
		Assert.True(SaveGame.m_oneRound);

		// Raising the rounds to 3 and then dropping to one player brings the rounds back to 1 and
		// hides the rounds controls.
		game.Run("tap right2Button", "tap right2Button");
		game.Run(Enumerable.Repeat("tap leftButton", 5).ToArray());
		Assert.Equal(1, SaveGame.m_playersAmount);
		Assert.Equal(1, SaveGame.m_roundAmount);
		Assert.False(Open("right2Button"));
	}

	/// <summary>
	/// Returns the sprite name, with " off" appended when the renderer is disabled, such as "lock
	/// off".
	/// </summary>
	static string Shown(string renderer)
	{
		SpriteRenderer r = GameObject.Find(renderer).GetComponent<SpriteRenderer>();
		return r.sprite.name + (r.enabled ? "" : " off");
	}

	[Fact]
	public void LockedMapsAndBowsHidePlayAndIndicesWrap()
	{
		Game game = Start();
		// Maps run from 0 to 3 and wrap both ways: four right taps from 0 return to map0, and a
		// left tap from 0 gives map3. Map 1 starts locked and hides Play.
		game.Run("tap arrowsButton", "tap nextSettingsButton", "tap rightPictureButton");
		Assert.Equal("map1", Shown("mapTextures"));
		Assert.Equal("lock", Shown("mapLock"));
		Assert.False(Open("playButton"));
		game.Run("tap rightPictureButton", "tap rightPictureButton", "tap rightPictureButton");
		Assert.Equal("map0", Shown("mapTextures"));
		Assert.Equal("lock off", Shown("mapLock"));
		Assert.True(Open("playButton"));
		game.Run("tap leftPictureButton");
		Assert.Equal("map3", Shown("mapTextures"));
		Assert.False(Open("playButton"));
		// Bows wrap too: a left tap from bow 0 shows the locked bow2.
		game.Run("tap rightPictureButton", "tap leftBowButton");
		Assert.Equal("bow2", Shown("bowTextures"));
		Assert.Equal("lock", Shown("bowLock"));
		Assert.False(Open("playButton"));
		// Map 0 brings Play back only while the bow is free too.
		game.Run("tap rightPictureButton", "tap leftPictureButton");
		Assert.False(Open("playButton"));
		game.Run("tap rightBowButton");
		Assert.Equal("bow0", Shown("bowTextures"));
		Assert.True(Open("playButton"));
		// Going back and forward again resets both indices to 0.
		game.Run("tap backRoundButton", "tap nextSettingsButton");
		Assert.Equal(new[] { 0, 0 }, new[] { game.menu.m_mapNumber, game.menu.m_bowNumber });
	}

	[Fact]
	public void PlaySavesTheUnlockedMapAndBow()
	{
		// With maps and bows unlocked, map 3 and bow 2 show no lock. Play writes them to both
		// PlayerPrefs and SaveGame.
		Game game = Start("mapUnlocked=1 bowUnlocked=1");
		game.Run("tap arrowsButton", "tap nextSettingsButton", "tap leftPictureButton", "tap rightBowButton", "tap rightBowButton");
		Assert.Equal("lock off", Shown("mapLock"));
		game.Run("tap playButton");
		Assert.Equal(new[] { 3, 2 }, new[] { PlayerPrefs.GetInt("map"), PlayerPrefs.GetInt("bowSkin") });
		Assert.Equal(new[] { 3, 2 }, new[] { SaveGame.mapChoose, SaveGame.bowChoose });

		// Back resets the indices; coming again shows the saved map and bow, and Play keeps them.
		game.Run("tap backRoundButton", "tap nextSettingsButton", "tap playButton");
		Assert.Equal(new[] { 3, 2 }, new[] { PlayerPrefs.GetInt("map"), PlayerPrefs.GetInt("bowSkin") });
	}

	[Fact]
	public void HandButtonTogglesTheSideAndRightHandOnlySetsTheFlags()
	{
		// The hand button flips gameSite together with rightHand, while rhandButton only sets the
		// hand flags and leaves gameSite false.
		Game game = Start();
		game.Run("tap arrowsButton", "tap nextSettingsButton", "tap handButton");
		Assert.True(SaveGame.gameSite && game.menu.rightHand && !game.menu.leftHand);
		game.Run("tap handButton");
		Assert.False(SaveGame.gameSite || game.menu.rightHand);
		game.Run("tap rhandButton");
		Assert.True(game.menu.rightHand && !game.menu.leftHand && !SaveGame.gameSite);
	}

	[Fact]
	public void ButtonsMoveBetweenTheScreens()
	{
		Game game = Start();
		// Each button is paired with the one panel expected open after it; the steps run in order
		// from the main panel.
		var steps = new[] { ("achivButton", "achievementsPanel"), ("backAchivButton", "mainPanel"), ("leaderboardsButton", "leaderboardsPanel"),
			("backLBButton", "mainPanel"), ("shopButton", "shopPanel"), ("shopBackButton", "mainPanel"), ("rushButton", "playersPanel"),
			("backSettingsButton", "mainPanel"), ("arrowsButton", "playersPanel"), ("nextSettingsButton", "mapBowPanel"), ("backRoundButton", "playersPanel") };
		foreach (var (button, panel) in steps)
		{
			game.Run("tap " + button);
			OnlyOpen(panel);
		}
		// The trophy button on the main panel writes the Play Games achievements list to the log.
		game.Run("tap backSettingsButton", "tap trophyButton");
		Assert.Contains("Play Games achievements:", Log);
	}

	[Fact]
	public void UnlockAllUnlocksOnlyWhenPaid()
	{
		// An unpaid purchase changes no static and writes nothing to the preferences file.
		Game game = Start();
		game.Run("tap shopButton", "tap buyButton");
		Assert.False(SaveGame.disableAds);
		Assert.Equal(0, SaveGame.m_mapUnlocked + SaveGame.m_bowUnlocked);
		Assert.Equal("", System.IO.File.ReadAllText(PlayerPrefs.path));

		// Once Store answers paid, the same tap turns ads off, unlocks maps and bows, and stores
		// five flags as 1.
		Store.s_answerPaid = true;
		game.Run("tap buyButton");
		Assert.True(SaveGame.disableAds);
		Assert.Equal(new[] { 1, 1 }, new[] { SaveGame.m_mapUnlocked, SaveGame.m_bowUnlocked });
		foreach (string key in new[] { "disableAds", "bowUnlocked", "mapUnlocked", "buyButton", "flurryAds" })
			Assert.Equal(1, PlayerPrefs.GetInt(key));
	}

	/// <summary>
	/// Each of the six achievements has two check textures; an achievement counts as unlocked when
	/// its odd texture is shown and its even one is hidden.
	/// </summary>
	static bool[] Unlocked(Game game)
	{
		game.Run("tap achivButton");
		UITexture[] checks = GameObject.Find("achievementsPanel").GetComponent<Achievements>().checkTextures;
		return Enumerable.Range(0, 6).Select(i => checks[2 * i + 1].enabled && !checks[2 * i].enabled).ToArray();
	}

	[Fact]
	public void AchievementsShowWhatTheSavedCountersUnlock()
	{
		// These counters show achievements 1, 2 and 4 unlocked, write the map unlock, leave
		// targetHelper at 0 and log a UniRate event.
		Game game = Start("gamesPlayed=5 lazyArrowsPlayed=5 shootingRushPlayed=10 bullseye=3");
		Assert.Equal(new[] { false, true, true, false, true, false }, Unlocked(game));
		Assert.Equal("Bronze Arrow – 2x score", Text("achivLabel0"));
		Assert.Equal(1, PlayerPrefs.GetInt("mapUnlocked"));
		Assert.Equal(0, PlayerPrefs.GetInt("targetHelper"));
		Assert.Contains("UniRate: event 1", Log);
	}

	[Fact]
	public void AchievementThresholdsHoldOnBothSides()
	{
		// Moving the counters across their thresholds flips other entries; for example,
		// gamesPlayed 50 shows entry 0. This set writes targetHelper instead of the map unlock,
		// hides the seventh label and logs no UniRate event.
		Game game = Start("gamesPlayed=50 lazyArrowsPlayed=4 shootingRushPlayed=15 bullseye=2 bowUnlocked=1");
		Assert.Equal(new[] { true, false, true, true, false, true }, Unlocked(game));
		Assert.Equal(1, PlayerPrefs.GetInt("targetHelper"));
		Assert.False(GameObject.Find("achivLabel6").GetComponent<UILabel>().enabled);
		Assert.Equal(0, PlayerPrefs.GetInt("mapUnlocked"));
		Assert.DoesNotContain("UniRate", Log);

		// disableAds=1 shows every entry unlocked even with counters one below their thresholds.
		// Without it, gamesPlayed 49 and shootingRushPlayed 14 leave only entry 2.
		game = Start("gamesPlayed=49 shootingRushPlayed=9 disableAds=1");
		Assert.Equal(new[] { true, true, true, true, true, true }, Unlocked(game));
		game = Start("gamesPlayed=49 shootingRushPlayed=14");
		Assert.Equal(new[] { false, false, true, false, false, false }, Unlocked(game));
	}
}
