/*
 * Drives the stats scene: the player's figures, the achievement list with its reward popup, and
 * paging through achievements.
 */
using UnityEngine;
using Xunit;

public class StatsTests
{
	[Fact]
	public void StatsShowThePlayerAndAnAchievementOpensItsRewardPopup()
	{
		var play = new Play("stats", "doublon", "321", "pirateKill", "7", "localHighScore", "4500", "playerXP", "5000", "playerLevel", "2", "monkey_hunter", "1");
		play.Do("wait 1");
		string show = play.Show();
		Assert.Contains("txtDoublon: \"321\"", show);
		Assert.Contains("nbPirateKill: \"7\"", show);
		Assert.Contains("scoreText: \"4500\"", show);
		// 5000 of 10000 XP fills half the bar, so xpBar's x scale is 0.5.
		Assert.Contains("xpText: \"5000/10000\"", show);
		Assert.Contains("txtNbAchievement: \"1/7\"", show);
		Assert.Equal(0.5f, GameObject.Find("xpBar").transform.localScale.x);
		play.Do("click obAchievement(Clone)", "wait 0.5");
		Assert.Contains("nameAchievement: \"Banana grabber\"", play.Show());
		Assert.Equal(0f, GameObject.Find("popupAchievement").transform.position.x, 2);
		Assert.Equal("items/shopItem/item_banana_blast", GameObject.Find("lootAchievement").guiTexture.texture.name);
		play.Do("click bt_close_popup", "wait 1");
		Assert.Equal(-1f, GameObject.Find("popupAchievement").transform.position.x, 2);
		play.Do("click btBack", "wait 1");
		Assert.Equal("intro", Application.loadedLevelName);
		play.NoErrors();
	}

	[Fact]
	public void PagingUpFromTheLastPageBringsTheDownArrowBack()
	{
		var play = new Play("stats");
		play.Do("wait 1");
		var stats = Camera.main.GetComponent<myStats>();
		// Two achievements per page make enough pages to reach the last; after three presses down
		// the arrow is parked at x 100, and one press up to page 2 brings it back to 0.5.
		stats.nbAchievementPerPage = 2;
		stats.buildPage();
		play.Do("click downArrow", "wait 0.5", "click downArrow", "wait 0.5", "click downArrow", "wait 0.5");
		Assert.Equal(100f, GameObject.Find("downArrow").transform.position.x);
		play.Do("click upArrow", "wait 0.5");
		Assert.Equal(2, stats.currentPage);
		Assert.Equal(0.5f, GameObject.Find("downArrow").transform.position.x);
		// An upward drag pages forward again, to page 3.
		play.Do("drag 320,300 320,500", "wait 0.5");
		Assert.Equal(3, stats.currentPage);
		play.NoErrors();
	}
}
