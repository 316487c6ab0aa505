using UnityEngine;

public static partial class scenes
{
	/// <summary>Debug scene: cycle the paint, shuffle and armor levels.</summary>
	public static void tempSelectLevel()
	{
		global::tempSelectLevel t = build.add<global::tempSelectLevel>(build.camera());
		t.btLvlPaint = build.texture("btLvlPaint", null, 0.3f, 0.7f, 0.3f, 0.08f).gameObject;
		t.btLvlShuffle = build.texture("btLvlShuffle", null, 0.3f, 0.5f, 0.3f, 0.08f).gameObject;
		t.btLvlArmor = build.texture("btLvlArmor", null, 0.3f, 0.3f, 0.3f, 0.08f).gameObject;
		t.txtLvlPaint = build.text("txtLvlPaint", null, 0.7f, 0.7f);
		t.txtLvlShuffle = build.text("txtLvlShuffle", null, 0.7f, 0.5f);
		t.txtLvlArmor = build.text("txtLvlArmor", null, 0.7f, 0.3f);
	}

	/// <summary>Debug scene: the level list, a plancheShop row a level; a row's button opens that level in the game.</summary>
	public static void shopList()
	{
		ensureManagers();
		global::shopList s = build.add<global::shopList>(build.ob("shopList"));
		s.myCamera = build.camera("CameraAchievement");
		s.containerAchievement = build.ob("containerAchievement");
		s.planche = (GameObject)Resources.Load("prefabs/plancheShop", typeof(GameObject));
		s.stars = new Texture2D[] { null, build.art("stars/star1"), build.art("stars/star2"), build.art("stars/star3") };
	}

	/// <summary>A row of the level list: the level's name and type, its button (renamed lvlN), its stars.</summary>
	[Prefab("prefabs/plancheShop")]
	public static GameObject plancheShop()
	{
		GameObject g = build.ob("plancheShop");
		build.text("nom", g, -0.2f, 0);
		build.add<buyItemShop>(build.texture("btGo", g, 0.3f, 0, 0.2f, 0.08f).gameObject);
		build.texture("stars", g, 0.1f, 0, 0.15f, 0.06f);
		return g;
	}
}
