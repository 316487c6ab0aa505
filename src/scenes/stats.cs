using UnityEngine;

public static partial class scenes
{
	/// <summary>The player's stats: myStats on the main camera; doubloons, pirates killed, high score, the XP bar, the
	/// achievement grid (prefabs/obAchievement) with its arrows and drag zone, the description popup (off screen at x -1).</summary>
	public static void stats()
	{
		ensureManagers();
		GameObject cam = soundCamera();
		myStats s = build.add<myStats>(cam);
		s.soundClic = build.clip("sound/clic");
		s.soundClicBack = build.clip("sound/back");
		fade("fondu", null);
		s.btBack = build.texture("btBack", null, 0.12f, 0.94f, 0.16f, 0.06f);
		s.titleScreen = build.text("titleScreen", null, 0.5f, 0.95f);
		s.txtDoublon = build.text("txtDoublon", null, 0.3f, 0.85f).gameObject;
		s.nbPirateKill = build.text("nbPirateKill", null, 0.7f, 0.85f).gameObject;
		s.highscoreTitle = build.text("highscoreTitle", null, 0.5f, 0.78f);
		s.scoreText = build.text("scoreText", null, 0.5f, 0.74f);
		s.ombreScoreText = build.text("ombreScoreText", null, 0.5f, 0.74f);
		s.xpTitle = build.text("xpTitle", null, 0.1f, 0.66f);
		s.xpBar = build.texture("xpBar", null, 0.5f, 0.66f, 1, 0.02f).gameObject;
		s.xpText = build.text("xpText", null, 0.5f, 0.62f);
		s.achievementTitle = build.text("achievementTitle", null, 0.5f, 0.55f);
		s.txtNbAchievement = build.text("txtNbAchievement", null, 0.8f, 0.55f);
		s.containerAchievement = build.ob("containerAchievement", null, 0.24f, 0.42f);
		s.upArrow = build.texture("upArrow", null, 0.5f, 0.5f, 0.12f, 0.04f);
		s.downArrow = build.texture("downArrow", null, 0.5f, 0.2f, 0.12f, 0.04f);
		s.drag = build.texture("drag", null, 0.5f, 0.36f, 0.9f, 0.26f);

		s.popupAchievement = build.ob("popupAchievement", null, -1, 0);
		s.nameAchievement = build.text("nameAchievement", s.popupAchievement, 0.5f, 0.6f);
		s.descrAchievement = build.text("descrAchievement", s.popupAchievement, 0.5f, 0.5f);
		s.imgAchievement = build.texture("imgAchievement", s.popupAchievement, 0.3f, 0.4f, 0.15f, 0.1f);
		s.rewardText = build.text("rewardText", s.popupAchievement, 0.55f, 0.4f);
		s.lootAchievement = build.texture("lootAchievement", s.popupAchievement, 0.75f, 0.4f, 0.15f, 0.1f);
		s.btClosePopup = build.texture("bt_close_popup", s.popupAchievement, 0.85f, 0.65f, 0.1f, 0.06f);
	}

	/// <summary>One achievement of the stats grid: its picture, and obAchievement that opens its description.</summary>
	[Prefab("prefabs/obAchievement")]
	public static GameObject obAchievement()
	{
		GUITexture t = build.texture("obAchievement", null, 0, 0, 0.15f, 0.1f);
		build.add<global::obAchievement>(t.gameObject);
		return t.gameObject;
	}
}
