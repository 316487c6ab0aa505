using UnityEngine;

public static partial class scenes
{
	/// <summary>The title's music: one looping source whose volume musicVolume sets from PlayerPrefs "music"; garlemexVers keeps
	/// it across scene loads until the map or the game destroys it.</summary>
	[Prefab("prefabs/music")]
	public static GameObject music()
	{
		GameObject g = build.ob("music");
		build.audio(g).loop = true;
		g.GetComponent<AudioSource>().clip = build.clip("sound/music");
		build.add<musicVolume>(g);
		build.add<garlemexVers>(g).garlemexVersion = true;
		return g;
	}

	/// <summary>A scene's main camera with its effect source, which follows the sfx setting, and the headphones message's receiver.</summary>
	static GameObject soundCamera()
	{
		GameObject cam = build.camera();
		build.audio(cam);
		build.add<sfxVolume>(cam);
		build.add<soundControl>(cam);
		return cam;
	}
}
