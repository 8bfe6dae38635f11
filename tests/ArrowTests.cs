/*
 * Each test taps a mode button through Playing, then fires scripted shots ("shoot offset", "miss",
 * "stuck", "powerup n", "wait seconds"). It reads the outcome from the totalPoints label, the
 * bow's public fields, the target's position and the bullseye and rushtarget counters in
 * PlayerPrefs. A hit scores the band for its offset times (1 + step) / 5 in integer arithmetic.
 * The step is 2 on the first arrow and rises by one per shot up to 19.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Fresh;

/// <summary>An arrow that hits, misses, takes a powerup, flies or lies stuck.</summary>
public class ArrowTests
{
	static Game Playing(string mode, string prefs = "")
	{
		Game game = Start(prefs);
		game.Run("tap " + mode);
		return game;
	}

	/// <summary>
	/// Parses the label, so it throws if the label does not hold an integer.
	/// </summary>
	static int Total(Game game) { return int.Parse(Text("totalPoints")); }

	[Fact]
	public void BullseyeScoresCountsTheStreakAndMovesTheTarget()
	{
		Game game = Playing("arrowsButton");
		Vector3 before = game.target.transform.position;
		game.Run("shoot 0.02");
		// Band 200 at step 2: 200 * 3 / 5.
		Assert.Equal(120, Total(game));
		Assert.Equal(120, game.bow.m_totalscore);
		Assert.Equal("120", Text("points(Clone)"));
		Assert.Equal(1, PlayerPrefs.GetInt("bullseye"));
		Social.ShowAchievementsUI();
		Assert.Contains("ACHIEVEMENT_ID_PLACEHOLDER: 1 steps", Log);
		// The bow stays disarmed and the target stays in place until the one-second wait. After
		// it, the target has moved, the bow is ready and the arrow is gone.
		Assert.False(game.bow.m_isBowReady);
		Assert.Equal(before, game.target.transform.position);
		game.Run("wait 1");
		Assert.NotEqual(before, game.target.transform.position);
		Assert.True(game.bow.m_isBowReady);
		Assert.False(Open("arrow(Clone)"));
	}

	[Fact]
	public void OtherModesCountRushHitsOrHideTheTotal()
	{
		// In rush mode a centre hit raises rushtarget and leaves the stored bullseye streak alone.
		// The target stays where it was, and the bow is still unready after a second.
		Game game = Playing("rushButton", "bullseye=1");
		Vector3 before = game.target.transform.position;
		game.Run("shoot 0", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt("rushtarget"));
		Assert.Equal(1, PlayerPrefs.GetInt("bullseye"));
		Assert.Equal(before, game.target.transform.position);
		Assert.False(game.bow.m_isBowReady);

		game = Playing("revengeButton");
		game.Run("shoot 0");
		// Revenge mode disables the total label instead of scoring into it.
		Assert.False(GameObject.Find("totalPoints").GetComponent<UILabel>().enabled);
	}

	[Fact]
	public void ScoreBandsChangeAtTheirEdgesAndTheStepStopsAt19()
	{
		Game game = Playing("rushButton");
		// Offset and expected band pairs, each pair straddling one band edge; for example, 0.049
		// scores 200 and 0.051 scores 100.
		var shots = new[] { (0.049f, 200), (0.051f, 100), (0.129f, 100), (0.131f, 50), (0.259f, 50), (0.261f, 30), (0.409f, 30), (0.411f, 20),
			(0.549f, 20), (-0.551f, 10) };
		int step = 1;
		foreach (var (offset, band) in shots)
		{
			int total = Total(game);
			game.Run(FormattableString.Invariant($"shoot {offset}"));
			step++;
			// Example: the second shot is at step 3, so 100 * 4 / 5 = 80 points.
			Assert.Equal(band * (1 + step) / 5, Total(game) - total);
		}
		// Ten more shots push the step past 19. The next shot still scores band 10 at step 19: 10
		// * 20 / 5 = 40.
		for (int i = 0; i < 10; i++) game.Run("shoot 1");
		int last = Total(game);
		game.Run("shoot 1");
		Assert.Equal(10 * 20 / 5, Total(game) - last);
	}

	[Fact]
	public void MultipliersCountOnlyOnceEveryArrowIsReleased()
	{
		foreach (int multiplier in new[] { 2, 3, 5 })
		{
			Game game = Playing("rushButton");
			game.bow.m_scoreMult = multiplier;
			game.Run("shoot 0");
			Assert.Equal(200, Total(game));
			// Making the released count one short of all arrows turns the next shot into the last,
			// where the multiplier applies. For 3, that adds 160 * 3 = 480 on top of the first
			// 200, and the popup reads "3 *160".
			game.bow.m_allArrows = game.bow.m_relasedArrows + 1;
			game.Run("shoot 0");
			Assert.Equal(200 + 200 * 4 / 5 * multiplier, Total(game));
			Assert.Equal(multiplier + " *160", Engine.Roots.Last(t => t.name == "points(Clone)").GetComponent<UILabel>().text);
		}
	}

	[Fact]
	public void ColouredArrowCountsOnce()
	{
		Game game = Playing("rushButton");
		game.Run("powerup 8", "shoot 0");
		Assert.Equal(2, game.bow.m_arrowColor);
		// 200 * 3 / 5 = 120, then 120 * 3 / 5 * 3.
		Assert.Equal(72 * 3, Total(game));
		// The colour flag is cleared after one arrow, so the next centre hit at step 3 adds the
		// plain 200 * 4 / 5 = 160.
		Assert.False(game.bow.m_colorArrowUsed);
		game.Run("shoot 0");
		Assert.Equal(72 * 3 + 200 * 4 / 5, Total(game));
	}

	[Fact]
	public void MissResetsStreaksBelowTheirCapsMovesTheTargetAndRearms()
	{
		// A miss in arrows mode zeroes bullseye but leaves rushtarget, moves the target, rearms
		// the bow at once and counts the arrow. The missed arrow stays in the scene until a
		// two-second wait.
		Game game = Playing("arrowsButton", "bullseye=2 rushtarget=5");
		Vector3 before = game.target.transform.position;
		game.Run("miss");
		Assert.Equal(0, PlayerPrefs.GetInt("bullseye"));
		Assert.Equal(5, PlayerPrefs.GetInt("rushtarget"));
		Assert.NotEqual(before, game.target.transform.position);
		Assert.True(game.bow.m_isBowReady);
		Assert.Equal(1, game.bow.m_relasedArrows);
		Assert.True(Open("arrow(Clone)"));
		game.Run("wait 2");
		Assert.False(Open("arrow(Clone)"));

		// A stored bullseye of 3 survives a miss, while a non-centre hit (band 100) resets a
		// stored 2 to zero.
		game = Playing("arrowsButton", "bullseye=3");
		game.Run("shoot 0.1", "miss");
		Assert.Equal(3, PlayerPrefs.GetInt("bullseye"));
		game = Playing("arrowsButton", "bullseye=2");
		game.Run("shoot 0.1");
		Assert.Equal(0, PlayerPrefs.GetInt("bullseye"));

		// In rush mode a miss zeroes a rushtarget below 30 but not bullseye, and it leaves the
		// target in place; at 30 the counter is kept.
		game = Playing("rushButton", "rushtarget=29 bullseye=2");
		before = game.target.transform.position;
		game.Run("miss");
		Assert.Equal(new[] { 0, 2 }, new[] { PlayerPrefs.GetInt("rushtarget"), PlayerPrefs.GetInt("bullseye") });
		Assert.Equal(before, game.target.transform.position);
		game = Playing("rushButton", "rushtarget=30");
		game.Run("miss");
		Assert.Equal(30, PlayerPrefs.GetInt("rushtarget"));
	}

	[Fact]
	public void PowerupsGiveWhatTheBowSelects()
	{
		// Each entry holds the powerup number, whether m_bonusFate is set, and the expected popup
		// text; powerup 10 shows no popup.
		var powerups = new[] { (1, false, "+5 Arrows"), (3, false, "+3 Arrows"), (5, false, "+2 Arrows"), (1, true, "+10 sec"), (3, true, "+5 sec"),
			(5, true, "+3 sec"), (2, false, "+500 Points"), (4, false, "+300 Points"), (6, false, "+100 Points"), (7, false, "BRONZE ARROW"),
			(8, false, "SILVER ARROW"), (9, false, "GOLD ARROW"), (10, false, null) };
		foreach (var (powerup, timed, label) in powerups)
		{
			Game game = Playing("rushButton");
			game.bow.m_bonusFate = timed;
			game.bow.m_timeLeft = 30;
			game.Run("powerup " + powerup);
			Assert.Equal(label, GameObject.Find("powerupLabel(Clone)")?.GetComponent<UILabel>().text);
			Assert.Null(GameObject.FindWithTag("powerup"));
			// The gain is the first word without its plus sign; for example, "+500 Points" gives
			// 500.
			string gain = label == null ? "" : label.Split(' ')[0].TrimStart('+');
			if (label != null && label.EndsWith("Arrows"))
				Assert.Equal((20 + int.Parse(gain)).ToString(), Text("arrowsOrTimeLeftLabel"));
			else if (label != null && label.EndsWith("sec"))
				Assert.Equal((30 + int.Parse(gain)).ToString("F1"), Text("arrowsOrTimeLeftLabel"));
			else
				Assert.Equal("20", Text("arrowsOrTimeLeftLabel"));
			Assert.Equal(game.bow.m_arrowsToUse, game.bow.m_allArrows);
			Assert.Equal(label != null && label.EndsWith("Points") ? int.Parse(gain) : 0, Total(game));
			// Powerups 7, 8 and 9 set arrow colours 1, 2 and 3; every other entry leaves 0.
			Assert.Equal(powerup >= 7 && powerup <= 9 ? powerup - 6 : 0, game.bow.m_arrowColor);
		}
		// Powerup points stay in the total that the next arrows start from.
		Game next = Playing("rushButton");
		// Expects 500 from the powerup plus 120 from a centre hit, scored at step 2 after the
		// miss.
		next.Run("powerup 2", "miss", "shoot 0");
		Assert.Equal(500 + 120, Total(next));
	}

	[Fact]
	public void FlyingArrowFacesItsVelocityAndAStuckOneIsRemoved()
	{
		Game game = Playing("rushButton");
		game.Run("powerup 0");
		Quaternion flying = GameObject.Find("arrow(Clone)").transform.rotation;
		// Only the z component is compared, to four places, against a rotation toward a velocity
		// of (8, 1).
		Assert.Equal(Quaternion.Euler(0, 0, Mathf.Atan2(1, 8) * Mathf.Rad2Deg).z, flying.z, 4);

		game = Playing("rushButton");
		Vector3 before = game.target.transform.position;
		// A stuck arrow is logged, removed and counted. The bow rearms and the target moves
		// without any wait.
		game.Run("stuck");
		Assert.Contains("BROKEN ARROW DELETED", Log);
		Assert.False(Open("arrow(Clone)"));
		Assert.Equal(1, game.bow.m_relasedArrows);
		Assert.True(game.bow.m_isBowReady);
		Assert.NotEqual(before, game.target.transform.position);
	}
}
