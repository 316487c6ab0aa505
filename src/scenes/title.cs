using UnityEngine;

public static partial class scenes
{
	/// <summary>The first scene: the persistent managers, made once, then initManager goes on to the title.</summary>
	public static void initManager()
	{
		ensureManagers();
		build.add<global::initManager>(build.camera());
	}

	/// <summary>The three persistent managers, made once (a scene opened directly by name makes them too).</summary>
	public static void ensureManagers()
	{
		if (GameObject.Find("parameterManager") != null) return;
		build.add<parameterManager>(build.ob("parameterManager"));
		build.add<localizationManager>(build.ob("localizationManager"));
		build.add<achievementManager>(build.ob("achievementManager"));
	}

	/// <summary>The title: intro on the main camera, its menu buttons, the 3D play button, the info and share popups.</summary>
	public static void intro()
	{
		ensureManagers();
		GameObject cam = soundCamera();
		cam.camera.orthographicSize = 160;
		global::intro t = build.add<global::intro>(cam);
		t.clicSound = build.clip("sound/clic");
		t.clicSoundNewGame = build.clip("sound/clicNewGame");
		t.soundClosePopup = build.clip("sound/closePopup");
		t.soundCloseShare = build.clip("sound/closeShare");

		t.allButtons = build.ob("allButtons");
		t.btPedia = build.texture("bt_pedia", t.allButtons, 0.2f, 0.08f, 0.16f, 0.1f);
		t.btOption = build.texture("option", t.allButtons, 0.4f, 0.08f, 0.16f, 0.1f);
		t.btAchievement = build.texture("bt_achievement", t.allButtons, 0.6f, 0.08f, 0.16f, 0.1f);
		t.btFriend = build.texture("bt_friend", t.allButtons, 0.8f, 0.08f, 0.16f, 0.1f);
		// Faded: no friends are shown, so the button gives the info popup.
		t.btFriend.color = new Color(0.5f, 0.5f, 0.5f, 0.3f);
		t.btRate = build.texture("bt_rate", t.allButtons, 0.5f, 0.2f, 0.3f, 0.06f);
		t.btChartboost = build.texture("bt_chartboost", null, 0.85f, 0.92f, 0.2f, 0.06f);
		t.chartB = t.btChartboost.gameObject;

		t.btNewGame = build.ob("btPlay", null, 0, -60, 0);
		build.add<BoxCollider>(t.btNewGame).size = new Vector3(120, 50, 10);
		t.rateFriend = build.ob("rateFriend");
		t.loading = build.ob("loading", null, 100, 0.5f);

		t.fadeError = build.texture("fadeError", null, 0.5f, 0.5f, 1, 1).gameObject;
		t.fadeError.guiTexture.color = new Color(0, 0, 0, 0);
		t.popError = build.ob("popupError", null, 0, 1);
		t.texteInfo = build.text("texteInfo", t.popError, 0.5f, 0.55f);
		t.btOK = build.texture("bt_ok", t.popError, 0.5f, 0.36f, 0.25f, 0.06f).gameObject;
		t.popPartage = build.ob("popupPartage", null, 0, 1);
		t.btMail = build.texture("bt_mail", t.popPartage, 0.3f, 0.5f, 0.15f, 0.08f).gameObject;
		t.btSMS = build.texture("bt_sms", t.popPartage, 0.5f, 0.5f, 0.15f, 0.08f).gameObject;
		t.btFB = build.texture("bt_fb", t.popPartage, 0.7f, 0.5f, 0.15f, 0.08f).gameObject;
		t.btClosePartage = build.texture("bt_close", t.popPartage, 0.85f, 0.66f, 0.08f, 0.05f).gameObject;
		itemSelect(t);
	}

	/// <summary>The title's art: TITLE3D, background and the fade (prefabs/intro2 once the game is finished).</summary>
	[Prefab("prefabs/intro1")]
	public static GameObject intro1() { return titleArt("intro1"); }
	[Prefab("prefabs/intro2")]
	public static GameObject intro2() { return titleArt("intro2"); }
	static GameObject titleArt(string name)
	{
		GameObject g = build.ob(name);
		build.add<MeshRenderer>(build.ob("TITLE3D", g, 0, 41.5f, 5));
		build.add<MeshRenderer>(build.ob("background", g, 0, 0, 20));
		fade("fondu", g);
		return g;
	}

	/// <summary>The fade that the map instantiates before it loads another scene.</summary>
	[Prefab("prefabs/fonduIn")]
	public static GameObject fonduIn()
	{
		GameObject g = fade("fonduIn", null);
		g.guiTexture.color = new Color(0, 0, 0, 0);
		return g;
	}

	/// <summary>A black screen-wide GUITexture with the fade receiver (fadeIn(scene), fadeOut()).</summary>
	public static GameObject fade(string name, GameObject parent)
	{
		GUITexture t = build.texture(name, parent, 0.5f, 0.5f, 1, 1, "black");
		t.transform.localPosition = new Vector3(0.5f, 0.5f, 100);
		t.color = new Color(0, 0, 0, 0.5f);
		build.add<fondu>(t.gameObject);
		return t.gameObject;
	}
}
