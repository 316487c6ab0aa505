using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game scene: lvl2 starts on a fixed board (its map_level), whose bottom row is
/// red coconut, red diamond, red pearl, blue coconut, green coconut, red coconut, blue diamond.</summary>
public class GameTests
{
	static int Lines() { return GameObject.Find("containerLineRenderer").transform.childCount; }
	static string Tile(string name) { return GameObject.Find(name).guiTexture.texture.name; }

	[Fact]
	public void J27_TheLevelIsSetUpItsGoalShownAndATapStartsPlay()
	{
		var p = new Play("game", "typeLevel", "lvl4");
		p.Do("wait 1");
		string show = p.Show();
		Assert.Contains("txtLevelGoal: \"Bananas to collect: 150\"", show);
		Assert.Contains("txtGoal: \"0/150\"", show);
		Assert.Contains("txtTurn: \"20\"", show);
		// a random board of the level's difficulty: 3 colours and 3 shapes
		for (int x = 0; x < 7; x++)
			for (int y = 0; y < 7; y++)
				Assert.Matches("^Items/(coconut|diamond|pearl)_(red|blue|green)$", Tile(x + "_" + y));
		Assert.True(Play.Generator().launchable);
		p.Do("click 320,480", "wait 1");
		Assert.DoesNotContain("txtLevelGoal", p.Show());
		Assert.True(Play.Generator().move);
		p.NoErrors();
	}

	[Fact]
	public void TheHourglassWarnsOnceInFiftyLoopsWhileMoreThanTwoTurnsAreLeft()
	{
		var p = new Play("game", "typeLevel", "lvl2");
		p.Do("wait 1", "click 320,480");
		Random.seed = 1;
		int warnings = 0;
		bool shown = false;
		// 200 s of frames at 30 a second: 1000 loops of the hourglass's two cells at 10 fps, about 20 warnings
		for (int f = 0; f < 6000; f++)
		{
			Engine.Frame();
			bool warning = Tile("sablier").StartsWith("ui/sablierWarning");
			if (warning && !shown) warnings++;
			shown = warning;
		}
		Assert.InRange(warnings, 10, 32);
		p.NoErrors();
	}

	[Fact]
	public void J28_AChainLinksColourOrShapeStepsBackAndCutsBackOnHold()
	{
		var p = new Play("game", "typeLevel", "lvl2");
		Assert.Equal("Items/coconut_red", Tile("0_0"));
		Assert.Equal("Items/coconut_blue", Tile("3_0"));
		var g = Play.Generator();
		p.Do("wait 1", "press 0_0", "move 1_0", "move 2_0");
		Assert.Equal(3, g.nbItemInChain);
		Assert.Equal(2, Lines());
		Assert.Contains("nbBanana: \"3\"", p.Show());
		// a blue coconut shares neither colour nor shape with a red pearl
		p.Do("move 3_0");
		Assert.Equal(3, g.nbItemInChain);
		p.Do("move 1_0");
		Assert.Equal(2, g.nbItemInChain);
		Assert.Equal(1, Lines());
		p.Do("move 2_0", "move 0_0", "wait 1");
		Assert.Equal(1, g.nbItemInChain);
		Assert.Equal(0, Lines());
		p.NoErrors();
	}

	[Fact]
	public void J29_ReleaseScoresBananasRefillsAndCountsATurnButAShortChainIsRefused()
	{
		var p = new Play("game", "typeLevel", "lvl2");
		var g = Play.Generator();
		p.Do("wait 1", "drag 0_0 1_0", "wait 2");
		Assert.Contains("sound/connectCancel", g.fxPlayer.played);
		Assert.Contains("txtTurn: \"20\"", p.Show());
		Assert.Equal(0, g.turn);
		p.Do("drag 0_0 1_0 2_0", "wait 4");
		string show = p.Show();
		Assert.Contains("txtScore: \"30\"", show);
		Assert.Contains("UIbanana: \"3\"", show);
		Assert.Contains("txtGoal: \"3/150\"", show);
		Assert.Contains("txtTurn: \"19\"", show);
		Assert.Equal(30, PlayerPrefs.GetInt("score"));
		// the blue diamond above fell into the first cell, and the board is full again
		Assert.Equal("Items/diamond_blue", Tile("0_0"));
		Assert.Equal(49, Engine.All().Count(o => o.transform.parent != null && o.transform.parent.name == "gameContainer" && o.name != "die"));
		p.NoErrors();
	}

	[Fact]
	public void ALongChainScoresByItsLengthAndShowsItsMessage()
	{
		var p = new Play("game", "typeLevel", "lvl2");
		p.Do("wait 1", "drag 0_0 1_0 0_1 1_2 1_1 2_2 3_1", "wait 1");
		Assert.Contains("txt: \"Good chain!\"", p.Show());
		p.Do("wait 4");
		string show = p.Show();
		Assert.Contains("txtScore: \"70\"", show);
		Assert.Contains("UIbanana: \"14\"", show);
		p.NoErrors();
	}

	[Fact]
	public void J35_LongChainsCountTowardsAChainLevelUntilItIsWonAndTheWinProgressesTheMissions()
	{
		var p = new Play("game", "typeLevel", "lvl7", "explorer_1", "4", "doublon", "50");
		p.Do("wait 1");
		Assert.Contains("txtLevelGoal: \"Long chains to make: 3\"", p.Show());
		p.Do("click 320,480", "wait 1");
		// a chain of 5 is not long enough
		foreach (int length in new[] { 5, 6 }) p.Do(Play.Chain(length), "wait 4");
		Assert.Contains("txtGoal: \"1/3\"", p.Show());
		foreach (int length in new[] { 6, 7 }) p.Do(Play.Chain(length), "wait 4");
		p.Do("wait 3");
		Assert.Contains("txtEtat: \"Victory!\"", p.Show());
		// a first win: explorer_1 (5 levels) is done and its 10 doubloons paid once beside the 10 of the win, explorer_2 counts it
		Assert.Equal(-100, PlayerPrefs.GetInt("explorer_1"));
		Assert.Equal(1, PlayerPrefs.GetInt("explorer_2"));
		Assert.Equal(70, PlayerPrefs.GetInt("doublon"));
		// risk it stakes 20 on the balance with that credit
		p.Do("click bt_riskit", "wait 1");
		Assert.Contains(PlayerPrefs.GetInt("doublon"), new[] { 50, 90 });
		p.NoErrors();
	}

	[Fact]
	public void J36_AWinShowsTheTotalAndStarsKeepsTheBestRiskItStakesAndLootGoesToTheMap()
	{
		var p = new Play("game", "typeLevel", "lvl2", "star_lvl2", "3", "score_lvl2", "100", "doublon", "100");
		Play.Generator().totalBananaToCollect = 3;
		p.Do("wait 1", "drag 0_0 1_0 2_0", "wait 6");
		string show = p.Show();
		Assert.Contains("txtEtat: \"Victory!\"", show);
		// 3 bananas + 20 turns left (capped at 5000) + 30 points, times the level's 1
		Assert.Contains("txtTotalScore: \"5033\"", show);
		Assert.Equal(5033, PlayerPrefs.GetInt("score_lvl2"));
		Assert.Equal(3, PlayerPrefs.GetInt("star_lvl2"));
		Assert.Equal(3, PlayerPrefs.GetInt("nbTotalBanana"));
		// 5033 is between the thresholds 3000 and 6000: two stars show
		Assert.Equal(new[] { true, true, false }, Play.Generator().endScreen.starList.Select(s => s.transform.localScale.x > 0).ToArray());
		// risk it stakes the 20 doubloons on a toss, with 110 after the 10 of the win
		p.Do("click bt_riskit", "wait 1");
		Assert.Contains(PlayerPrefs.GetInt("doublon"), new[] { 90, 130 });
		p.Do("click bt_loot", "wait 1");
		Assert.Equal("map", Engine.sceneName);
		p.NoErrors();
	}

	[Fact]
	public void J36_OutOfTurnsLosesWithTheGoalsProgressAndRetryReplaysTheLevel()
	{
		var p = new Play("game", "typeLevel", "lvl2", "doublon", "5");
		var g = Play.Generator();
		g.totalTurn = 1;
		p.Do("wait 1", "drag 0_0 1_0 2_0", "wait 6");
		string show = p.Show();
		Assert.Contains("txtEtatLose: \"Defeat\"", show);
		Assert.Contains("message: \"You have no\\nturns left.\"", show);
		Assert.Contains("txtCurrentBanana: \"3\"", show);
		Assert.Contains("txtTotalBanana: \"/150\"", show);
		Assert.False(PlayerPrefs.HasKey("score_lvl2"));
		// the battle result's retry costs 10 doubloons: hidden with 5
		Assert.Equal(-1.5f, g.battleResult.btRetry.transform.localPosition.x);
		p.Do("click bt_retry", "wait 1");
		Assert.Equal("game", Engine.sceneName);
		Assert.NotSame(g, Play.Generator());
		Assert.Contains("txtTurn: \"20\"", p.Show());
		p.NoErrors();
	}

	[Fact]
	public void ThePaidRetryOfTheBattleResultChargesAndReplaysTheLevel()
	{
		var p = new Play("game", "typeLevel", "lvl2", "doublon", "100", "blastuser_1", "4");
		var g = Play.Generator();
		g.totalTurn = 1;
		g.nbBlastUsedInGame = 1;
		p.Do("wait 1", "drag 0_0 1_0 2_0", "wait 6");
		Rect r = g.battleResult.btRetry.guiTexture.GetScreenRect();
		p.Do("click " + (int)(r.x + r.width / 2) + "," + (int)(r.y + r.height / 2), "wait 2");
		// the fifth blast used paid 10 into the balance at the result
		Assert.Equal(100, PlayerPrefs.GetInt("doublon"));
		Assert.NotSame(g, Play.Generator());
		Assert.Contains("txtTurn: \"20\"", p.Show());
		p.NoErrors();
	}

	[Fact]
	public void J37_TheBattleResultGivesXPAndDoubloonsAndMenuGoesThroughTheLoader()
	{
		var p = new Play("game", "typeLevel", "lvl2", "doublon", "100", "playerXP", "2500", "playerLevel", "1");
		Play.Generator().totalBananaToCollect = 3;
		// four tiles: a chain longer than 3 gives 1 XP, which passes the 2500 of level 1
		p.Do("wait 1", "drag 3_0 4_0 5_0 4_1", "wait 8");
		string show = p.Show();
		Assert.Contains("txtResult: \"Victory!\"", show);
		Assert.Contains("earned: \"10\"", show);
		Assert.Equal(110, PlayerPrefs.GetInt("doublon"));
		Assert.Equal(2, PlayerPrefs.GetInt("playerLevel"));
		Assert.Equal(1, PlayerPrefs.GetInt("playerXP"));
		p.Do("click btMenu", "wait 1");
		Assert.Equal("loader", Engine.sceneName);
		p.Do("wait 1");
		Assert.Equal("map", Engine.sceneName);
		p.NoErrors();
	}
}
