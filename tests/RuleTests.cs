/*
 * Tests that set GamePlay fields directly in a race level and check the on-screen digits and saved
 * totals that follow. Digits are read by texture name, and Row skips inactive digit objects, so
 * numbers compare without leading zeros.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RuleTests : Play
{
	static GamePlay Gp => Get<GamePlay>("GUI_Camera");
	static string D(GameObject g) => g.GetComponent<Renderer>().material.mainTexture.name;
	static string Row(List<GameObject> digits) => string.Concat(digits.FindAll(g => g.activeSelf).ConvertAll(D));
	/// <summary>
	/// Builds "MM:SS" from the four timer digit objects, for example "02:05".
	/// </summary>
	static string Race() => D(Gp.raceTimesMinTen) + D(Gp.raceTimesMinOne) + ":" + D(Gp.raceTimesSecTen) + D(Gp.raceTimesSecOne);
	static string Tag() => D(Gp.tagTimesMinTen) + D(Gp.tagTimesMinOne) + ":" + D(Gp.tagTimesSecTen) + D(Gp.tagTimesSecOne);

	[Fact]
	public void ClockDigitsShowMinutesAndSeconds()
	{
		ToLevel("race");
		GamePlay gp = Gp;
		// 125.7 s is 2 minutes and 5 seconds, shown as "02:05" with the fraction dropped.
		foreach ((float t, string shown) in new[] { (125.7f, "02:05"), (754.2f, "12:34"), (0f, "00:00") })
		{
			gp.raceTimer = t;
			gp.UpdateTimer();
			Assert.Equal(shown, Race());
		}
		foreach ((float t, string shown) in new[] { (0f, "00:00"), (754.2f, "12:34"), (125.7f, "02:05") })
		{
			gp.tagTimer = t;
			gp.UpdateTagTimer();
			Assert.Equal(shown, Tag());
		}
	}

	// The win is counted one unit at a time from the food column into the totals.
	[Fact]
	public void EndTallyCountsFoodIntoNewTotal()
	{
		ToLevel("race");
		Gp.playersTotal = 990;
		Do("key a 2");
		int won = Gp.totalFruit, total = 990 + won;
		Assert.True(won > 10);
		Do("wait 1");
		// Midway through the tally, the shown total plus the shown food still equals the final
		// total.
		int shownTotal = int.Parse(Row(Gp.totals)), shownFood = int.Parse(Row(Gp.pandaFood));
		Assert.InRange(shownTotal, 991, total - 1);
		Assert.Equal(total, shownTotal + shownFood);
		Do("wait 3");
		Assert.Equal(total.ToString(), Row(Gp.totals));
		Assert.Equal("0", Row(Gp.pandaFood));
		Assert.Equal(total.ToString(), Secure("Total_Food"));
	}

	[Fact]
	public void AddTotStepsBy101Then11Then1AndEndsExactly()
	{
		ToLevel("race");
		GamePlay gp = Gp;
		foreach (int need in new[] { 250, 1234 })
		{
			gp.tot = 0;
			gp.totNeeded = need;
			gp.updateTot = true;
			List<int> steps = new List<int>();
			// Samples tot for 0.8 s and records each step size only when it differs from the last
			// one, so the run must climb by 101, then 11, then 1, and stop exactly on need.
			for (int last = 0, i = 0; i < 40; i++, last = gp.tot)
			{
				Do("wait 0.02");
				if (gp.tot != last && (steps.Count == 0 || steps[steps.Count - 1] != gp.tot - last)) steps.Add(gp.tot - last);
			}
			Assert.Equal(new[] { 101, 11, 1 }, steps);
			Assert.Equal(need, gp.tot);
			Assert.Equal(need.ToString(), Row(Gp.totals));
		}
	}

	[Fact]
	public void RaceCountdownAtZeroLosesWithNoFood()
	{
		ToLevel("race");
		Do("key a 0.5");
		// With 1 s left, the race is lost between 0.9 s and 1.1 s later, showing 00:00 and paying
		// no food.
		Gp.raceTimer = 1;
		Do("wait 0.9");
		Assert.False(Gp.gameOver);
		Do("wait 0.2");
		Assert.True(Gp.gameOver);
		Assert.NotNull(Find("RaceLost"));
		Assert.Null(Find("RaceWon"));
		Assert.Equal("00:00", Race());
		Do("wait 1");
		Assert.Equal(0, Gp.totalFruit);
		Assert.Equal("0", Secure("Total_Food"));
	}
}
