using UnityEngine;

public static partial class scenes
{
	/// <summary>The story before the first island: a tap goes on to the map.</summary>
	public static void storyPanel() { storyScene("localization_1", "map"); }

	/// <summary>The story after the last boss: a tap goes back to the title.</summary>
	public static void storyEnd() { storyScene("localization_2", "intro"); }

	static void storyScene(string textKey, string nextScene)
	{
		ensureManagers();
		GameObject cam = build.camera();
		build.add<soundControl>(cam);
		story s = build.add<story>(cam);
		s.textKey = textKey;
		s.nextScene = nextScene;
		s.fondu = fade("fondu", null);
		s.storyText = build.text("storyText", null, 0.5f, 0.6f);
		s.tapText = build.text("tapText", null, 0.5f, 0.1f);
		GameObject musicGame = build.ob("musicGame");
		build.audio(musicGame).clip = build.clip("sound/musicGame");
		build.add<musicVolume>(musicGame);
	}
}
