/*
 * Builds the game scene and the prefabs it uses, all in code. game() makes the camera with
 * mainScript, mapGenerator and ReportHF and links them to each other. It then fills their fields
 * with prefabs, sound clips, HUD textures and texts, power-up groups, popups and the pause menu.
 * Each [Prefab] method builds one object tagged with a resource path, and game() loads those same
 * paths through prefab(). Helpers such as power, scoreRow and goalMode build a group of objects
 * and hand its parts back through out parameters.
 */
using UnityEngine;

public static partial class scenes
{
	/// <summary>
	/// Handed to mapGenerator as colorName in game(); five entries.
	/// </summary>
	static readonly string[] colors = { "red", "blue", "green", "yellow", "purple" };
	/// <summary>
	/// Handed over as itemName; each entry also names a shiny_ prefab further down (shiny_coconut,
	/// shiny_diamond and so on), so the two spellings match.
	/// </summary>
	static readonly string[] shapes = { "coconut", "diamond", "pearl", "shell", "starfish" };
	// soundFXlist by index, as mapGenerator.playSound plays them (12 and 17 are never played).
	const string fxNames = "connect,connectBack,connectCancel,loseLife,gameLose,gameStart,throw,explosion,loadIn,mediumGain,trap,gainLife,fx12,warning,click,buy,closePopup,fx17,ahoy,blast_heart,blast_paint1,blast_paint2,blast_paint3,star,gainFruit,popupApparition,cancelButton,confirmButton,touchScreen,touchScreenApparition,shuffle,monkey_first,monkey_morgan,monkey_anne,monkey_robert,monkey_ivory,monkey_white,monkey_hector,monkey_Omalley,apparition_tutorial,getCheese,angry1,angry2,goldIn,goldOut,win";

	/// <summary>
	/// The game: mainScript and mapGenerator on the main camera, the HUD, the power-ups, the
	/// intro panel, the pause menu, the result screens (popupEnd, popupBattleResult) and popupBoss.
	/// The board (gameContainer and its x_y tiles) is built by mapGenerator from the level.
	/// </summary>
	public static void game()
	{
		// Called first, so that whatever it ensures exists before any of this scene's components
		// are added.
		ensureManagers();
		GameObject cam = build.camera();
		// All three scripts are added to the camera object; the references between them are set
		// right after.
		mainScript m = build.add<mainScript>(cam);
		mapGenerator g = build.add<mapGenerator>(cam);
		ReportHF hf = build.add<ReportHF>(cam);
		// Two-way link: mainScript reaches the generator through generatorScript, and the
		// generator reaches mainScript through main.
		m.generatorScript = g;
		g.main = m;
		g.HFmanager = hf;
		// Kept in a local because endScreen and battleResult receive this fade as an argument
		// further down.
		GameObject fondu = fade("fondu", null);

		// board settings and prefabs
		g.widthMap = 7; g.heightMap = 7;
		// Spacing between tile positions along x and along y; with the 7 by 7 size above, the
		// board holds 49 tiles.
		g.spacingElementX = 0.13f; g.spacingElementY = 0.0867f;
		m.elementDiameter = 0.05f;
		g.colorName = colors; g.itemName = shapes;
		// Each prefab(...) path here matches a [Prefab] method below, for example
		// prefabs/game/element and element().
		g.element = prefab("prefabs/game/element");
		g.nomore = prefab("prefabs/game/nomore");
		g.monkeyCost = prefab("prefabs/game/monkeyCost");
		g.explosion = prefab("prefabs/game/explosion");
		g.balloon = prefab("prefabs/game/balloon");
		GameObject monkey = prefab("prefabs/game/monkey");
		// One monkey prefab fills all four monkeyItem slots, so every slot refers to the same
		// object.
		g.monkeyItem = new[] { monkey, monkey, monkey, monkey };
		m.cheeseGiven = prefab("prefabs/game/cheeseGiven");
		m.bananaGiven = prefab("prefabs/game/bananaGiven");
		m.cheeseSmoke = prefab("prefabs/game/cheeseSmoke");
		m.lineMaterial = (Material)Resources.Load("materials/line", typeof(Material));
		m.longLineMaterial = (Material)Resources.Load("materials/longLine", typeof(Material));
		m.lineMaterialSpray = (Material)Resources.Load("materials/lineSpray", typeof(Material));

		// sounds
		g.fxPlayer = build.audio(build.ob("fxPlayer", cam));
		g.monkeyPlayer = build.audio(build.ob("monkeyPlayer", cam));
		// Splitting on commas gives 46 names. Index i of soundFXlist gets the clip "sound/" +
		// fx[i], so index 7 is sound/explosion and 45 is sound/win. Adding or removing a name
		// shifts every later index.
		string[] fx = fxNames.Split(',');
		g.soundFXlist = new AudioClip[fx.Length];
		for (int i = 0; i < fx.Length; i++) g.soundFXlist[i] = build.clip("sound/" + fx[i]);
		// Each list holds one clip, so 0 is the only valid index.
		g.monkeySoundList = new[] { build.clip("sound/monkeyLaugh") };
		g.monkeyEatList = new[] { build.clip("sound/monkeyEat") };
		// what the sound buttons and the headphones (soundControl) tell: the camera passes setSound to the players, popupEnd and the canon
		build.add<sfxVolume>(g.fxPlayer.gameObject);
		build.add<sfxVolume>(g.monkeyPlayer.gameObject);
		// Its listSFX is filled near the end of game(), once popupEnd and the canon exist.
		allGameSFXsource sfx = build.add<allGameSFXsource>(cam);
		build.add<soundControl>(cam);
		GameObject musicGame = build.ob("musicGame");
		build.audio(musicGame).clip = build.clip("sound/musicGame");
		build.add<musicVolume>(musicGame);

		// HUD: bananas, score, goal, turns, cheese
		GUITexture icon = build.texture("banana_ui", null, 0.08f, 0.95f, 0.08f, 0.05f);
		bananaUI bui = build.add<bananaUI>(icon.gameObject);
		// frames("ui/banana", 8) loads ui/banana0 through ui/banana7.
		bui.listAnimation = frames("ui/banana", 8);
		m.bananaIcon = icon.transform;
		// mainScript keeps only the parent text's object; the ombre text made by shadowed is
		// created under it.
		m.UIbanana = shadowed("UIbanana", null, 0.18f, 0.95f).gameObject;
		m.txtScore = shadowed("txtScore", null, 0.45f, 0.95f).gameObject;
		build.add<doublon>(m.txtScore);
		m.obBananaGain = build.text("bananaGain", null, 0.18f, 0.9f).gameObject;
		build.add<bananaGain>(m.obBananaGain);
		g.txtGoal = build.text("txtGoal", null, 0.7f, 0.95f);
		g.txtTurn = build.text("txtTurn", null, 0.7f, 0.9f);
		// sablierAnimation gets two animations of two frames each: sablierWarning0 and 1, then
		// sablier0 and 1.
		sablierAnimation sablier = build.add<sablierAnimation>(build.texture("sablier", null, 0.62f, 0.9f, 0.05f, 0.04f).gameObject);
		sablier.animation1 = frames("ui/sablierWarning", 2);
		sablier.animation2 = frames("ui/sablier", 2);
		// cheeseTexture is not stored in any field. cheeseCloche is built right after it at the
		// same spot (0.82, 0.9), and mainScript holds that one.
		build.texture("cheeseTexture", null, 0.82f, 0.9f, 0.07f, 0.045f);
		m.cheeseCloche = build.texture("cheeseCloche", null, 0.82f, 0.9f, 0.08f, 0.05f);
		g.txtNbCheese = build.text("txtNbCheese", null, 0.9f, 0.9f, "0");
		g.txtObCondition = build.text("txtObCondition", null, 0.82f, 0.86f);
		g.obCondition = build.texture("obCondition", null, 0.74f, 0.86f, 0.05f, 0.035f);
		m.btPause = build.texture("pause", null, 0.93f, 0.95f, 0.1f, 0.05f).gameObject;

		// the chain: its circle, banana preview, gold particles, long chain message
		m.circle = build.texture("circle", null, 100, 100, 0.12f, 0.08f).gameObject;
		m.txtBanana = build.ob("txtBanana", null, -100, 0);
		// Four texts are created under txtBanana, and none of them is kept in a field.
		foreach (string n in new[] { "ombreNbBanana", "nbBanana", "multiplier", "multiplierOmbre" }) build.text(n, m.txtBanana, 0, 0);
		m.particleGold = build.add<ParticleEmitter>(build.ob("particleGold"));
		// emit is turned off, so the emitter stays idle until something switches it on. The chain
		// message's emitter below is set the same way.
		m.particleGold.emit = false;
		GameObject message = build.ob("messageChain", null, 0, -46, 0);
		messageInfo3D mi = build.add<messageInfo3D>(message);
		mi.containerTxtInfo = build.ob("containerTxtInfo", message);
		// txt, txtOmbre and the particle emitter all sit on or under containerTxtInfo.
		mi.txt = build.add<TextMesh>(build.ob("txt", mi.containerTxtInfo));
		mi.txt_ombre = build.add<TextMesh>(build.ob("txtOmbre", mi.containerTxtInfo));
		mi.particle = build.add<ParticleEmitter>(mi.containerTxtInfo);
		mi.particle.emit = false;
		// mapGenerator reaches the chain message through scMessage; mainScript gets no reference
		// to it here.
		g.scMessage = mi;

		// power-ups: an unowned one is moved off screen with its group
		m.btPaint = power("paint", 0.12f, out m.coolDownPaint, out m.fondCooldownPaint, out m.gfxPaint);
		m.btShuffle = power("shuffle", 0.27f, out m.coolDownShuffle, out m.fondCooldownShuffle, out m.gfxShuffle);
		m.btArmor = power("armor", 0.42f, out m.coolDownArmor, out m.fondCooldownArmor, out m.gfxArmor);
		// The armor heart shares the armor button's x of 0.42 but sits higher, at y 0.18. Its two
		// texts are created under it.
		m.armorHearth = build.texture("armorHearth", null, 0.42f, 0.18f, 0.06f, 0.04f).gameObject;
		m.armorHearthTxt = build.text("armorHearthTxt", m.armorHearth, 0, 0);
		m.armorHearthTxtOmbre = build.text("armorHearthTxtOmbre", m.armorHearth, 0, 0);

		// item slots
		m.btOption1 = build.texture("option1", null, 0.66f, 0.1f, 0.12f, 0.08f);
		m.btOption2 = build.texture("option2", null, 0.8f, 0.1f, 0.12f, 0.08f);
		g.plusLeft = build.texture("plusLeft", null, 0.914f, 0.15f, 0.04f, 0.03f).gameObject;
		m.lifeSaver = build.ob("lifeSaver");

		// hint bubbles, parked below the screen
		m.bulleCloche = build.texture("bulleCloche", null, 0.8f, -0.4f, 0.3f, 0.1f).gameObject;
		m.bulleAide = build.texture("bulleAide", null, 0.5f, -0.4f, 0.6f, 0.1f).gameObject;

		// tutorial objects, off screen
		GUITexture tap = build.texture("tapToContinue", null, 0.5f, 1.2f, 0.4f, 0.06f);
		m.BTtapToContinue = tap.gameObject;
		g.tapToContinue = tap.gameObject;
		g.pointiller = build.ob("pointiller", null, 0, 100);
		g.startText = build.text("startText", null, 0.5f, 100);
		// startText gets blinkFX and, like pointiller, starts at y 100.
		build.add<blinkFX>(g.startText.gameObject);

		// intro panel: dropped to y 0.5 by createMap, a tap sends it away
		GUITexture fadeBoss = build.texture("fadeBoss", null, 0.5f, 0.5f, 1, 1, "black");
		// fadeBoss covers the whole screen in black, but its alpha starts at 0, so it stays
		// invisible until its color is raised.
		fadeBoss.color = new Color(0, 0, 0, 0);
		g.fadeBoss = fadeBoss.gameObject;
		g.levelInfo = build.ob("levelInfo", null, 0, 1.5f);
		// txtLevelGoal is the only part built under levelInfo here.
		g.txtLevelGoal = build.text("txtLevelGoal", g.levelInfo, 0.5f, 0);

		// result screens first, so that a click by name finds their buttons before the pause menu's
		g.endScreen = endScreen(fondu);
		// battleResult and popupBoss receive g, m and hf and store them in their own fields.
		g.battleResult = battleResult(g, m, hf, fondu);
		g.bossPopup = popupBoss(g, m, hf);
		// The canon reuses the explosion prefab already loaded into g.explosion, so this call has
		// to come after that load.
		g.bossCanon = canon(g.explosion);
		// listSFX reads g.endScreen and g.bossCanon, so it must follow the builder calls above. It
		// lists four objects: both players, popupEnd and the canon.
		sfx.listSFX = new[] { g.fxPlayer.gameObject, g.monkeyPlayer.gameObject, g.endScreen.gameObject, g.bossCanon.gameObject };

		// pause menu (out of the scene until opened, with its sound buttons) and its "sure?" popup, off screen; the help screen
		GameObject pause = build.ob("popupPause", null, 0, 1.5f);
		m.btClosePause = build.texture("closePause", pause, 0.82f, 0.75f, 0.08f, 0.05f).gameObject;
		m.btReplayPause = build.texture("btReplay", pause, 0.5f, 0.6f, 0.4f, 0.07f).gameObject;
		m.btHelpPause = build.texture("bt_help", pause, 0.5f, 0.5f, 0.4f, 0.07f).gameObject;
		m.btMenuPause = build.texture("btMenu", pause, 0.5f, 0.4f, 0.4f, 0.07f).gameObject;
		m.btBuySaverPause = build.ob("btBuySaverPause", pause);
		GameObject scrollPause = build.ob("scrollPause", pause);
		// The music and sfx sound buttons are placed at x 0.35 and 0.65 inside scrollPause.
		soundButton(scrollPause, "music", 0.35f);
		soundButton(scrollPause, "sfx", 0.65f);
		g.popupPause = pause;
		// SetActiveRecursively reaches only the children that already exist. That is why every
		// part of the pause menu, the sound buttons included, is built before this call.
		pause.SetActiveRecursively(false);
		// Unlike the pause menu, popSure is not deactivated here. Its yes and no buttons sit at x
		// 0.35 and 0.65.
		m.popSure = build.ob("popSure", null, 0, 1.3f);
		m.btYES = build.texture("bt_yes", m.popSure, 0.35f, 0.45f, 0.2f, 0.07f).gameObject;
		m.btNO = build.texture("bt_no", m.popSure, 0.65f, 0.45f, 0.2f, 0.07f).gameObject;
		helpInGame help = pages<helpInGame>("help", "dragHelp", "help/help_", 7);
		// The help screen gets both scripts, while mainScript stores only its object.
		help.main = m;
		help.generator = g;
		m.help = help.gameObject;
	}

	/// <summary>
	/// Resources.Load returns null when no asset exists at the path, and casting null gives null. A
	/// wrong path therefore shows up later as a null field, not as an error here.
	/// </summary>
	static GameObject prefab(string path) { return (GameObject)Resources.Load(path, typeof(GameObject)); }

	/// <summary>
	/// Returns n textures named path0 to path(n-1). For example, frames("ui/star", 3) gives
	/// ui/star0, ui/star1 and ui/star2, and n = 0 gives an empty array.
	/// </summary>
	static Texture2D[] frames(string path, int n)
	{
		Texture2D[] t = new Texture2D[n];
		for (int i = 0; i < n; i++) t[i] = build.art(path + i);
		return t;
	}

	/// <summary>A text with its shadow child "ombre", both "0".</summary>
	static GUIText shadowed(string name, GameObject parent, float x, float y)
	{
		GUIText t = build.text(name, parent, x, y, "0");
		build.text("ombre", t.gameObject, 0, 0, "0");
		return t;
	}

	/// <summary>A power-up group: its button bt_NAME, cooldown bar (y scale 0 to 1), its back and its owned mark.</summary>
	static GameObject power(string name, float x, out GameObject coolDown, out GameObject fond, out GUITexture gfx)
	{
		// The group is placed at (x, 0.1). Inside it, the button and the owned mark use x 0, and
		// the two cooldown parts use x 0.07.
		GameObject group = build.ob(name, null, x, 0.1f);
		GameObject bt = build.texture("bt_" + name, group, 0, 0, 0.12f, 0.08f).gameObject;
		fond = build.texture("fondCooldown" + name, group, 0.07f, 0, 0.01f, 0.08f).gameObject;
		// The cooldown bar is built with height 0 while its back is 0.08 tall, so the bar starts
		// out empty.
		coolDown = build.texture("coolDown" + name, group, 0.07f, 0, 0.01f, 0).gameObject;
		gfx = build.texture("gfx" + name, group, 0, 0, 0.12f, 0.08f);
		// The owned mark starts disabled. It is handed out as a GUITexture, so the caller can
		// toggle the component directly.
		gfx.enabled = false;
		// Only the button is returned; the other parts go out through the out parameters.
		return bt;
	}

	/// <summary>popupEnd: the score tally with stars (win) or the goal's progress (loss), in the upper half.</summary>
	static popupEnd endScreen(GameObject fondu)
	{
		GameObject root = build.ob("popupEnd");
		// popupEnd gets its own audio source and sfxVolume, and game() lists its object in listSFX
		// next to the two players.
		build.audio(root);
		build.add<sfxVolume>(root);
		popupEnd p = build.add<popupEnd>(root);
		p.clicSound = build.clip("sound/click");
		p.starSound = build.clip("sound/star");
		p.scoreSound = build.clip("sound/score");
		// Three star frames: ui/star0 to ui/star2.
		p.tabStar = frames("ui/star", 3);
		GUITexture fadeEnd = build.texture("fadeEnd", root, 0.5f, 0.5f, 1, 1, "black");
		// Like fadeBoss, fadeEnd is full-screen black with alpha 0.
		fadeEnd.color = new Color(0, 0, 0, 0);
		p.fade = fadeEnd.gameObject;

		p.content = build.ob("content", root);
		// The score rows sit at y 0.8, 0.75 and 0.7. scoreRow(p.content, "info0", 0.8f, ...)
		// builds blocinfo0 holding scoreinfo0, scoreOmbreinfo0 and the info0 button, and returns
		// blocinfo0 as blocBananaPoint.
		p.blocBananaPoint = scoreRow(p.content, "info0", 0.8f, out p.txtBanana, out p.txtBananaOmbre, out p.btInfoBanana);
		p.blocTurnPoint = scoreRow(p.content, "info1", 0.75f, out p.txtMoveLeft, out p.txtMoveLeftOmbre, out p.btInfoTurn);
		p.blocAveragePoint = scoreRow(p.content, "info2", 0.7f, out p.txtEfficiency, out p.txtEfficiencyOmbre, out p.btInfoEfficiency);
		p.txtTotalScore = build.text("txtTotalScore", p.content, 0.6f, 0.64f);
		p.txtTotalScoreOmbre = build.text("txtTotalScoreOmbre", p.content, 0.6f, 0.64f);
		p.txtMultiplicateur = build.text("txtMultiplicateur", p.content, 0.3f, 0.64f);
		// bulleInfo starts at y 8, well outside the 0-to-1 range used by the rows.
		p.bulleInfo = build.texture("bulleInfo", p.content, 0.5f, 8, 0.5f, 0.08f).gameObject;
		p.txtBulleInfo = build.text("txtBulleInfo", p.bulleInfo, 0, 0);
		p.popRate = build.ob("popRate", p.content);
		p.btRate = build.texture("btRate", p.popRate, 0.5f, 0.5f, 0.3f, 0.06f).gameObject;

		// winBloc and loseBloc share positions: txtEtat and txtEtatLose both sit at (0.5, 0.9),
		// and both portraits at (0.2, 0.88).
		p.winBloc = build.ob("winBloc", p.content);
		p.txtEtat = build.text("txtEtat", p.winBloc, 0.5f, 0.9f);
		p.txtEtatOmbre = build.text("txtEtatOmbre", p.winBloc, 0.5f, 0.9f);
		p.portraitWin = build.texture("portraitWin", p.winBloc, 0.2f, 0.88f, 0.56f, 0.39f).gameObject;
		p.stars = build.texture("stars", p.winBloc, 0.5f, 0.58f, 0.4f, 0.06f);
		p.starList = new GameObject[3];
		// The stars star1 to star3 sit at x 0.35, 0.5 and 0.65. Their names count from 1, while
		// starList indexes them from 0.
		for (int i = 0; i < 3; i++) p.starList[i] = build.texture("star" + (i + 1), p.winBloc, 0.35f + 0.15f * i, 0.58f, 0.1f, 0.06f).gameObject;
		p.btLoot = build.texture("bt_loot", p.winBloc, 0.5f, 0.5f, 0.3f, 0.06f).gameObject;

		p.loseBloc = build.ob("loseBloc", p.content);
		p.txtEtatLose = build.text("txtEtatLose", p.loseBloc, 0.5f, 0.9f);
		p.txtEtatLoseOmbre = build.text("txtEtatLoseOmbre", p.loseBloc, 0.5f, 0.9f);
		p.message = build.text("message", p.loseBloc, 0.5f, 0.6f);
		p.portraitLose = build.texture("portraitLose", p.loseBloc, 0.2f, 0.88f, 0.56f, 0.39f).gameObject;
		p.btQuit = build.texture("bt_quit", p.loseBloc, 0.35f, 0.5f, 0.25f, 0.06f).gameObject;
		p.btRetry = build.texture("bt_retry", p.loseBloc, 0.65f, 0.5f, 0.25f, 0.06f).gameObject;
		// Each goalMode call returns an inactive holder, so all four modes start hidden.
		p.bananaMode = goalMode(p.loseBloc, "bananaMode", "Banana");
		p.killMode = goalMode(p.loseBloc, "killMode", "Monkey");
		p.chainMode = goalMode(p.loseBloc, "chainMode", "Chain");
		p.surviveMode = goalMode(p.loseBloc, "surviveMode", "Survive");
		p.bossMode = build.ob("bossMode", p.loseBloc);
		p.txtBossLeft = build.text("txtBossLeft", p.bossMode, 0.5f, 0.55f);
		p.txtBossLeftOmbre = build.text("txtBossLeftOmbre", p.bossMode, 0.5f, 0.55f);
		p.hearthBoss = new GUITexture[3];
		// The hearts hearthBoss0 to hearthBoss2 sit at x 0.4, 0.5 and 0.6. Unlike the stars, these
		// names count from 0.
		for (int i = 0; i < 3; i++) p.hearthBoss[i] = build.texture("hearthBoss" + i, p.bossMode, 0.4f + 0.1f * i, 0.6f, 0.06f, 0.04f);
		p.headBoss = build.texture("headBoss", p.bossMode, 0.2f, 0.6f, 0.1f, 0.07f);
		// bossMode is deactivated only after all its children exist, the same order goalMode uses.
		p.bossMode.SetActive(false);
		return p;
	}

	static GameObject scoreRow(GameObject content, string info, float y, out GUIText txt, out GUIText ombre, out GameObject bt)
	{
		GameObject bloc = build.ob("bloc" + info, content, 0, y);
		txt = build.text("score" + info, bloc, 0.6f, 0);
		ombre = build.text("scoreOmbre" + info, bloc, 0.6f, 0);
		// The button is named by info alone, so the three rows can be told apart only through
		// info0, info1 and info2.
		bt = build.texture(info, bloc, 0.85f, 0, 0.06f, 0.04f).gameObject;
		return bloc;
	}

	/// <summary>The goal's progress on a loss (current/total), shown by popupEnd for that level type only.</summary>
	static GameObject goalMode(GameObject parent, string name, string what)
	{
		GameObject mode = build.ob(name, parent);
		// For what = "Chain", this makes txtCurrentChain and txtCurrentChainOmbre at x 0.45, and
		// txtTotalChain and txtTotalChainOmbre at 0.55. None of them is kept in a field.
		foreach (string n in new[] { "txtCurrent" + what, "txtCurrent" + what + "Ombre" }) build.text(n, mode, 0.45f, 0.55f);
		foreach (string n in new[] { "txtTotal" + what, "txtTotal" + what + "Ombre" }) build.text(n, mode, 0.55f, 0.55f);
		// Deactivating after the texts exist hides the holder together with everything under it.
		mode.SetActive(false);
		return mode;
	}

	/// <summary>popupBattleResult: XP, doubloons, menu and retry or risk-it for doubloons, in the lower part; it slides in from x = -1.</summary>
	static popupBattleResult battleResult(mapGenerator g, mainScript m, ReportHF hf, GameObject fondu)
	{
		GameObject root = build.ob("popupBattleResult", null, -1, 0);
		popupBattleResult p = build.add<popupBattleResult>(root);
		p.generator = g; p.main = m; p.HFmanager = hf; p.fondu = fondu;
		p.txtResult = build.text("txtResult", root, 0.5f, 0.38f);
		p.txt = build.text("txt", root, 0.5f, 0.34f);
		p.resultLog = build.ob("resultLog", root);
		p.txtScore = shadowed("resultScore", p.resultLog, 0.25f, 0.27f).gameObject;
		p.txtBanana = shadowed("resultBanana", p.resultLog, 0.5f, 0.27f).gameObject;
		p.txtEarned = shadowed("earned", p.resultLog, 0.75f, 0.27f).gameObject;
		p.xpTitleText = build.text("xpTitle", p.resultLog, 0.1f, 0.2f);
		// The XP bar starts with width 0.
		p.xpBar = build.texture("xpBar", p.resultLog, 0.5f, 0.2f, 0, 0.02f).gameObject;
		p.xpText = build.text("xpText", p.resultLog, 0.5f, 0.17f);
		p.btMenu = build.texture("btMenu", root, 0.27f, 0.08f, 0.25f, 0.06f).gameObject;
		p.btRetry = build.texture("bt_retry", root, 0.63f, 0.08f, 0.25f, 0.06f).gameObject;
		// bt_retry and bt_riskit are built at the same spot, (0.63, 0.08). Each one holds its own
		// price text and shadow under it.
		p.btRisk = build.texture("bt_riskit", root, 0.63f, 0.08f, 0.25f, 0.06f).gameObject;
		p.priceRetryText = build.text("priceRetry", p.btRetry, 0, 0);
		p.ombrePriceRetryText = build.text("ombrePriceRetry", p.btRetry, 0, 0);
		p.priceRiskText = build.text("priceRisk", p.btRisk, 0, 0);
		p.ombrePriceRiskText = build.text("ombrePriceRisk", p.btRisk, 0, 0);
		return p;
	}

	/// <summary>popupBoss: the boss at the start of a boss level, the fruit won at its end; above the screen until shown.</summary>
	static global::popupBoss popupBoss(mapGenerator g, mainScript m, ReportHF hf)
	{
		GameObject root = build.ob("popupBoss", null, 0, 1);
		global::popupBoss p = build.add<global::popupBoss>(root);
		p.generator = g; p.main = m; p.HFmanager = hf;
		// fondPopup is full-screen black, and its alpha is set to 0 through its guiTexture
		// component.
		p.fondPopup = build.texture("fondPopup", root, 0.5f, 0.5f, 1, 1, "black").gameObject;
		p.fondPopup.guiTexture.color = new Color(0, 0, 0, 0);
		p.containerHead = build.ob("containerHead", root, 0.5f, 0.7f);
		p.textName = build.text("textName", root, 0.5f, 0.58f);
		p.descr = build.text("descr", root, 0.5f, 0.5f);
		p.cross = build.texture("cross", root, 0.5f, 0.7f, 0.2f, 0.12f);
		p.elite = build.texture("elite", root, 0.7f, 0.75f, 0.1f, 0.05f);
		// The elite mark starts disabled.
		p.elite.enabled = false;
		p.obResult = build.ob("obResult", root);
		// The fruit image and its txt and txtOmbre are not stored in fields. They sit under
		// obResult next to the stored score and doubloon texts.
		build.texture("fruit", p.obResult, 0.5f, 0.4f, 0.1f, 0.07f);
		build.text("txt", p.obResult, 0.5f, 0.34f);
		build.text("txtOmbre", p.obResult, 0.5f, 0.34f);
		p.score = build.text("bossScore", p.obResult, 0.3f, 0.28f);
		p.scoreOmbre = build.text("bossScoreOmbre", p.obResult, 0.3f, 0.28f);
		p.doubloon = build.text("bossDoubloon", p.obResult, 0.7f, 0.28f);
		p.doubloonOmbre = build.text("bossDoubloonOmbre", p.obResult, 0.7f, 0.28f);
		p.btOk = build.texture("btOk", root, 0.5f, 0.2f, 0.25f, 0.06f).gameObject;
		return p;
	}

	/// <summary>The canon that fires at the boss: below the screen until it rises to shoot.</summary>
	static canon canon(GameObject explosion)
	{
		canon c = build.add<global::canon>(build.texture("canon", null, 0.5f, -0.1f, 0.15f, 0.1f).gameObject);
		// The canon gets its own audio source and sfxVolume, which is why game() includes its
		// object in listSFX.
		build.audio(c.gameObject);
		build.add<sfxVolume>(c.gameObject);
		c.soundExplosion = build.clip("sound/explosion");
		c.explosion = explosion;
		// Loads the path that canonBall() below is tagged with.
		c.ball = prefab("prefabs/game/canonBall");
		return c;
	}

	[Prefab("prefabs/game/canonBall")]
	public static GameObject canonBall()
	{
		GameObject g = build.texture("canonBall", null, 0, 0, 0.04f, 0.03f).gameObject;
		// smallExplosion reuses the explosion art with the same dieTime of 0.5 as the explosion
		// prefab.
		build.add<global::canonBall>(g).smallExplosion = effect("smallExplosion", "explosion", 0.5f);
		return g;
	}

	/// <summary>A tile: elementScript, its plank child (renamed monkey, bananaGain, dynamite, spray or bonus) and its multiplier text.</summary>
	[Prefab("prefabs/game/element")]
	public static GameObject element()
	{
		GUITexture t = build.texture("element", null, 0, 0, 0.12f, 0.08f);
		elementScript e = build.add<elementScript>(t.gameObject);
		e.bananaTex = build.art("Items/bananaloot");
		// The plank is created under the tile with size 1 by 1.
		build.texture("plank", t.gameObject, 0, 0, 1, 1);
		GUIText multiplier = build.text("multiplier", t.gameObject, 0, 0);
		// The multiplier text starts disabled.
		multiplier.enabled = false;
		e.multiplier = multiplier.gameObject;
		return t.gameObject;
	}

	/// <summary>The "no more moves" message.</summary>
	[Prefab("prefabs/game/nomore")]
	public static GameObject nomore()
	{
		GUIText t = build.text("nomore", null, 0, 0);
		// The nomoremove script gets the ombre text created in the same statement.
		build.add<nomoremove>(t.gameObject).ombre = build.text("ombre", t.gameObject, 0, 0);
		return t.gameObject;
	}

	[Prefab("prefabs/game/monkeyCost")]
	public static GameObject monkeyCost()
	{
		GameObject g = build.text("monkeyCost", null, 0, 0).gameObject;
		build.add<monkeyPrice>(g);
		return g;
	}

	[Prefab("prefabs/game/monkey")]
	public static GameObject monkey()
	{
		GameObject g = build.texture("monkeyBody", null, 0, 0, 0.12f, 0.08f).gameObject;
		chainImage c = build.add<chainImage>(g);
		// All eight animation slots refer to one two-frame array (monkey/monkey0 and
		// monkey/monkey1), so a change to one slot's array changes all of them.
		c.animation1 = c.animation2 = c.animation3 = c.animation4 = c.animation5 = c.animation6 = c.animation7 = c.animation8 = frames("monkey/monkey", 2);
		return g;
	}

	[Prefab("prefabs/game/explosion")]
	public static GameObject explosion() { return effect("explosion", "explosion", 0.5f); }
	[Prefab("prefabs/game/cheeseSmoke")]
	public static GameObject cheeseSmoke() { return effect("cheeseSmoke", "cheeseSmoke", 0.5f); }
	[Prefab("prefabs/game/balloon")]
	public static GameObject balloon() { return build.texture("balloon", null, 0, 0, 0.15f, 0.15f).gameObject; }
	[Prefab("prefabs/game/cheeseGiven")]
	public static GameObject cheeseGiven() { return flying("cheeseGiven"); }
	[Prefab("prefabs/game/bananaGiven")]
	public static GameObject bananaGiven() { return flying("bananaGiven"); }
	[Prefab("prefabs/cheeseGot")]
	public static GameObject cheeseGot() { return flying("cheeseGot"); }

	/// <summary>
	/// Every effect is 0.12 by 0.08, uses art as its texture and gets a dieTimer set to time. Both
	/// explosion and cheeseSmoke pass 0.5.
	/// </summary>
	static GameObject effect(string name, string art, float time)
	{
		GameObject g = build.texture(name, null, 0, 0, 0.12f, 0.08f, art).gameObject;
		build.add<dieTimer>(g).dieTime = time;
		return g;
	}

	static GameObject flying(string name)
	{
		// Flying items are smaller than tiles, at 0.05 by 0.035. cheeseGot's path sits outside
		// prefabs/game.
		GameObject g = build.texture(name, null, 0, 0, 0.05f, 0.035f).gameObject;
		build.add<flyingItem>(g);
		return g;
	}

	/// <summary>The sparkle over a tile, by its shape (elementScript), and over a spray.</summary>
	[Prefab("prefabs/shiny_coconut")]
	public static GameObject shiny_coconut() { return shinyArt("coconut"); }
	[Prefab("prefabs/shiny_diamond")]
	public static GameObject shiny_diamond() { return shinyArt("diamond"); }
	[Prefab("prefabs/shiny_pearl")]
	public static GameObject shiny_pearl() { return shinyArt("pearl"); }
	[Prefab("prefabs/shiny_shell")]
	public static GameObject shiny_shell() { return shinyArt("shell"); }
	[Prefab("prefabs/shiny_starfish")]
	public static GameObject shiny_starfish() { return shinyArt("starfish"); }
	[Prefab("prefabs/shiny_spray")]
	public static GameObject shiny_spray() { return shinyArt("spray"); }
	static GameObject shinyArt(string name)
	{
		// shinyArt("pearl") gives shiny_pearl, animated with the frames shiny/pearl0 to
		// shiny/pearl3.
		GameObject g = build.texture("shiny_" + name, null, 0, 0, 0.12f, 0.08f).gameObject;
		build.add<shiny>(g).listImage = frames("shiny/" + name, 4);
		return g;
	}

	/// <summary>The glitter of a multiplier tile.</summary>
	[Prefab("prefabs/bonusEffect")]
	public static GameObject bonusEffect()
	{
		GameObject g = build.texture("bonusEffect", null, 0, 0, 0.12f, 0.08f).gameObject;
		shinyBomb s = build.add<shinyBomb>(g);
		// Two frames, shiny/bonus0 and shiny/bonus1, with timer set to 0.1.
		s.listAnimation = frames("shiny/bonus", 2);
		s.timer = 0.1f;
		return g;
	}

	[Prefab("prefabs/blastAnimation/armorAnimation")]
	public static GameObject armorAnimation()
	{
		// Bigger than a tile, at 0.25 by 0.16.
		GameObject g = build.texture("armorAnimation", null, 0, 0, 0.25f, 0.16f).gameObject;
		build.add<animationArmor>(g);
		return g;
	}

	/// <summary>The banners of the shuffle (it crosses the screen) and of the paint (paint takes it away).</summary>
	[Prefab("prefabs/blastAnimation/shuffleAnimation")]
	public static GameObject shuffleAnimation()
	{
		// The shuffle and paint banners share the size 0.5 by 0.15 and differ only in name and
		// script.
		GameObject g = build.texture("shuffleAnimation", null, 0, 0, 0.5f, 0.15f).gameObject;
		build.add<animationShuffle>(g);
		return g;
	}
	[Prefab("prefabs/blastAnimation/paintAnimation")]
	public static GameObject paintAnimation()
	{
		GameObject g = build.texture("paintAnimation", null, 0, 0, 0.5f, 0.15f).gameObject;
		build.add<animationPaint>(g);
		return g;
	}

	/// <summary>The boss heads that popupBoss loads by boss id.</summary>
	[Prefab("headBoss/first")]
	public static GameObject headBoss_first() { return head("first"); }
	[Prefab("headBoss/morgan")]
	public static GameObject headBoss_morgan() { return head("morgan"); }
	[Prefab("headBoss/anne")]
	public static GameObject headBoss_anne() { return head("anne"); }
	[Prefab("headBoss/robert")]
	public static GameObject headBoss_robert() { return head("robert"); }
	[Prefab("headBoss/ivory")]
	public static GameObject headBoss_ivory() { return head("ivory"); }
	[Prefab("headBoss/white")]
	public static GameObject headBoss_white() { return head("white"); }
	[Prefab("headBoss/hector")]
	public static GameObject headBoss_hector() { return head("hector"); }
	[Prefab("headBoss/Omalley")]
	public static GameObject headBoss_Omalley() { return head("Omalley"); }
	/// <summary>
	/// head("anne") builds head_anne from the art headBoss/anne. These eight ids are the same as
	/// the monkey_ sound names in fxNames.
	/// </summary>
	static GameObject head(string id) { return build.texture("head_" + id, null, 0, 0, 0.2f, 0.13f, "headBoss/" + id).gameObject; }
}
