/*
 * Drives the item-select and shop scenes through Play, passing a scene name followed by
 * alternating preference keys and values, and checks the saved preferences, scene changes and
 * on-screen text that result. ItemSelect opens the title with the item tutorial already marked
 * done and clicks into item select, so most tests start there. Padlock and Count read the cadenas
 * icon and nb label under an item's object. Several tests chain scenes, following the
 * fromItemSelect flag from the tutorial into the shop and back.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemShopTests
{
	/// <summary>
	/// Extra prefs are appended after comeFrom and tutoItemSelect, so a test can add owned items or
	/// a player level; the half-second wait lets the title settle before bt_shop is clicked.
	/// </summary>
	static Play ItemSelect(params string[] prefs)
	{
		var play = new Play("initManager", new[] { "comeFrom", "1", "tutoItemSelect", "1" }.Concat(prefs).ToArray());
		play.Do("wait 0.5", "click bt_shop", "wait 1");
		return play;
	}

	static bool Padlock(string item) { return GameObject.Find(item).transform.Find("cadenas").guiTexture.enabled; }
	static string Count(string item) { return GameObject.Find(item).transform.Find("nb").guiText.text; }

	[Fact]
	public void J41_ItemSelectPutsAnOwnedItemIntoSlot1AndPlayOpensTheGame()
	{
		var play = ItemSelect("banana_blast", "2");
		string show = play.Show();
		Assert.Contains("txtItemName: \"Banana blast\"", show);
		Assert.Equal("2", Count("item0"));
		// Choosing item0 for slot 1 and pressing play stores it as name, count and type joined by
		// pipes, and moves the whole stock out, so the banana_blast count drops from 2 to 0.
		play.Do("click btOption1", "click play", "wait 1");
		Assert.Equal("banana_blast|2|blast", PlayerPrefs.GetString("option1"));
		Assert.Equal(0, PlayerPrefs.GetInt("banana_blast"));
		Assert.Equal("game", Application.loadedLevelName);
	}

	[Fact]
	public void TheShopButtonClicksThenOpensTheItemSelectAndTheTitleUnderItTakesNoPress()
	{
		var play = ItemSelect();
		Assert.Contains("sound/clic", Camera.main.audio.played);
		// The title's buttons lie under the item-select screen; the test expects none of these
		// presses to open its own scene.
		play.Do("click bt_achievement", "click option", "click btPlay", "wait 1");
		Assert.Equal("intro", Engine.sceneName);
		play.NoErrors();
	}

	[Fact]
	public void ItemsAboveThePlayerLevelAreLocked()
	{
		ItemSelect("playerLevel", "2");
		Assert.False(Padlock("item2"));
		Assert.Equal("0", Count("item2"));
		// With playerLevel 2, item2 is open with a count of 0, while item3 shows the padlock and
		// an empty count.
		Assert.True(Padlock("item3"));
		Assert.Equal("", Count("item3"));
		Assert.Equal("0,0,1,1,1,1", PlayerPrefs.GetString("unlocked"));
	}

	[Fact]
	public void ALockedItemRefusedBySlot1LeavesTheItemItHolds()
	{
		var play = ItemSelect("playerLevel", "3", "banana_blast", "1", "wildloot_charm", "1");
		play.Do("click btOption1");
		// Each drag moves the carousel one item left; four drags from item0 land on item4, which a
		// level-3 player has not unlocked.
		for (int i = 0; i < 4; i++) play.Do("drag 500,605 300,605", "wait 0.5");
		Assert.Contains("txtItemName: \"Wild loot charm\"", play.Show());
		Assert.True(Padlock("item4"));
		// Slot 1 refuses the locked item, so it still holds the banana_blast it got first.
		play.Do("click btOption1", "click play", "wait 1");
		Assert.Equal("banana_blast|1|blast", PlayerPrefs.GetString("option1"));
		play.NoErrors();
	}

	[Fact]
	public void FirstVisitTutorialFillsBothSlotsThenTheShopOpensTheWheel()
	{
		var play = new Play("initManager", "comeFrom", "1");
		// Without tutoItemSelect the tutorial runs: each slot button fills its slot with one free
		// item, and the taps at 10,10 move the tutorial on.
		play.Do("wait 0.5", "click bt_shop", "wait 1", "click btOption1", "wait 2", "click btOption2", "wait 2", "click 10,10", "wait 2", "click 10,10", "wait 1");
		Assert.Equal("banana_blast|1|blast", PlayerPrefs.GetString("option1"));
		Assert.Equal("red_blast|1|blast", PlayerPrefs.GetString("option2"));
		Assert.Equal(1, PlayerPrefs.GetInt("tutoItemSelect"));
		// Opening the shop from item select sets fromItemSelect, which J43 shows sends the shop's
		// back button to intro and clears.
		play.Do("click shop", "wait 1.5");
		Assert.Equal("shop", Engine.sceneName);
		Assert.Equal(1, PlayerPrefs.GetInt("fromItemSelect"));
		play.NoErrors();
	}

	[Fact]
	public void J42_SpinButtonTurnsTheWheelAndSavesThePrizeOfItsSector()
	{
		var play = new Play("shop", "spin", "10", "firstSpin", "1");
		// Index 0 is null, so a stop in sector 0 expects no prize; the doublon sector pays 20 and
		// every other sector pays 1.
		string[] prize = { null, "wildloot_charm", "doublon", "time_blast", "xp_charm", "cheese_blast", "lifeSaver", "banana_blast" };
		var sectors = new System.Collections.Generic.HashSet<int>();
		for (int i = 0; i < 10; i++)
		{
			// Every prize is reset before each spin, so only the latest sector can be nonzero.
			foreach (string key in prize.Skip(1)) PlayerPrefs.SetInt(key, 0);
			play.Do("click btSpin", "wait 15");
			// The wheel has eight 45-degree sectors; a z angle of 100 gives sector 2, doublon, so
			// doublon must be 20 and all others 0.
			int sector = (int)(GameObject.Find("bxw").transform.eulerAngles.z / 45);
			sectors.Add(sector);
			foreach (string key in prize.Skip(1))
				Assert.Equal(key != prize[sector] ? 0 : key == "doublon" ? 20 : 1, PlayerPrefs.GetInt(key));
		}
		Assert.Equal(0, PlayerPrefs.GetInt("spin"));
		// Landing in more than four sectors over ten spins shows the stopping angle varies; the
		// ten spins also use up all ten saved spins.
		Assert.True(sectors.Count > 4);
		play.NoErrors();
	}

	[Fact]
	public void ASwipeOnTheWheelSpinsButATapDoesNot()
	{
		var play = new Play("shop", "spin", "1");
		play.Do("click bxw");
		Assert.Equal(1, PlayerPrefs.GetInt("spin"));
		play.Do("drag bxw 100,300");
		Assert.Equal(0, PlayerPrefs.GetInt("spin"));
	}

	[Fact]
	public void J43_BuyingAPackTakesItsPriceAndBackReturnsToTheItemSelectScene()
	{
		var play = new Play("shop", "doublon", "100", "fromItemSelect", "1");
		// btBuy1 costs 30 and adds one spin: a balance of 100 becomes 70.
		play.Do("click bt_more", "wait 0.5", "click btBuy1", "wait 0.5");
		Assert.Equal(70, PlayerPrefs.GetInt("doublon"));
		Assert.Equal(1, PlayerPrefs.GetInt("spin"));
		play.Do("click btBack", "wait 2");
		Assert.Equal("intro", Engine.sceneName);
		Assert.Equal(0, PlayerPrefs.GetInt("fromItemSelect"));
		play.NoErrors();
	}

	[Fact]
	public void APackTheBalanceNoLongerPaysIsDimmedAndRefused()
	{
		var play = new Play("shop", "doublon", "130");
		// At 130 the third pack is already dimmed to alpha 0.3; buying the second leaves 10, after
		// which the first pack, costing 30, is dimmed too and its click changes nothing.
		Assert.Equal(0.3f, GameObject.Find("btBuy3").guiTexture.color.a);
		play.Do("click bt_more", "wait 0.5", "click btBuy2", "wait 0.5", "click bt_more", "wait 0.5");
		Assert.Equal(0.3f, GameObject.Find("btBuy1").guiTexture.color.a);
		play.Do("click btBuy1", "wait 0.5");
		Assert.Equal(10, PlayerPrefs.GetInt("doublon"));
		Assert.Equal(5, PlayerPrefs.GetInt("spin"));
	}

	[Fact]
	public void J44_PowerLevelsCycleAndAreSaved()
	{
		var play = new Play("tempSelectLevel", "armor", "4");
		Assert.Contains("txtLvlPaint: \"LOCKED\"", play.Show());
		// Armor at 4 wraps to 0 in one press, while paint needs two presses to go from LOCKED to
		// 1.
		play.Do("click btLvlPaint", "click btLvlPaint", "click btLvlArmor");
		Assert.Equal(1, PlayerPrefs.GetInt("paint"));
		Assert.Equal(0, PlayerPrefs.GetInt("armor"));
		Assert.Contains("txtLvlPaint: \"1\"", play.Show());
	}

	[Fact]
	public void J45_LevelListOpensTheChosenLevelInTheGame()
	{
		var play = new Play("shopList", "star_lvl1", "2");
		play.Do("wait 0.2");
		Assert.Contains("nom: \"level 3 - monkeyChase\"", play.Show());
		Assert.True(GameObject.Find("plancheShop1").transform.Find("stars").guiTexture.enabled);
		Assert.False(GameObject.Find("plancheShop2").transform.Find("stars").guiTexture.enabled);
		play.Do("click lvl3", "wait 0.5");
		Assert.Equal("lvl3", PlayerPrefs.GetString("typeLevel"));
		Assert.Equal("game", Application.loadedLevelName);
	}

	[Fact]
	public void J45_AnUpwardFlingOfTheLevelListCoastsOnUpward()
	{
		var play = new Play("shopList");
		// The second drag ends while still moving, so after release the container keeps rising by
		// more than 0.1 within 0.2 seconds.
		play.Do("wait 0.2", "drag 200,200 200,600", "wait 1", "drag 200,200 200,400 200,600");
		float released = GameObject.Find("containerAchievement").transform.position.y;
		play.Do("wait 0.2");
		Assert.True(GameObject.Find("containerAchievement").transform.position.y > released + 0.1f);
	}

	[Fact]
	public void ANewDragWaitsForTheCarouselToSnapBackSoItemsStayOnTheGrid()
	{
		var play = ItemSelect();
		// The second drag starts while the first short one is still snapping back; the carousel
		// must still settle on a whole item, at x 0.2 with Red blast named.
		play.Do("drag 500,605 460,605 420,605", "drag 500,605 400,605 300,605", "wait 1", "drag 500,605 400,605 300,605", "wait 1");
		Assert.Equal(0.2f, GameObject.Find("coverFlow").transform.position.x, 4);
		Assert.Contains("txtItemName: \"Red blast\"", play.Show());
	}
}
