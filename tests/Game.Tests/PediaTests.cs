/*
 * Drives the pedia scene: its boss list, boss sheets and smoothie page, and how back, close and
 * Escape leave each view. Boss names and the smoothie depend on the star_ and fruit preferences
 * passed at start.
 */
using UnityEngine;
using Xunit;

public class PediaTests
{
	[Fact]
	public void BossesWithAStarAreNamedAndOpenTheirSheetBackReturnsCloseLeaves()
	{
		var play = new Play("pedia", "star_lvl12", "3", "star_lvl24", "1");
		play.Do("wait 1");
		string list = play.Show();
		Assert.Contains("bossName1: \"Morgan\\nthe Bold\"", list);
		Assert.Contains("bossName2: \"???\"", list);
		play.Do("click boss2", "wait 1");
		// boss2 is unnamed, so its click leaves the sheet off screen at x 2.
		Assert.Equal(2f, GameObject.Find("sheet").transform.position.x);
		play.Do("click boss1", "wait 1");
		string sheet = play.Show();
		Assert.Contains("sheetBossAbility: \"Fires his cannon\\nat the board.\"", sheet);
		Assert.Contains("sheetBossNomFruit: \"Mango\"", sheet);
		Assert.Equal("pedia_fruit/mango", GameObject.Find("sheetBossFruit").guiTexture.texture.name);
		// Back slides the sheet out to x 2 and returns the list to x 0.5.
		play.Do("click btBack", "wait 1");
		Assert.Equal(2f, GameObject.Find("sheet").transform.position.x, 2);
		Assert.Equal(0.5f, GameObject.Find("allBtBoss").transform.position.x, 2);
		play.Do("click btClose", "wait 1");
		Assert.Equal("intro", Application.loadedLevelName);
		play.NoErrors();
	}

	[Fact]
	public void J15_TheSmoothieOpenedFromABossSheetComesBackToTheListWhereEscapeLeaves()
	{
		var play = new Play("pedia", "star_lvl12", "1", "star_lvl24", "1");
		// The second fruit click closes the smoothie back to the list rather than the sheet, so a
		// single Escape then leaves for intro.
		play.Do("wait 1", "click boss1", "wait 1", "click fruit", "wait 1", "click fruit", "wait 1", "key Escape", "wait 1");
		Assert.Equal("intro", Application.loadedLevelName);
		play.NoErrors();
	}

	[Fact]
	public void AllEightFruitsLightTheSmoothiePage()
	{
		var prefs = new System.Collections.Generic.List<string>();
		// Setting all eight fruits to 1 turns the smoothie image on and its off image off.
		foreach (string f in new[] { "banana", "dragonfruit", "grapefruit", "grapes", "mango", "pineapple", "pomegranate", "watermelon" }) { prefs.Add(f); prefs.Add("1"); }
		var play = new Play("pedia", prefs.ToArray());
		play.Do("wait 1", "click fruit", "wait 1");
		string show = play.Show();
		Assert.Contains("title: \"Smoothie\"", show);
		Assert.Contains(" mango=pedia_fruit/assets_smoothie/mango_on ", show);
		Assert.True(GameObject.Find("smoothieOn").guiTexture.enabled);
		Assert.False(GameObject.Find("smoothieOff").guiTexture.enabled);
		play.Do("key Escape", "wait 1");
		Assert.Contains("title: \"Piratepedia\"", play.Show());
		play.NoErrors();
	}
}
