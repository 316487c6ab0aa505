/*
 * Drives the map scene and checks its islands, boat, cloud barrier, altars, leaderboard, scrolling
 * and tutorial against saved preferences. Each test starts the scene with preferences such as
 * currentSavedLevel, star_, unlock_ and pos_nuage, then clicks, drags or waits and reads back
 * textures, positions, played sounds and the show output, whose clickable list tells which islands
 * accept taps. Tex reads a GUI texture name and IslandTex a child texture of an ile_ object; Node
 * and Boat flatten positions to Vector2 so the boat can be compared with an island exactly.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MapTests
{
	static string Tex(string name) { return GameObject.Find(name).guiTexture.texture.name; }
	static string IslandTex(string level, string child) { return GameObject.Find("ile_" + level).transform.Find(child).renderer.material.mainTexture.name; }
	static Vector2 Node(string level) { return GameObject.Find(level).transform.position; }
	static Vector2 Boat() { return GameObject.Find("bateau").transform.position; }
	static float CamX() { return Camera.main.transform.position.x; }

	[Fact]
	public void NewPlayerMapHasTheFirstTwoIslandsOpenAndTheRestLocked()
	{
		var play = new Play("map");
		string show = play.Show();
		// A new player can tap only lvl0 and lvl1; lvl2 is absent from the clickable list and
		// shows the lock badge, although all 90 ile_lvl islands exist.
		Assert.Contains("clickable: imgIsland lvl0 lvl1 gfxBateau bt_play", show);
		Assert.DoesNotContain("lvl2", show);
		Assert.Equal("map/pastilleLock", GameObject.Find("lvl2").transform.Find("gfxpastille").renderer.material.mainTexture.name);
		Assert.Equal(90, Engine.All().Count(g => g.name.StartsWith("ile_lvl")));
		Assert.Equal(0, PlayerPrefs.GetInt("unlock_lvl2"));
		Assert.Equal(Node("lvl0"), Boat());
		play.NoErrors();
	}

	[Fact]
	public void AStarOnTheLinkLevelOpensTheNextWithItsAnimationAndNewBadge()
	{
		// Two stars on lvl1 open lvl2 only after its unlock animation, hence the four-second wait
		// between the two checks.
		var play = new Play("map", "currentSavedLevel", "lvl1", "star_lvl1", "2", "tutoMapDone", "4");
		Assert.Equal("map/star2", IslandTex("lvl1", "stars"));
		Assert.False(GameObject.Find("ile_lvl2").transform.Find("stars").renderer.enabled);
		Assert.DoesNotContain(" lvl2 ", play.Show());
		play.Do("wait 4");
		Assert.Contains(" lvl2 ", play.Show());
		Assert.Equal(1, PlayerPrefs.GetInt("unlock_lvl2"));
		Assert.Equal(1, PlayerPrefs.GetInt("newPanel_lvl2"));
		Assert.NotNull(GameObject.Find("new_lvl2"));
		// Tapping the new island clears both its badge object and its newPanel flag.
		play.Do("click lvl2", "wait 1");
		Assert.Null(GameObject.Find("new_lvl2"));
		Assert.Equal(0, PlayerPrefs.GetInt("newPanel_lvl2"));
		play.NoErrors();
	}

	[Fact]
	public void ABeatenBossMovesTheCloudBarrierToTheNextSection()
	{
		// One star on the boss level lvl12 moves the barrier from separateur1 to separateur2 and
		// pos_nuage from 1 to 2.
		var play = new Play("map", "currentSavedLevel", "lvl12", "star_lvl12", "1", "pos_nuage", "1");
		var barrier = GameObject.Find("barriereNuage").transform;
		float first = GameObject.Find("separateur1").transform.position.x, second = GameObject.Find("separateur2").transform.position.x;
		Assert.Equal(first, barrier.position.x);
		play.Do("wait 4");
		Assert.Equal(second, barrier.position.x);
		Assert.Equal(2, PlayerPrefs.GetInt("pos_nuage"));
		Assert.Equal(1, Camera.main.GetComponent<gameMap1>().nbBossKilled);
		play.NoErrors();
	}

	[Fact]
	public void SelectingAnIslandSailsTheBoatThereAndShowsTypeScoreAndStars()
	{
		var play = new Play("map", "currentSavedLevel", "lvl0", "star_lvl1", "1", "star_lvl2", "2", "score_lvl2", "2500", "unlock_lvl2", "1", "unlock_lvl3", "1");
		play.Do("click lvl2", "wait 0.3");
		// Partway through the crossing the boat is already more than 0.5 above lvl0, and only the
		// leaving sound has played.
		Assert.True(Boat().y > Node("lvl0").y + 0.5f);
		Assert.Equal(new[] { "sound/boatLeave" }, GameObject.Find("bateau").audio.played);
		play.Do("wait 1");
		Assert.Equal(Node("lvl2"), Boat());
		Assert.Equal(new[] { "sound/boatLeave", "sound/boatArrive" }, GameObject.Find("bateau").audio.played);
		Assert.Contains("txtScore: \"2,500\"", play.Show());
		Assert.Equal("map/icon_collectBanana", Tex("iconType"));
		Assert.Equal(new[] { "map/starFull", "map/starFull", "map/starEmpty" }, new[] { Tex("star0"), Tex("star1"), Tex("star2") });
		// The drag scrolls the map so lvl3, which has no stars saved, can be tapped; its star
		// images then have no texture.
		play.Do("drag 600,850 400,850", "wait 1", "click lvl3", "wait 1");
		Assert.Equal("map/icon_monkeyChase", Tex("iconType"));
		Assert.Null(GameObject.Find("star0").guiTexture.texture);
		play.NoErrors();
	}

	[Fact]
	public void TappingTheBoatShowsItsBubbleUntilTheNextTap()
	{
		var play = new Play("map", "currentSavedLevel", "lvl1", "star_lvl1", "1", "unlock_lvl2", "1", "tutoMapDone", "4");
		play.Do("click gfxBateau", "wait 0.5");
		GameObject bubble = GameObject.Find("boatBubble(Clone)");
		// The bubble's sound shares its texture's name with map/ replaced by sound/, so the pair
		// is checked without naming a bubble.
		Assert.Equal(new[] { bubble.guiTexture.texture.name.Replace("map/", "sound/") }, bubble.audio.played);
		play.Do("click lvl2", "wait 1");
		Assert.Null(GameObject.Find("boatBubble(Clone)"));
		// Tapping an island while the bubble shows only closes the bubble; the boat stays at lvl1.
		Assert.Equal(Node("lvl1"), Boat());
		play.NoErrors();
	}

	[Fact]
	public void PlayLaunchesTheSelectedLevel()
	{
		var play = new Play("map", "currentSavedLevel", "lvl1", "star_lvl1", "1", "unlock_lvl2", "1", "tutoMapDone", "4");
		// Play saves the selected island as both typeLevel and currentSavedLevel before the game
		// scene loads.
		play.Do("click lvl2", "wait 1", "click bt_play", "wait 4");
		Assert.Equal("lvl2", PlayerPrefs.GetString("typeLevel"));
		Assert.Equal("lvl2", PlayerPrefs.GetString("currentSavedLevel"));
		Assert.True(Play.Reached("game"));
	}

	[Fact]
	public void ASecondTapOnTheStoryIslandGoesToTheStoryPanel()
	{
		var play = new Play("map");
		play.Do("click imgIsland", "wait 4");
		Assert.Equal("lvl0", PlayerPrefs.GetString("currentSavedLevel"));
		Assert.True(Play.Reached("storyPanel"));
	}

	[Fact]
	public void AUsedAltarShowsStopAndDoesNothing()
	{
		var play = new Play("map", "currentSavedLevel", "lvl5", "star_lvl4", "1", "lvl5_altar", "1");
		// lvl5_altar at 1 marks the altar used: the island shows the closed altar and the play
		// button becomes stop, which opens neither the altar nor the arrow.
		Assert.Equal("map/closeAltar", IslandTex("lvl5", "imgIsland"));
		Assert.Equal("map/bt_stop", Tex("bt_play"));
		play.Do("click bt_play", "wait 1");
		Assert.Null(GameObject.Find("altar(Clone)"));
		Assert.DoesNotContain("fleche", play.Show());
		play.NoErrors();
	}

	[Fact]
	public void TheAltarUnlocksAPowerAndOpensTheLevelsLinkedToIt()
	{
		var play = new Play("map", "currentSavedLevel", "lvl5", "star_lvl4", "1", "unlock_lvl5", "1");
		play.Do("click bt_play", "wait 1", "click itemPaint", "wait 0.5");
		Assert.Contains("description: \"Paint\\nTurns fruits into one colour.\"", play.Show());
		Assert.Contains("txtAction: \"Unlock\"", play.Show());
		// Unlocking paint stores it at level 0 rather than leaving it absent, which the -1 default
		// tells apart; the altar is marked used and lvl6 opens.
		play.Do("click bt_action", "wait 8");
		Assert.Equal(0, PlayerPrefs.GetInt("paint", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl5_altar"));
		Assert.Equal(1, PlayerPrefs.GetInt("unlock_lvl6"));
		Assert.Null(GameObject.Find("altar(Clone)"));
		Assert.Equal("map/closeAltar", IslandTex("lvl5", "imgIsland"));
		Assert.Contains(" lvl6 ", play.Show());
		play.NoErrors();
	}

	[Fact]
	public void AltarUpgradesUpToLevelTwoAndClosesWithoutChoosing()
	{
		var play = new Play("map", "currentSavedLevel", "lvl5", "star_lvl4", "1", "paint", "2", "armor", "1");
		play.Do("click bt_play", "wait 1", "click itemPaint", "wait 0.5");
		// Paint at 2 offers no action, while armor at 1 can still be upgraded.
		Assert.DoesNotContain("bt_action", play.Show());
		play.Do("click itemArmor", "wait 0.5");
		Assert.Contains("txtAction: \"Upgrade\"", play.Show());
		// Closing with btBack spends nothing: armor stays 1 and the altar unused, so it can be
		// opened again for the upgrade to 2.
		play.Do("click btBack", "wait 1");
		Assert.Null(GameObject.Find("altar(Clone)"));
		Assert.Equal(1, PlayerPrefs.GetInt("armor"));
		Assert.Equal(0, PlayerPrefs.GetInt("lvl5_altar"));
		play.Do("click bt_play", "wait 1", "click itemArmor", "wait 0.5", "click bt_action", "wait 3");
		Assert.Equal(2, PlayerPrefs.GetInt("armor"));
		play.NoErrors();
	}

	[Fact]
	public void TheArrowOpensAndClosesTheLevelsLocalLeaderboard()
	{
		var play = new Play("map", "currentSavedLevel", "lvl1", "star_lvl1", "2", "score_lvl1", "1234", "unlock_lvl2", "1", "tutoMapDone", "4");
		play.Do("click fleche", "wait 1");
		// The list shows the current island's saved score, and the arrow switches to its close
		// texture while open.
		Assert.Contains("txtList: \"1. 1234\"", play.Show());
		Assert.Equal("map/classementClose", Tex("fleche"));
		play.Do("click fleche", "wait 1");
		Assert.DoesNotContain("txtList", play.Show());
		play.NoErrors();
	}

	[Fact]
	public void DragScrollsTheMapUpToTheCloudBarrier()
	{
		var play = new Play("map", "currentSavedLevel", "lvl0");
		play.Do("drag 600,850 300,850", "wait 1");
		float x = CamX();
		Assert.True(x > 2.5f);
		// Ten long leftward drags push the camera as far as it goes, 2 units short of separateur1,
		// compared to two decimal places.
		for (int i = 0; i < 10; i++) play.Do("drag 600,850 40,850", "wait 0.5");
		Assert.Equal(GameObject.Find("separateur1").transform.position.x - 2, CamX(), 2);
		Assert.Contains("txtLevel: \"1\"", play.Show());
		play.NoErrors();
	}

	[Fact]
	public void TheSliderScrollsTheMapAndTheSectionLabelFollows()
	{
		var play = new Play("map", "currentSavedLevel", "lvl13", "star_lvl12", "1", "pos_nuage", "2");
		Assert.Contains("txtLevel: \"2\"", play.Show());
		// Moving the slider by 30 brings the camera back to x 0 within one decimal place, and the
		// section label follows from 2 to 1.
		play.Do("press btSlider", "move 0,30", "wait 1", "release 0,30", "wait 1");
		Assert.Equal(0, CamX(), 1);
		Assert.Contains("txtLevel: \"1\"", play.Show());
		play.NoErrors();
	}

	[Fact]
	public void MapTutorialLeadsFromTheNextIslandToPlay()
	{
		var play = new Play("map", "currentSavedLevel", "lvl1", "star_lvl1", "1");
		play.Do("wait 1");
		Assert.Contains("texte: \"Ahoy! Tap the next island\\nto sail there.\"", play.Show());
		// While the tutorial waits for the next island, Escape and a tap on lvl0 neither leave the
		// map nor move the boat.
		play.Do("wait 4", "key Escape", "click lvl0", "wait 1");
		Assert.Equal("map", Application.loadedLevelName);
		Assert.Equal(Node("lvl1"), Boat());
		play.Do("click lvl2", "wait 1");
		Assert.Contains("texte: \"Now tap Play\\nto start the level.\"", play.Show());
		play.Do("click bt_play", "wait 4");
		Assert.Equal(1, PlayerPrefs.GetInt("tutoMapDone"));
		Assert.True(Play.Reached("game"));
	}

	[Fact]
	public void ATextOnlyTutorialStageEndsWhenAnIslandIsChosen()
	{
		// tutoMapDone at 2 shows the text-only stage; choosing lvl6 ends it and saves 3.
		var play = new Play("map", "currentSavedLevel", "lvl7", "star_lvl7", "1", "star_lvl6", "1", "lvl5_altar", "1", "tutoMapDone", "2");
		play.Do("wait 1");
		Assert.Contains("texte: \"Win islands to open\\nthe way ahead.\"", play.Show());
		play.Do("wait 4", "drag 300,850 500,850", "wait 1", "click lvl6", "wait 1");
		Assert.DoesNotContain("texte", play.Show());
		Assert.Equal(3, PlayerPrefs.GetInt("tutoMapDone"));
		play.NoErrors();
	}

	[Fact]
	public void HomeAndEscapeGoBackToTheTitle()
	{
		var play = new Play("map");
		play.Do("click bt_home", "wait 1");
		Assert.Equal("intro", Application.loadedLevelName);
		// A new Play restarts the map so Escape is tried from the same state as the home button.
		play = new Play("map");
		play.Do("key Escape", "wait 1");
		Assert.Equal("intro", Application.loadedLevelName);
		play.NoErrors();
	}
}
