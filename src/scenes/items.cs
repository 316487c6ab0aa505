using UnityEngine;

public static partial class scenes
{
	/// <summary>The title's item select (myItem, its mainObject the title's intro), below the screen until the title's bt_shop opens it.</summary>
	static void itemSelect(global::intro t)
	{
		t.btShop = build.texture("bt_shop", null, 0.15f, 0.92f, 0.2f, 0.06f);
		GameObject g = build.ob("itemSelect", null, 0, -1.1f);
		myItem m = t.itemSelect = build.add<myItem>(g);
		m.mainObject = t.gameObject;
		m.HFmanager = build.add<ReportHF>(g);
		m.coverFlow = build.ob("coverFlow", g, 0.5f, 0.6f);
		m.itemShop = (GameObject)Resources.Load("prefabs/itemShop", typeof(GameObject));
		m.zoneDrag = build.texture("zoneDrag", g, 0.5f, 0.63f, 1, 0.22f);
		m.btOption1 = build.texture("btOption1", g, 0.35f, 0.44f, 0.15f, 0.08f);
		m.btOption2 = build.texture("btOption2", g, 0.65f, 0.44f, 0.15f, 0.08f);
		m.play = build.texture("play", g, 0.8f, 0.18f, 0.25f, 0.06f);
		m.shop = build.texture("shop", g, 0.2f, 0.18f, 0.25f, 0.06f);
		m.close = build.texture("close", g, 0.08f, 0.95f, 0.1f, 0.05f);
		m.title = build.text("title", g, 0.5f, 0.88f);
		m.txtItemName = build.text("txtItemName", g, 0.5f, 0.78f);
		m.descrText = build.text("descrText", g, 0.5f, 0.3f);
		m.txtDoublon = build.text("txtDoublon", g, 0.8f, 0.95f).gameObject;
		m.textureItemNormal = build.art("items/itemNormal");
		m.textureItemOver = build.art("items/itemOver");
		m.textureItemJail = build.art("items/itemJail");
	}

	/// <summary>One carousel entry: its frame, the item picture, the owned count, the padlock and the purse (hidden until the item can be bought).</summary>
	[Prefab("prefabs/itemShop")]
	public static GameObject itemShop()
	{
		GameObject g = build.texture("itemShop", null, 0, 0, 0.2f, 0.12f, "items/itemNormal").gameObject;
		build.texture("item", g, 0, 0, 0.16f, 0.1f);
		build.text("nb", g, 0.4f, -0.4f);
		build.texture("cadenas", g, 0, 0, 0.08f, 0.06f).enabled = false;
		GUITexture p = build.texture("purse", g, 0.4f, 0.4f, 0.06f, 0.04f);
		p.color = new Color(0.5f, 0.5f, 0.5f, 0);
		build.add<purse>(p.gameObject);
		return g;
	}

	/// <summary>The item select's tutorial bubble.</summary>
	[Prefab("prefabs/bulle4")]
	public static GameObject bulle4()
	{
		GameObject g = build.texture("bulle4", null, 0, 0, 0.8f, 0.15f).gameObject;
		build.text("texte", g, 0, 0);
		build.texture("btClose", g, 0.4f, 0.4f, 0.08f, 0.05f);
		return g;
	}
}
