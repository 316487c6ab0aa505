/*
 * Checks that music and effect volumes follow the music and sfx preferences in every scene, and
 * that the title's music object survives scene changes until the map. The theory starts each
 * listed scene with sfx at 1 and the lvl5 altar reachable, runs one command, then checks the named
 * effect sources are silent and that the headphones message mutes and restores that scene's music.
 */
using UnityEngine;
using Xunit;

public class SoundTests
{
	[Fact]
	public void TheTitlesMusicLivesOnThroughOptionsAndEndsOnTheMap()
	{
		var play = new Play("initManager", "comeFrom", "1", "currentSavedLevel", "lvl3");
		play.Do("wait 1");
		GameObject music = GameObject.Find("music");
		play.Do("click option", "wait 1");
		// The same music object must survive options and Escape, and exactly one must exist.
		Assert.Same(music, GameObject.Find("music"));
		play.Do("key Escape", "wait 1");
		Assert.Same(music, GameObject.Find("music"));
		Assert.Single(Engine.All(), g => g.name == "music");
		play.Do("click btPlay", "wait 1");
		Assert.True(Play.Reached("map"));
		Assert.Null(GameObject.Find("music"));
		play.NoErrors();
	}

	/// <summary>Each scene starts with its effect sources silent (sfx = 1); the headphones message switches both settings and that scene's music.</summary>
	[Theory]
	[InlineData("initManager", "wait 1", "music", "MainCamera")]
	[InlineData("initManager", "click bt_pedia", "music", "MainCamera")]
	[InlineData("initManager", "click bt_achievement", "music", "MainCamera")]
	[InlineData("initManager", "message MainCamera fbLink 12,34", "music", "MainCamera")]
	[InlineData("shop", "wait 1", "music", "MainCamera bxw")]
	[InlineData("map", "click bt_play", "musicPlayer", "MainCamera altar(Clone)")]
	[InlineData("initManager", "click btPlay", "musicGame", "")]
	[InlineData("storyEnd", "wait 1", "musicGame", "")]
	public void EffectsFollowTheSfxSettingAndTheHeadphonesMessageReachesEveryScene(string start, string command, string music, string sources)
	{
		// Only the map start gets currentSavedLevel lvl5, so bt_play there opens the lvl5 altar,
		// whose effect source is then checked.
		var play = new Play(start, "comeFrom", "1", "currentSavedLevel", start == "map" ? "lvl5" : "", "star_lvl4", "1", "unlock_lvl5", "1", "sfx", "1");
		play.Do("wait 1", command, "wait 1");
		// RemoveEmptyEntries turns an empty sources string into no names, so the game scenes check
		// only their music.
		string[] names = sources.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
		foreach (string n in names) Assert.Equal(0f, GameObject.Find(n).audio.volume);
		Assert.Contains("log: CASQUE ENLEVE", play.Do("message MainCamera cutSound false"));
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.Equal(1, PlayerPrefs.GetInt("sfx"));
		Assert.Equal(0f, GameObject.Find(music).audio.volume);
		play.Do("message MainCamera cutSound true");
		Assert.Equal(0.5f, GameObject.Find(music).audio.volume);
		play.NoErrors();
	}

	[Fact]
	public void PauseMenuSfxReachesTheResultScreenAndTheCanonAndItsButtonsShowTheSavedStateOnEachOpening()
	{
		var play = new Play("game", "typeLevel", "lvl2", "sfx", "1");
		play.Do("wait 1");
		Assert.Equal(0f, GameObject.Find("popupEnd").audio.volume);
		Assert.Equal(0f, GameObject.Find("canon").audio.volume);
		// The pause menu's sfx button turns on the result popup and cannon sounds that were silent
		// at start.
		play.Do("key Escape", "wait 1", "click bt_sfx", "wait 0.5");
		Assert.Equal(0.5f, GameObject.Find("popupEnd").audio.volume);
		Assert.Equal(0.5f, GameObject.Find("canon").audio.volume);
		// Reopening the pause menu after the headphones message shows music off, and its button
		// then saves music back to 0.
		play.Do("click closePause", "wait 1", "message MainCamera cutSound false", "key Escape", "wait 1");
		Assert.Equal("sound/music_off", GameObject.Find("bt_music").guiTexture.texture.name);
		play.Do("click bt_music", "wait 0.5");
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		play.NoErrors();
	}
}
