/*
 * Builds the world map scene in code. map() sets up the camera with gameMap1 and the map music,
 * then reads the level count and each level's type from XML/gameParameter. It lays out one island
 * object per level and adds a separator after every boss level. It then fills gameMap1 with
 * textures, prefabs, the boat, the info panel and the navigation controls. The [Prefab] methods
 * that follow build the objects that map() loads from prefabs/map, plus UI pieces such as the
 * altar and the leaderboard list.
 */
using UnityEngine;

public static partial class scenes
{
	/// <summary>
	/// The map: gameMap1 on the main camera; one island a level, in a row along x (the camera
	/// scrolls 0 to 129), a separator after each boss island; the boat, the cloud barrier, the info
	/// panel, the leaderboard arrow, the slider, home and the fade.
	/// </summary>
	public static void map()
	{
		ensureManagers();
		GameObject cam = soundCamera();
		// An orthographic size of 3 makes the visible height 6 world units; the island coordinates
		// below are laid out on that scale.
		cam.camera.orthographicSize = 3;
		GameObject musicPlayer = build.ob("musicPlayer");
		build.audio(musicPlayer).clip = build.clip("sound/musicMap");
		build.add<musicVolume>(musicPlayer);
		gameMap1 m = build.add<gameMap1>(cam);
		m.sound = new AudioClip[10];
		// Ten clips, sound/map0 to sound/map9; the array length sets the count.
		for (int i = 0; i < m.sound.Length; i++) m.sound[i] = build.clip("sound/map" + i);

		// Islands: "lvlN" (ile) holding imgIsland, stars, nbStar and the node "pastillelvlN".
		XMLNode param = new XMLParser().Parse(((TextAsset)Resources.Load("XML/gameParameter", typeof(TextAsset))).text);
		int nb = int.Parse(param.GetValue("allParameter>0>levels>0>@nb"));
		System.Collections.Generic.List<Transform> separators = new System.Collections.Generic.List<Transform>();
		// separateur0 is added before any level, so the list always holds one more entry than
		// there are boss levels.
		separators.Add(build.ob("separateur0").transform);
		for (int i = 0; i < nb; i++)
		{
			// Islands are 1.4 apart starting at x 1, so level 0 is at 1 and level 3 at 5.2. Even
			// levels sit at y -0.6 and odd levels at 0.2, which gives a zigzag.
			float x = 1 + 1.4f * i;
			GameObject island = build.ob("lvl" + i, null, x, i % 2 == 0 ? -0.6f : 0.2f);
			// ile gets the level index as its id, the same number that appears in lvl and
			// pastillelvl.
			build.add<ile>(island).id = i;
			GameObject img = build.ob("imgIsland", island, 0, 0.6f);
			build.add<MeshRenderer>(img);
			build.add<BoxCollider>(img).size = new Vector3(0.5f, 0.5f, 0.01f);
			build.add<MeshRenderer>(build.ob("stars", island, 0, 0.3f, -0.5f));
			build.ob("nbStar", island, 0, 0.3f, -0.5f);
			// The node is named pastillelvl plus the index, so lvl4 holds pastillelvl4. Its
			// BoxCollider is 0.4 by 0.4.
			GameObject node = build.ob("pastillelvl" + i, island, 0, 0, -1);
			build.add<BoxCollider>(node).size = new Vector3(0.4f, 0.4f, 0.1f);
			build.add<MeshRenderer>(build.ob("gfxpastille", node));
			// A boss level gets a separator 0.7 right of its island, halfway to the next one.
			// Because the name uses separators.Count before the Add, the separators are named
			// separateur1, separateur2 and so on, in level order.
			if (param.GetValue("allParameter>0>levels>0>lvl" + i + ">0>@typeLevel") == "boss")
				separators.Add(build.ob("separateur" + separators.Count, null, x + 0.7f).transform);
		}
		// The array follows level order, with separateur0 first.
		m.tabLevelSeparateur = separators.ToArray();
		// Index 0 to 2 hold map/star1 to map/star3.
		m.stars = new Texture2D[] { build.art("map/star1"), build.art("map/star2"), build.art("map/star3") };
		m.pastilleLock = build.art("map/pastilleLock");
		m.pastilleUnlock = build.art("map/pastilleUnlock");
		m.closeAltar = build.art("map/closeAltar");
		// These paths match the [Prefab] methods below, for example prefabs/map/popNode and
		// popNode().
		m.popNode = (GameObject)Resources.Load("prefabs/map/popNode", typeof(GameObject));
		m.new_bottom = (GameObject)Resources.Load("prefabs/map/new", typeof(GameObject));
		m.windObject = (GameObject)Resources.Load("prefabs/map/wind", typeof(GameObject));
		m.seagulObject = (GameObject)Resources.Load("prefabs/map/seagul", typeof(GameObject));
		// Five water layers, each placed at z 10 with a MeshRenderer.
		m.water = waterLayer("water");
		m.water2 = waterLayer("water2");
		m.water3 = waterLayer("water3");
		m.water4 = waterLayer("water4");
		m.water5 = waterLayer("water5");

		// The boat starts at (1, -0.6), the same spot as island 0.
		m.bateau = build.ob("bateau", null, 1, -0.6f, -2);
		build.add<bateau>(m.bateau);
		build.audio(m.bateau);
		build.add<shipSound>(m.bateau).soundList = new AudioClip[] { build.clip("sound/boatArrive"), build.clip("sound/boatLeave") };
		build.add<BoxCollider>(build.ob("gfxBateau", m.bateau, 0.35f, -0.35f)).size = new Vector3(0.3f, 0.3f, 0.1f);
		GUITexture bubble = build.texture("bulleBateau", m.bateau, 0, 0, 0, 0);
		// The bubble's MeshRenderer starts disabled, and its texture is built with zero width and
		// height.
		build.add<MeshRenderer>(bubble.gameObject).enabled = false;
		chainBoatAnimation anim = build.add<chainBoatAnimation>(bubble.gameObject);
		anim.animation1 = anim.animation2 = anim.animation3 = anim.animation4 = new Texture[] { build.art("map/bulleBateau") };
		// All eight slots end up sharing the single-texture array map/bulleBateau.
		anim.animation5 = anim.animation6 = anim.animation7 = anim.animation8 = anim.animation1;
		m.bulleBateau = bubble.gameObject;
		m.boatBubble = (GameObject)Resources.Load("prefabs/map/boatBubble", typeof(GameObject));
		m.fleche = build.ob("flecheIle");
		m.barriereNuage = build.ob("barriereNuage", null, 0, 0, -3);
		build.add<barriereNuage>(m.barriereNuage);
		m.flecheTuto1 = build.ob("flecheTuto1");
		// flecheTuto1 and flecheTuto3 start inactive; flecheTuto2 stays active at (0.5, 2).
		m.flecheTuto1.SetActive(false);
		m.flecheTuto2 = build.ob("flecheTuto2", null, 0.5f, 2);
		m.flecheTuto3 = build.ob("flecheTuto3");
		m.flecheTuto3.SetActive(false);

		// The info panel of the selected level; its parent of bt_play takes setStop.
		GameObject panel = build.ob("infoPanel");
		infoPanel p = build.add<infoPanel>(panel);
		p.texPlay = build.art("map/bt_play");
		p.texStop = build.art("map/bt_stop");
		p.btPlay = build.texture("bt_play", panel, 0.82f, 0.12f, 0.25f, 0.08f, "map/bt_play");
		m.btPlay = p.btPlay.gameObject;
		m.cercleType = build.texture("cercleType", panel, 0.15f, 0.12f, 0.15f, 0.1f).gameObject;
		m.img_iconType = build.texture("iconType", panel, 0.15f, 0.12f, 0.149f, 0.1f);
		// A position in this list is an icon index: iconType[0] is map/icon_collectBanana and
		// iconType[4] is map/icon_boss. Reordering the list changes which icon each index shows.
		string[] types = { "collectBanana", "monkeyChase", "chain", "survival", "boss", "altar", "story" };
		m.iconType = new Texture2D[types.Length];
		for (int i = 0; i < types.Length; i++) m.iconType[i] = build.art("map/icon_" + types[i]);
		m.txtScore = build.text("txtScore", panel, 0.45f, 0.1f);
		m.txtScoreOmbre = build.text("txtScoreOmbre", panel, 0.45f, 0.1f);
		m.starsObject = new GameObject[3];
		// Stars star0 to star2 sit at x 0.35, 0.45 and 0.55 and are built with size 0.
		for (int i = 0; i < 3; i++) m.starsObject[i] = build.texture("star" + i, panel, 0.35f + 0.1f * i, 0.17f, 0, 0).gameObject;
		m.starFull = build.art("map/starFull");
		m.starEmpty = build.art("map/starEmpty");

		// The leaderboard arrow is named fleche. It starts with the map/classementOpen art, the
		// same texture kept in texClassementOpen.
		m.classement = build.texture("fleche", null, 0.5f, 0.25f, 0.12f, 0.05f, "map/classementOpen").gameObject;
		m.texClassementOpen = build.art("map/classementOpen");
		m.texClassementClose = build.art("map/classementClose");
		m.btHome = build.texture("bt_home", null, 0.08f, 0.95f, 0.12f, 0.06f).gameObject;
		m.txtLevel = build.text("txtLevel", null, 0.5f, 0.95f);
		m.scrollBloc = build.ob("scrollBloc", null, 0.5f, 0.03f);
		// scrollBloc is kept both as an object and as its transform.
		m.blocScroll = m.scrollBloc.transform;
		// btSlider starts at x -0.5 inside scrollBloc.
		m.btSlider = build.texture("btSlider", m.scrollBloc, -0.5f, 0, 0.08f, 0.04f).gameObject;
		// The fade is built last, and its object is not kept.
		fade("fondu", null);
	}

	static GameObject waterLayer(string name)
	{
		GameObject g = build.ob(name, null, 0, 0, 10);
		build.add<MeshRenderer>(g);
		return g;
	}

	/// <summary>The shine of a node that opens.</summary>
	[Prefab("prefabs/map/popNode")]
	public static GameObject popNode() { GameObject g = build.ob("popNode"); build.add<MeshRenderer>(g); return g; }

	/// <summary>The "new" badge over a node.</summary>
	[Prefab("prefabs/map/new")]
	public static GameObject newBadge() { GameObject g = build.ob("new"); build.add<MeshRenderer>(g); return g; }

	/// <summary>A gust of wind, gone after 2 s.</summary>
	[Prefab("prefabs/map/wind")]
	public static GameObject wind() { GameObject g = build.ob("wind"); build.add<dieTimer>(g).dieTime = 2; return g; }

	/// <summary>The bubble of a tapped boat: one of its three animations, with its sound.</summary>
	[Prefab("prefabs/map/boatBubble")]
	public static GameObject boatBubble()
	{
		// A zero-size texture with its own audio source.
		GUITexture g = build.texture("boatBubble", null, 0, 0, 0, 0);
		build.audio(g.gameObject);
		chainBoatAnimation anim = build.add<chainBoatAnimation>(g.gameObject);
		anim.animation1 = new Texture[] { build.art("map/boatBubble0") };
		anim.animation2 = new Texture[] { build.art("map/boatBubble1") };
		anim.animation3 = new Texture[] { build.art("map/boatBubble2") };
		// bubbleSound gets three clips, so playSound accepts ids 0 to 2; any other id throws.
		build.add<bubbleSound>(g.gameObject).sound = new AudioClip[] { build.clip("sound/boatBubble0"), build.clip("sound/boatBubble1"), build.clip("sound/boatBubble2") };
		return g.gameObject;
	}

	[Prefab("prefabs/map/seagul")]
	public static GameObject seagul() { GameObject g = build.ob("seagul"); build.add<MeshRenderer>(g); return g; }

	/// <summary>The map tutorial's bubble.</summary>
	[Prefab("prefabs/bulleUp")]
	public static GameObject bulleUp()
	{
		GameObject g = build.ob("bulleUp");
		build.text("texte", g, 0, 0);
		build.texture("btClose", g, 0.4f, 0.02f, 0.06f, 0.04f);
		return g;
	}

	/// <summary>The local leaderboard of a level.</summary>
	[Prefab("prefabs/UI/scrollList")]
	public static GameObject scrollList()
	{
		GameObject g = build.ob("scrollList");
		// scoreboard gets txtList, a text created under the same object.
		build.add<scoreboard>(g).txtList = build.text("txtList", g, 0.5f, 0.6f);
		return g;
	}

	/// <summary>The altar: three powers with their level stars, the action button and the close button (btBack).</summary>
	[Prefab("prefabs/UI/altar")]
	public static GameObject altarPanel()
	{
		GameObject g = build.ob("altar");
		build.audio(g);
		build.add<sfxVolume>(g);
		altar a = build.add<altar>(g);
		// The three power buttons sit at x -0.25, 0 and 0.25 in the order paint, armor, shuffle,
		// and listBt repeats that order. The game HUD's power-ups run paint, shuffle, armor
		// instead.
		a.btPaint = build.texture("itemPaint", g, -0.25f, 0.1f, 0.2f, 0.12f).gameObject;
		a.btArmor = build.texture("itemArmor", g, 0, 0.1f, 0.2f, 0.12f).gameObject;
		a.btShuffle = build.texture("itemShuffle", g, 0.25f, 0.1f, 0.2f, 0.12f).gameObject;
		a.listBt = new GUITexture[] { a.btPaint.guiTexture, a.btArmor.guiTexture, a.btShuffle.guiTexture };
		a.outPaint = build.ob("outPaint", g);
		a.outArmor = build.ob("outArmor", g);
		a.outShuffle = build.ob("outShuffle", g);
		// Each power's star row shares its button's x but sits at y 0, against the buttons' 0.1.
		a.starPaint = build.texture("starPaint", g, -0.25f, 0, 0.15f, 0.04f).gameObject;
		a.starArmor = build.texture("starArmor", g, 0, 0, 0.15f, 0.04f).gameObject;
		a.starShuffle = build.texture("starShuffle", g, 0.25f, 0, 0.15f, 0.04f).gameObject;
		a.description = build.text("description", g, 0, 0.25f);
		a.btAction = build.texture("bt_action", g, 0, -0.15f, 0.3f, 0.07f).gameObject;
		a.txtAction = build.text("txtAction", a.btAction, 0, 0);
		// The close button is named btBack but stored as btClose.
		a.btClose = build.texture("btBack", g, 0.35f, 0.3f, 0.08f, 0.05f).gameObject;
		// starTab holds altar/star1 to altar/star3 at index 0 to 2; starLock is kept separately.
		a.starTab = new Texture2D[] { build.art("altar/star1"), build.art("altar/star2"), build.art("altar/star3") };
		a.starLock = build.art("altar/starLock");
		a.unselected = build.art("altar/unselected");
		a.selected = build.art("altar/selected");
		// Four sound fields. The altar object has its own audio source and sfxVolume.
		a.soundSelection = build.clip("sound/altarSelection");
		a.soundUnlock = build.clip("sound/altarUnlock");
		a.soundUpgrade = build.clip("sound/altarUpgrade");
		a.soundClose = build.clip("sound/altarClose");
		return g;
	}
}
