using UnityEngine;

public static partial class scenes
{
	/// <summary>The achievements: achievementScreen on the main camera with btBack and the parked social button;
	/// achievementList with its camera and the container that its rows (prefabs/plancheAchievement) go into.</summary>
	public static void achievement()
	{
		ensureManagers();
		GameObject cam = soundCamera();
		achievementScreen s = build.add<achievementScreen>(cam);
		s.backSound = build.clip("sound/back");
		s.fondu = fade("fondu", null);
		s.btBack = build.texture("btBack", null, 0.12f, 0.94f, 0.16f, 0.06f).gameObject;
		s.btSocial = build.texture("social", null, 0.85f, 0.94f, 0.16f, 0.06f).gameObject;
		s.texGoogleplay = build.art("achievement/googleplay");
		s.title = build.text("title", null, 0.5f, 0.95f);

		achievementList l = build.add<achievementList>(build.ob("achievementList"));
		l.myCamera = build.ob("achievementCamera");
		build.add<Camera>(l.myCamera).enabled = false;
		build.add<forceCameraSize>(l.myCamera);
		l.containerAchievement = build.ob("containerAchievement");
		l.planche = (GameObject)Resources.Load("prefabs/plancheAchievement", typeof(GameObject));
		l.fondDone = build.art("achievement/fondDone");
	}

	/// <summary>One row of the achievement list (the list's planche): background, picture, name, description, reward
	/// and the progress bar whose barre the list scales.</summary>
	[Prefab("prefabs/plancheAchievement")]
	public static GameObject plancheAchievement()
	{
		GameObject g = build.ob("plancheAchievement");
		build.texture("fondPlanche", g, 0, 0, 0.9f, 0.18f, "achievement/fondNone");
		build.texture("img", g, -0.35f, 0, 0.12f, 0.12f);
		build.text("nom", g, -0.2f, 0.05f);
		build.text("descr", g, -0.2f, 0);
		build.text("gain", g, 0.35f, 0.03f);
		build.texture("barre", build.ob("progressBar", g, 0.1f, -0.06f), 0, 0, 1, 0.02f);
		return g;
	}
}
