using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Special tiles, monkeys and cheese, power-ups and slot items in the game scene. lvl8 (monkeyChase: 3 to
/// feed, a monkey every 2 turns) starts on a fixed board: red coconut, banana bunch, blue diamond at the bottom left,
/// a dynamite at 4_2 among fruits, a spray at 0_4 beside the monkeys at 1_4 and 1_5, a monkey alone at 5_5.</summary>
public class GameSpecialTests
{
	static string Monkeys() { return string.Join(" ", Engine.All().Where(o => o.name == "monkey" && o.transform.parent.name != "die").Select(o => o.transform.parent.name).OrderBy(n => n)); }
	static string Tile(int x, int y) { return GameObject.Find(x + "_" + y).guiTexture.texture.name; }
	static string[] Board() { return Enumerable.Range(0, 49).Select(i => Tile(i % 7, i / 7)).ToArray(); }
	static float Bar(string power) { return GameObject.Find("coolDown" + power).transform.localScale.y; }
	static Play Lvl8()
	{
		var p = new Play("game", "typeLevel", "lvl8");
		p.Do("wait 1", "click 320,480", "wait 1");
		return p;
	}

	[Fact]
	public void J30_ABananaBunchLinksAnyFruitAndGivesFiftyBananas()
	{
		var p = Lvl8();
		p.Do("drag 0_0 1_0 2_0", "wait 4");
		string show = p.Show();
		// 3 for a chain of 3, 50 for the bunch; the bunch itself scores no point
		Assert.Contains("UIbanana: \"53\"", show);
		Assert.Contains("txtScore: \"20\"", show);
		p.NoErrors();
	}

	[Fact]
	public void DynamiteClearsTheEightTilesAroundItWithoutSpendingATurn()
	{
		var p = Lvl8();
		p.Do("click 4_2", "wait 4");
		string show = p.Show();
		Assert.Contains("txtScore: \"80\"", show);
		Assert.Contains("txtTurn: \"20\"", show);
		Assert.DoesNotContain(Engine.All(), o => o.name == "dynamite");
		Assert.Equal(49, Engine.All().Count(o => o.transform.parent != null && o.transform.parent.name == "gameContainer" && o.name != "die"));
		p.NoErrors();
	}

	[Fact]
	public void ASprayLinksTheMonkeysAndKillsThem()
	{
		var p = Lvl8();
		Assert.Equal("1_4 1_5 5_5", Monkeys());
		p.Do("drag 0_4 1_4 1_5", "wait 4");
		// 50 points a monkey; the monkey alone moved one step on this turn
		Assert.Contains("txtScore: \"100\"", p.Show());
		Assert.Equal("5_4", Monkeys());
		p.NoErrors();
	}

	[Fact]
	public void ALongChainLeavesAMultiplierThatDoublesTheNextTurnsScore()
	{
		var p = new Play("game", "typeLevel", "lvl2");
		p.Do("wait 1", "drag 0_0 1_0 0_1 1_2 1_1 2_2 3_1", "wait 5");
		// a chain of 7 (5 to 9) leaves a x2 on a new tile: the red pearl at 0_5
		GameObject bonus = Engine.All().Single(o => o.name == "bonusEffect(Clone)").transform.parent.gameObject;
		Assert.Equal("0_5", bonus.name);
		Assert.Equal(2, bonus.GetComponent<elementScript>().bonusPower);
		p.Do("drag 0_4 0_5 1_5", "wait 4");
		Assert.Contains("txtScore: \"130\"", p.Show());
		p.NoErrors();
	}

	[Fact]
	public void J31_MonkeysMoveEachTurnPopOnTheirTurnAndEatTheCheeseHeld()
	{
		var p = Lvl8();
		// cheese comes with the fruits of the condition shown beside its count
		Assert.Matches("^Items/(coconut|diamond|pearl)_(red|blue|green)$", GameObject.Find("obCondition").guiTexture.texture.name);
		Assert.Contains("txtObCondition: \"0/6\"", p.Show());
		p.Do("drag 0_0 1_0 2_0", "wait 4");
		Assert.Equal("1_2 1_3 5_4", Monkeys());
		p.Do("drag 0_0 1_0 2_0", "wait 4");
		Assert.Equal("1_0 1_3 4_3 6_4", Monkeys());
		// each fruit of the condition in a chain counts; the sixth gives a cheese
		string want = GameObject.Find("obCondition").guiTexture.texture.name.Substring(6);
		for (int turn = 0; turn < 12 && p.Show().Contains("txtNbCheese: \"0\""); turn++)
			p.Do(Play.Chain(4, want) ?? Play.Chain(3, want) ?? Play.Chain(3), "wait 4");
		string show = p.Show();
		Assert.Contains("txtNbCheese: \"1\"", show);
		string turns = show.Split('\n').Single(l => l.StartsWith("txtTurn:")), score = show.Split('\n').Single(l => l.StartsWith("txtScore:")), monkey = Monkeys().Split(' ')[0];
		p.Do("click " + monkey, "wait 0.1");
		Assert.Contains("monkeyCost(Clone): \"1\"", p.Show());
		p.Do("wait 3");
		show = p.Show();
		Assert.Contains("txtNbCheese: \"0\"", show);
		Assert.Contains("txtGoal: \"1/3\"", show);
		Assert.DoesNotContain(score, show);
		// feeding is no turn
		Assert.Contains(turns, show);
		Assert.DoesNotContain(monkey, Monkeys());
		p.NoErrors();
	}

	[Fact]
	public void AMonkeyRefusesWhenTheCheeseHeldIsNotEnough()
	{
		var p = Lvl8();
		p.Do("click 5_5", "wait 0.1");
		Assert.Contains("monkeyCost(Clone): \"1\"", p.Show());
		Assert.Contains("sound/connectCancel", Play.Generator().fxPlayer.played);
		p.Do("wait 3");
		Assert.Equal("1_4 1_5 5_5", Monkeys());
		Assert.Contains("txtGoal: \"0/3\"", p.Show());
		p.NoErrors();
	}

	[Fact]
	public void J32_ThePowersOfTheAltarWorkOnceOwned()
	{
		var p = new Play("game", "typeLevel", "lvl2");
		Assert.DoesNotContain("bt_shuffle", p.Show());
		p = new Play("game", "typeLevel", "lvl2", "shuffle", "0", "paint", "0", "armor", "0");
		string[] before = Board();
		p.Do("wait 1", "click bt_shuffle", "wait 1");
		string[] shuffled = Board();
		Assert.NotEqual(before, shuffled);
		Assert.Equal(before.OrderBy(t => t), shuffled.OrderBy(t => t));
		// paint keeps the shapes and gives every fruit one colour
		p.Do("click bt_paint", "wait 1");
		string[] painted = Board();
		Assert.Single(painted.Select(t => t.Split('_')[1]).Distinct());
		Assert.Equal(shuffled.Select(t => t.Split('_')[0]), painted.Select(t => t.Split('_')[0]));
		p.Do("click bt_armor", "wait 2");
		Assert.Contains("armorHearthTxt: \"2\"", p.Show());
		Assert.True(Play.MainScript().invulnerable);
		Assert.Equal(3, Play.Generator().nbBlastUsedInGame);
		p.NoErrors();
	}

	[Fact]
	public void TheCooldownBarsRechargeTurnByTurnAndThePowerWaitsForThem()
	{
		// paint (level 1) recharges in 5 turns; the board is one colour after it
		var p = new Play("game", "typeLevel", "lvl2", "paint", "1");
		p.Do("wait 1", "click bt_paint", "wait 1");
		Assert.Equal(0, Bar("paint"));
		Assert.False(Play.MainScript().paintEnable);
		p.Do("drag 0_0 1_0 2_0", "wait 4");
		Assert.Equal(0.2f, Bar("paint"), 3);
		string[] board = Board();
		p.Do("click bt_paint", "wait 1");
		Assert.Equal(board, Board());
		for (int i = 0; i < 4; i++) p.Do("drag 0_0 1_0 2_0", "wait 4");
		Assert.Equal(1, Bar("paint"), 3);
		Assert.True(Play.MainScript().paintEnable);
		// Anne's malus takes 3 turns off a charged bar, with the mark of a boss attack on it
		Play.MainScript().anneMalusCoolDown();
		p.Do("wait 0.1");
		Assert.Contains(Engine.All(), o => o.name == "explosion(Clone)");
		p.Do("wait 1");
		Assert.Equal(0.4f, Bar("paint"), 3);
		Assert.False(Play.MainScript().paintEnable);
		p.NoErrors();
	}

	[Fact]
	public void AnnesMalusOnLinkedCooldownsLastsPastTheNextTurn()
	{
		var p = new Play("game", "typeLevel", "lvl2", "paint", "1");
		GameObject.Find("parameterManager").GetComponent<parameterManager>().blastCoolDownLinked = "true";
		p.Do("wait 1", "click pause", "wait 1", "click btReplay", "wait 2");
		Play.MainScript().anneMalusCoolDown();
		p.Do("wait 1", Play.Chain(3), "wait 4");
		Assert.Equal(0.6f, Bar("paint"), 3);
		Assert.False(Play.MainScript().paintEnable);
		p.NoErrors();
	}

	[Fact]
	public void ArmorProtectsForItsTurns()
	{
		// armor level 1 lasts 3 turns; painting first makes the bottom row chain again and again
		var p = new Play("game", "typeLevel", "lvl2", "armor", "1", "paint", "0");
		p.Do("wait 1", "click bt_paint", "wait 1", "click bt_armor", "wait 2");
		for (int turn = 3; turn > 0; turn--)
		{
			Assert.True(Play.MainScript().invulnerable);
			Assert.Contains("armorHearthTxt: \"" + turn + "\"", p.Show());
			p.Do("drag 0_0 1_0 2_0", "wait 4");
		}
		Assert.False(Play.MainScript().invulnerable);
		Assert.False(GameObject.Find("armorHearth"));
		p.NoErrors();
	}

	[Fact]
	public void J33_TheItemChosenInTheItemSelectIsUsedFromItsSlot()
	{
		var p = new Play("initManager", "tutoItemSelect", "1", "comeFrom", "1", "typeLevel", "lvl2", "banana_blast", "2");
		p.Do("wait 1", "click bt_shop", "wait 2", "click btOption1", "wait 1", "click play", "wait 3");
		Assert.Equal("game", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("banana_blast"));
		Assert.Equal("items/shopItem/item_banana_blast", GameObject.Find("option1").guiTexture.texture.name);
		// the banana blast: a banana from each of the 49 fruits; the item select took the blasts already
		p.Do("click option1", "wait 1");
		Assert.Contains("UIbanana: \"49\"", p.Show());
		Assert.Equal(0, PlayerPrefs.GetInt("banana_blast"));
		Assert.Null(GameObject.Find("option1").guiTexture.texture);
		// used, it does not come back on a replay
		p.Do("click pause", "wait 1", "click btReplay", "wait 1");
		Assert.Null(GameObject.Find("option1").guiTexture.texture);
		p.NoErrors();
	}

	[Fact]
	public void OneBlastATurn()
	{
		var p = new Play("game", "typeLevel", "lvl2", "tutoItemSelect", "1", "option1", "banana_blast|1|blast", "option2", "time_blast|1|blast");
		p.Do("wait 1", "click option1", "wait 1", "click option2", "wait 1");
		Assert.Contains("txtTurn: \"20\"", p.Show());
		// the time blast waits for the end of the turn, then gives 5 turns
		p.Do("drag 0_0 1_0 2_0", "wait 4", "click option2", "wait 1");
		Assert.Contains("txtTurn: \"24\"", p.Show());
		p.NoErrors();
	}

	[Fact]
	public void ASlotWaitsUntilTheItemSelectTutorialIsDone()
	{
		var p = new Play("game", "typeLevel", "lvl2", "option1", "banana_blast|1|blast");
		p.Do("wait 1", "click option1", "wait 1");
		Assert.Contains("UIbanana: \"0\"", p.Show());
		Assert.Equal("items/shopItem/item_banana_blast", GameObject.Find("option1").guiTexture.texture.name);
		p.NoErrors();
	}
}
