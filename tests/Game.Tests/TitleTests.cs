/*
 * Tests the title screen by starting from the "initManager" scene and driving a Play harness with
 * commands such as wait, click, key and message. The assertions then check the loaded scene, the
 * text returned by Play.Show, PlayerPrefs values and Engine state. The tests cover startup, the
 * balance top-up and title animation, the menu buttons, the friends popup, quitting and plugin
 * messages.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class TitleTests
{

	[Fact]
	public void StartMakesTheManagersOnceLoadsTheDataAndOpensTheTitle()
	{
		var play = new Play("initManager");
		play.Do("wait 2");
		Assert.Equal("intro", Application.loadedLevelName);
		Assert.Contains("clickable: bt_pedia option bt_achievement bt_friend bt_rate btPlay", play.Show());
		Assert.StartsWith("<allParameter>", PlayerPrefs.GetString("gameParameter"));
		Assert.StartsWith("<allText>", PlayerPrefs.GetString("textData"));
		// Startup must leave exactly one of each manager object.
		Assert.Single(Engine.All(), g => g.name == "parameterManager");
		Assert.Single(Engine.All(), g => g.name == "localizationManager");
		play.NoErrors();
	}

	[Fact]
	public void TitleTopsUpALowBalanceMakesTheMusicOnceAndSkipsTheIntroOnComingBack()
	{
		var play = new Play("initManager", "doublon", "40");
		play.Do("wait 0.5");
		// A starting balance of 40 is low, so the title adds 50, giving 90.
		Assert.Equal(40 + 50, PlayerPrefs.GetInt("doublon"));
		Assert.NotEqual(41.5f, GameObject.Find("TITLE3D").transform.position.y);
		play.Do("wait 3");
		// After 3.5 seconds in total, the title has finished moving to 41.5, checked to 2 decimal
		// places.
		Assert.Equal(41.5f, GameObject.Find("TITLE3D").transform.position.y, 2);
		// Reloading with comeFrom 2 and a balance of 100 puts the title at 41.5 within 0.1 s,
		// leaves the balance unchanged and still gives only one music object.
		PlayerPrefs.SetInt("comeFrom", 2);
		PlayerPrefs.SetInt("doublon", 100);
		Application.LoadLevel("intro");
		play.Do("wait 0.1");
		Assert.Equal(41.5f, GameObject.Find("TITLE3D").transform.position.y);
		Assert.Equal(100, PlayerPrefs.GetInt("doublon"));
		Assert.Single(Engine.All(), g => g.name == "music");
	}

	[Fact]
	public void PlayWithASavedLevelGoesToTheMap()
	{
		var play = new Play("initManager", "currentSavedLevel", "lvl3");
		// The 5-second wait lets the title finish before the click.
		play.Do("wait 5", "click btPlay", "wait 1");
		Assert.True(Play.Reached("map"));
	}

	[Theory]
	[InlineData("option", "options")]
	[InlineData("bt_pedia", "pedia")]
	[InlineData("bt_achievement", "achievement")]
	public void MenuButtonsOpenTheirScene(string button, string scene)
	{
		var play = new Play("initManager");
		play.Do("wait 5", "click " + button, "wait 1");
		Assert.True(Play.Reached(scene));
	}

	[Fact]
	public void FriendsButtonWithoutFriendsShowsTheInfoPopupThatOkCloses()
	{
		var play = new Play("initManager");
		play.Do("wait 5", "click bt_friend", "wait 0.5");
		Assert.Contains("texteInfo: \"Connect with your friends\\nto see them here.\"", play.Show());
		Assert.Contains("bt_ok", play.Show());
		play.Do("click bt_ok", "wait 0.5");
		Assert.DoesNotContain("bt_ok", play.Show());
		Assert.DoesNotContain("texteInfo", play.Show());
	}

	[Fact]
	public void EscapeQuits()
	{
		var play = new Play("initManager");
		play.Do("wait 5", "key Escape");
		Assert.True(Engine.quit);
	}

	[Fact]
	public void PluginMessagesSaveTheFacebookLinkAndSlideTheAdButtonIn()
	{
		var play = new Play("initManager");
		// The slide-in needs the second 5-second wait before bt_chartboost shows up.
		play.Do("wait 5", "message MainCamera interstitialDispo true");
		play.Do("wait 5");
		Assert.Contains("bt_chartboost", play.Show());
		play.Do("message MainCamera fbLink 12,34", "wait 1");
		// The link text is stored exactly as sent.
		Assert.Equal("12,34", PlayerPrefs.GetString("linkFB"));
		Assert.True(Play.Reached("stats"));
	}
}
