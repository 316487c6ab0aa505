/*
 * Drives the options scene, checking that its sound buttons, help and credits popups and language
 * flag change saved settings, volumes and textures. Options starts the scene with any given
 * preferences and waits a second before the test acts. In the music and sfx preferences 1 means
 * off: the tests expect volume 0 then, and 0.5 when the value is 0.
 */
using UnityEngine;
using Xunit;

public class OptionsTests
{
	static Play Options(params string[] prefs)
	{
		var play = new Play("options", prefs);
		play.Do("wait 1");
		return play;
	}

	static string Texture(string name) { return GameObject.Find(name).guiTexture.texture.name; }

	[Fact]
	public void MusicAndEffectButtonsSaveTheirStateSetTheVolumesAndShowIt()
	{
		var play = Options();
		play.Do("click bt_music");
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.Equal(0f, GameObject.Find("music").audio.volume);
		Assert.Equal("sound/music_off", Texture("bt_music"));
		play.Do("click bt_music", "click bt_sfx");
		Assert.Equal(0, PlayerPrefs.GetInt("music"));
		Assert.Equal(0.5f, GameObject.Find("music").audio.volume);
		Assert.Equal(1, PlayerPrefs.GetInt("sfx"));
		Assert.Equal(0f, Camera.main.audio.volume);
		Assert.Equal("sound/sfx_off", Texture("bt_sfx"));
		play.NoErrors();
	}

	[Fact]
	public void HeadphonesMessageSwitchesBothSettingsAndTheButtonsFollow()
	{
		var play = Options();
		// cutSound false switches both settings off at once, and the buttons show the off textures
		// without being clicked.
		play.Do("message MainCamera cutSound false");
		Assert.Equal(1, PlayerPrefs.GetInt("music"));
		Assert.Equal(1, PlayerPrefs.GetInt("sfx"));
		Assert.Equal("sound/music_off", Texture("bt_music"));
		Assert.Equal(0f, GameObject.Find("music").audio.volume);
		play.Do("message MainCamera cutSound true");
		Assert.Equal(0, PlayerPrefs.GetInt("sfx"));
		Assert.Equal("sound/sfx_on", Texture("bt_sfx"));
		Assert.Equal(0.5f, Camera.main.audio.volume);
		play.NoErrors();
	}

	[Fact]
	public void HelpPagesForwardAndBackWithItsDotsThenCloses()
	{
		var play = Options();
		// Dragging the help page to x 100 moves forward and lights pastille1; dragging to 600 goes
		// back and turns it off.
		play.Do("click bt_help", "wait 1", "drag dragHelp 100,528");
		Assert.Contains("textHelp: \"Make a chain of 3 fruits\\nor more to collect bananas.\"", play.Show());
		Assert.Equal("pastille_on", Texture("pastille1"));
		play.Do("drag dragHelp 600,528");
		Assert.Equal("pastille_off", Texture("pastille1"));
		play.Do("click bt_close_popup", "wait 1");
		Assert.Null(GameObject.Find("popup_help"));
		play.Do("click bt_credit", "wait 1");
		Assert.Equal(0f, GameObject.Find("popup_credit").transform.position.y, 2);
		play.NoErrors();
	}

	[Fact]
	public void CreditsPageForwardAndEscapeClosesThemNotTheScreen()
	{
		var play = Options();
		play.Do("click bt_credit", "wait 1", "drag dragCredit 100,528");
		Assert.Contains("title: \"Programming\"", play.Show());
		// Escape with credits open closes only the popup; the scene stays options.
		play.Do("key Escape", "wait 1");
		Assert.Null(GameObject.Find("popup_credit"));
		Assert.Equal("options", Application.loadedLevelName);
		play.NoErrors();
	}

	[Fact]
	public void FlagDraggedToFrenchAsksFirstNoPutsItBackYesRestartsInFrench()
	{
		var play = Options();
		play.Do("drag btLangue 540,288", "wait 0.5");
		// Dropping the flag at 540,288 asks first; no returns it to x 0, while yes saves id_langue
		// 1 and restarts at intro in French.
		Assert.Contains("txtConfirm: \"Do you want to play in\\nFrench\"", play.Show());
		play.Do("click bt_no", "wait 0.5");
		Assert.Equal(0f, GameObject.Find("btLangue").transform.localPosition.x);
		play.Do("drag btLangue 540,288", "wait 0.5", "click bt_yes", "wait 3", "click bt_friend", "wait 0.5");
		Assert.Equal("intro", Application.loadedLevelName);
		Assert.Equal(1, PlayerPrefs.GetInt("id_langue"));
		Assert.Contains("texteInfo: \"Connecte-toi avec tes amis\\npour les voir ici.\"", play.Show());
		play.NoErrors();
	}

	[Fact]
	public void ALanguageWithoutItsFileFallsBackToEnglish()
	{
		// German has no language file, so the saved language is replaced by English and the help
		// text appears in English.
		var play = Options("langueSelected", "German");
		Assert.Equal("English", PlayerPrefs.GetString("langueSelected"));
		play.Do("click bt_help", "wait 1");
		Assert.Contains("title: \"How to play\"", play.Show());
	}

	[Fact]
	public void EscapeGoesBackToTheTitle()
	{
		var play = Options();
		play.Do("key Escape", "wait 1");
		Assert.Equal("intro", Application.loadedLevelName);
	}

	[Fact]
	public void ReleasingOnBackOrASoundButtonAfterPressingElsewhereDoesNothing()
	{
		var play = Options();
		// Each drag presses on one spot and releases on another, so neither back nor sfx may act;
		// sfx stays 0 and the scene stays options until a real click.
		play.Do("drag btBack 320,100", "drag 320,100 btBack", "drag bt_sfx 320,100", "drag 320,100 bt_sfx", "wait 1");
		Assert.Equal("options", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("sfx"));
		play.Do("click btBack", "wait 1");
		Assert.Equal("intro", Application.loadedLevelName);
	}
}
