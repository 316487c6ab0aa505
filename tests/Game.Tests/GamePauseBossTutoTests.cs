/*
 * Each test opens the game scene on one level through Play, feeds it scripted input with Do
 * (waits, keys, clicks on named objects, drags) and then checks the text dump from Show, fields of
 * Play.Generator, PlayerPrefs and the scene name. Some tests set Generator fields such as life,
 * nbItemForChain or nbCheese before the input so that a short script reaches a boss win or a
 * cheese bubble. Every test ends with NoErrors.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The game scene's pause menu, bosses, first levels' tutorials and hint bubbles.</summary>
public class GamePauseBossTutoTests
{
	/// <summary>
	/// Reads the world y of the object found by name; the bubble test compares it at three decimal
	/// places with 0.009 or 0.12 when a bubble is shown and -0.4 when it is hidden.
	/// </summary>
	static float Y(string name) { return GameObject.Find(name).transform.position.y; }

	[Fact]
	public void J34_EscapeOpensThePauseItsHelpComesBackToItItsSoundButtonsAndCloseGivesTheBoardBack()
	{
		var p = new Play("game", "typeLevel", "lvl2");
		var g = Play.Generator();
		p.Do("wait 1", "key Escape", "wait 1");
		Assert.Contains("closePause btReplay bt_help btMenu bt_music bt_sfx", p.Show());
		// While the pause is open, the generator reports isDead, and the close step later expects
		// both isDead and pauseOpen to be false again.
		Assert.True(g.isDead && Play.MainScript().pauseOpen);
		p.Do("click bt_help", "wait 1");
		string show = p.Show();
		Assert.Contains("title: \"How to play\"", show);
		Assert.DoesNotContain("closePause", show);
		p.Do("click bt_close_popup", "wait 1.5");
		Assert.Contains("closePause", p.Show());
		p.Do("click bt_sfx", "wait 0.5");
		// Clicking bt_sfx stores 1 under the sfx key and sets fxPlayer's volume to 0, so a stored
		// 1 goes with muted sound effects.
		Assert.Equal(1, PlayerPrefs.GetInt("sfx"));
		Assert.Equal(0, g.fxPlayer.volume);
		p.Do("click closePause", "wait 1");
		Assert.DoesNotContain("closePause", p.Show());
		Assert.Contains("sound/closePopup", g.fxPlayer.played);
		Assert.False(g.isDead || Play.MainScript().pauseOpen);
		// A three-tile drag after closing brings txtTurn down to 19 from the fresh count of 20
		// seen in the replay test, which shows the board takes input again.
		p.Do("drag 0_0 1_0 2_0", "wait 4");
		Assert.Contains("txtTurn: \"19\"", p.Show());
		p.NoErrors();
	}

	[Fact]
	public void PauseMenuThenNoClosesTheQuestionAndYesLeavesTheLevelForTheMap()
	{
		var p = new Play("game", "typeLevel", "lvl2");
		p.Do("wait 1", "click pause", "wait 1", "click btMenu", "wait 1");
		Assert.Contains("bt_yes bt_no", p.Show());
		p.Do("click bt_no", "wait 1");
		string show = p.Show();
		Assert.DoesNotContain("bt_yes", show);
		Assert.Contains("closePause", show);
		p.Do("click btMenu", "wait 1", "click bt_yes", "wait 1");
		Assert.Equal("loader", Engine.sceneName);
		p.Do("wait 1");
		Assert.Equal("map", Engine.sceneName);
		p.NoErrors();
	}

	[Fact]
	public void PauseReplayRestartsTheLevel()
	{
		var p = new Play("game", "typeLevel", "lvl2");
		var g = Play.Generator();
		p.Do("wait 1", "drag 0_0 1_0 2_0", "wait 4", "click pause", "wait 1", "click btReplay", "wait 1");
		Assert.Equal("game", Engine.sceneName);
		// NotSame shows that btReplay built a new generator instead of keeping the old one; the
		// counters read 20 turns and 0 bananas again.
		Assert.NotSame(g, Play.Generator());
		string show = p.Show();
		Assert.Contains("txtTurn: \"20\"", show);
		Assert.Contains("UIbanana: \"0\"", show);
		p.NoErrors();
	}

	[Fact]
	public void J38_ABossLevelOpensOnItsBossWhoStrikesEveryThirdTurn()
	{
		var p = new Play("game", "typeLevel", "lvl24");
		var g = Play.Generator();
		p.Do("wait 1");
		string show = p.Show();
		Assert.Contains("textName: \"Morgan the Bold\"", show);
		Assert.Contains("descr: \"Fires his cannon\\nat the board.\"", show);
		Assert.Equal("head_morgan(Clone)", GameObject.Find("containerHead").transform.GetChild(0).name);
		// move stays false while the boss intro is up and becomes true only after btOk closes it.
		Assert.False(g.move);
		p.Do("click btOk", "wait 2");
		Assert.True(g.move);
		// Three turns of a three-item chain, each followed by six seconds of waiting; after the
		// third, pv is 2 and life 3, and the morgan and loseLife sounds have played.
		for (int turn = 0; turn < 3; turn++) p.Do(Play.Chain(3), "wait 6");
		Assert.Equal(2, g.pv);
		Assert.Equal(3, g.life);
		Assert.Contains("sound/monkey_morgan", g.fxPlayer.played);
		Assert.Contains("sound/loseLife", g.fxPlayer.played);
		Assert.True(g.move);
		p.NoErrors();
	}

	[Fact]
	public void J32_TheArmorBlocksABossAttackAndItsTurnsRunDown()
	{
		// star_lvl12 and armor are preset to 1 and 2; after bt_armor the armour counter reads 4,
		// and after three turns and one blocked blast it reads 1.
		var p = new Play("game", "typeLevel", "lvl12", "star_lvl12", "1", "armor", "2");
		var g = Play.Generator();
		p.Do("wait 1", "click btOk", "wait 2", "click bt_armor", "wait 2");
		Assert.Contains("armorHearthTxt: \"4\"", p.Show());
		for (int turn = 0; turn < 3; turn++) p.Do(Play.Chain(3), "wait 6");
		Assert.Equal(3, g.pv);
		Assert.Contains("sound/blast_heart", g.fxPlayer.played);
		Assert.Contains("armorHearthTxt: \"1\"", p.Show());
		Assert.Equal(1, g.nbBlastUsedInGame);
		p.NoErrors();
	}

	[Fact]
	public void TheLastBossBeatenByTheCanonSavesItsFruitAndTheWinGoesToTheStoryEnd()
	{
		var p = new Play("game", "typeLevel", "lvl89");
		var g = Play.Generator();
		// life 1 and nbItemForChain 3 are set before the first move, so that one Play.Chain(3) is
		// enough for the later Dragon fruit, nbBossKill and Victory asserts.
		g.life = 1;
		g.nbItemForChain = 3;
		p.Do("wait 1", "click btOk", "wait 2", Play.Chain(3), "wait 6");
		Assert.Contains("txt: \"Dragon fruit\"", p.Show());
		Assert.Equal(1, PlayerPrefs.GetInt("dragonfruit"));
		Assert.Equal(1, g.nbBossKill);
		p.Do("click btOk", "wait 6");
		Assert.Contains("txtEtat: \"Victory!\"", p.Show());
		p.Do("click bt_loot", "wait 1");
		Assert.Equal("storyEnd", Engine.sceneName);
		p.NoErrors();
	}

	[Fact]
	public void J39_TheFirstLevelsTutorialGoesOnByTapsAndByTheShownChainOnly()
	{
		var p = new Play("game", "typeLevel", "lvl1");
		var g = Play.Generator();
		p.Do("wait 1");
		Assert.Contains("texte: \"Ahoy, captain!\\nLet us gather bananas.\"", p.Show());
		Assert.True(g.modeTutorial);
		p.Do("click tapToContinue", "wait 2");
		Assert.Contains("texte: \"Drag across these three\\nfruits of the same colour.\"", p.Show());
		// too short, then a dimmed tile: refused
		p.Do("drag 0_0 1_0", "wait 2", "drag 3_0 2_0 1_0", "wait 2");
		Assert.Contains("UIbanana: \"0\"", p.Show());
		p.Do("drag 0_0 1_0 2_0", "wait 4");
		string show = p.Show();
		Assert.Contains("texte: \"Fruits of the same shape\\nlink too: try these.\"", show);
		Assert.Contains("UIbanana: \"3\"", show);
		// txtTurn is still 20 after the first tutorial chain, whereas the same drag outside the
		// tutorial gives 19.
		Assert.Contains("txtTurn: \"20\"", show);
		p.Do("drag 3_1 4_1 5_1", "wait 4");
		Assert.Contains("texte: \"Longer chains give\\nmore bananas. Good luck!\"", p.Show());
		p.Do("click tapToContinue", "wait 4");
		Assert.DoesNotContain("texte:", p.Show());
		Assert.True(g.move && !g.modeTutorial);
		p.NoErrors();
	}

	[Fact]
	public void AWonLevelHasNoTutorial()
	{
		var p = new Play("game", "typeLevel", "lvl1", "star_lvl1", "1");
		p.Do("wait 1");
		Assert.DoesNotContain("texte:", p.Show());
		Assert.True(Play.Generator().move);
		p.NoErrors();
	}

	[Fact]
	public void J40_APoorChainOnTheFirstLevelsShowsTheHelpBubbleAndTheClocheItsBubbleWithCheese()
	{
		var p = new Play("game", "typeLevel", "lvl2");
		p.Do("wait 1", "drag 0_0 1_0 2_0", "wait 1");
		// 0.009 is the help bubble's height when it is shown after a poor first chain; -0.4 is
		// where it and the cloche bubble sit when hidden.
		Assert.Equal(0.009f, Y("bulleAide"), 3);
		p.Do("wait 3", "click cheeseCloche", "wait 1");
		Assert.Equal(-0.4f, Y("bulleAide"), 3);
		Assert.Equal(-0.4f, Y("bulleCloche"), 3);
		// With one cheese, clicking the cloche raises its bubble to 0.12, and one second later it
		// is back at -0.4.
		Play.Generator().nbCheese = 1;
		p.Do("click cheeseCloche", "wait 1");
		Assert.Equal(0.12f, Y("bulleCloche"), 3);
		p.Do("wait 1");
		Assert.Equal(-0.4f, Y("bulleCloche"), 3);
		p.NoErrors();
	}
}
