/*
 * Builds the piratepedia screen in code: a piratepedia script goes on the camera from soundCamera,
 * and every field it uses is filled here with clips, a fade, texts, decorations, the boss grid,
 * the boss sheet, the smoothie page and three buttons. The boss fields are five parallel arrays of
 * eight, one index per boss. A single loop fills all five, so index i is the same boss in each.
 */
using UnityEngine;

public static partial class scenes
{
	/// <summary>The piratepedia: piratepedia on the main camera; the boss buttons and their names (allBtBoss), the boss
	/// sheet (off screen at x 2), the smoothie page with its fruits (off screen at x -2), btBack, the smoothie button
	/// "fruit", btClose and the page decorations that slide in and out.</summary>
	public static void pedia()
	{
		ensureManagers();
		GameObject cam = soundCamera();
		piratepedia p = build.add<piratepedia>(cam);
		p.clickSound = build.clip("sound/clic");
		p.clickBack = build.clip("sound/back");
		p.clickSwitch = build.clip("sound/switch");
		p.fondu = fade("fondu", null);
		p.titleText = build.text("title", null, 0.5f, 0.95f);
		p.decoPage1 = build.ob("decoPage1", null, 0.1f, 0.5f);
		p.decoPage2 = build.ob("decoPage2", null, 0.9f, 0.5f);
		p.decoFruitPage1 = build.ob("decoFruitPage1", null, 0.1f, 0.8f);
		p.decoFruitPage2 = build.ob("decoFruitPage2", null, 0.9f, 0.8f);
		p.decoFruitPage3 = build.ob("decoFruitPage3", null, 0.1f, 0.2f);
		p.decoFruitPage4 = build.ob("decoFruitPage4", null, 0.9f, 0.2f);

		p.allBtBoss = build.ob("allBtBoss", null, 0.5f, 0);
		p.bossButtonList = new GUITexture[8];
		p.textNameList = new GUIText[8];
		p.bossPedia = new Texture2D[8];
		p.islandPedia = new Texture2D[8];
		p.crySound = new AudioClip[8];
		for (int i = 0; i < 8; i++)
		{
			// Even i goes left at x -0.2 and odd i goes right at 0.2, and each pair sits 0.18
			// lower than the last. For example, i 5 gives x 0.2 and y 0.8 - 0.18 × 2 = 0.44, with
			// its name 0.08 below.
			float x = i % 2 == 0 ? -0.2f : 0.2f, y = 0.8f - 0.18f * (i / 2);
			p.bossButtonList[i] = build.texture("boss" + i, p.allBtBoss, x, y, 0.3f, 0.12f);
			p.textNameList[i] = build.text("bossName" + i, p.allBtBoss, x, y - 0.08f);
			p.bossPedia[i] = build.art("pedia/boss" + i);
			p.islandPedia[i] = build.art("pedia/island" + i);
			p.crySound[i] = build.clip("sound/cry" + i);
		}

		p.sheet = build.ob("sheet", null, 2, 0);
		p.sheetBossHead = build.texture("sheetBossHead", p.sheet, -0.2f, 0.75f, 0.3f, 0.2f);
		p.sheetBossIsland = build.texture("sheetBossIsland", p.sheet, 0.2f, 0.75f, 0.3f, 0.2f);
		p.sheetBossName = build.text("sheetBossName", p.sheet, 0, 0.6f);
		p.sheetBossAbility = build.text("sheetBossAbility", p.sheet, 0, 0.5f);
		p.sheetBossDescr = build.text("sheetBossDescr", p.sheet, 0, 0.4f);
		p.sheetBossFruit = build.texture("sheetBossFruit", p.sheet, -0.2f, 0.25f, 0.15f, 0.1f);
		p.sheetBossNomFruit = build.text("sheetBossNomFruit", p.sheet, 0.1f, 0.25f);

		p.smoothie = build.ob("smoothie", null, -2, 0);
		string[] fruits = { "banana", "dragonfruit", "grapefruit", "grapes", "mango", "pineapple", "pomegranate", "watermelon" };
		GUITexture[] f = new GUITexture[8];
		// Column i % 4 gives x -0.3 to 0.3 in steps of 0.2, and row i / 4 gives y 0.75 or 0.6. So
		// pomegranate (i 6) lands at 0.1, 0.6, and like every fruit it starts on its _off art.
		for (int i = 0; i < 8; i++) f[i] = build.texture(fruits[i], p.smoothie, -0.3f + 0.2f * (i % 4), 0.75f - 0.15f * (i / 4), 0.15f, 0.1f, "pedia_fruit/assets_smoothie/" + fruits[i] + "_off");
		// These assignments follow the order of the fruits array, so the two must be reordered
		// together.
		p.banana = f[0]; p.dragonfruit = f[1]; p.grapefruit = f[2]; p.grapes = f[3];
		p.mango = f[4]; p.pineapple = f[5]; p.pomegranate = f[6]; p.watermelon = f[7];
		p.smoothieOff = build.texture("smoothieOff", p.smoothie, 0, 0.35f, 0.3f, 0.2f);
		p.smoothieOn = build.texture("smoothieOn", p.smoothie, 0, 0.35f, 0.3f, 0.2f);

		// btBack sits at y 1.5, outside the 0 to 1 range that the other buttons use.
		p.btBack = build.texture("btBack", null, 0.12f, 1.5f, 0.16f, 0.06f).gameObject;
		p.btSmoothie = build.texture("fruit", null, 0.85f, 0.06f, 0.2f, 0.08f).gameObject;
		p.btClose = build.texture("btClose", null, 0.12f, 0.06f, 0.16f, 0.06f).gameObject;
		// Only texBtSmoothie goes on the button here; texBtBoss is just kept in its field.
		p.texBtSmoothie = build.art("pedia/bt_smoothie");
		p.texBtBoss = build.art("pedia/bt_boss");
		p.btSmoothie.guiTexture.texture = p.texBtSmoothie;
	}
}
