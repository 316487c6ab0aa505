/*
 * Builds and tracks the tile board for one level. Awake loads the level's parameters from
 * parameterManager, puts the goal into the field that matches the level type and caches tile
 * textures. customStartMap, createTutoMap and generateArMap fill arMap with cells [color, type,
 * bonus], indexed by row then column, and then start the createMap coroutine. createMap creates
 * one tile per cell, names and tags it "w_h" under gameContainer, and finally calls
 * updateHashGridObject to index those tiles by the same key. On the first build of a level that is
 * not a boss level and not lvl1 or lvl2, createMap shows the level info panel and sets launchable;
 * launchIt later hides the panel and turns moves on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Array = UnityScript.Lang.Array;

public partial class mapGenerator:MonoBehaviour {

	//scene objects and prefabs
	public mainScript main;
	public GameObject element;
	public GameObject explosion;
	public GameObject nomore;
	public GameObject monkeyCost;
	public GameObject balloon;
	public GameObject levelInfo;
	public GameObject fadeBoss;
	public GameObject tapToContinue;
	public GameObject plusLeft;
	public GameObject pointiller;
	public GameObject currentBubble;
	public GUIText txtLevelGoal;
	public GUIText txtGoal;
	public GUIText txtTurn;
	public GUIText txtNbCheese;
	public GUIText txtObCondition;
	public GUIText startText;
	public messageInfo3D scMessage;
	public popupEnd endScreen;
	public popupBattleResult battleResult;
	public ReportHF HFmanager;
	public AudioSource fxPlayer;
	public AudioSource monkeyPlayer;
	public AudioClip[] soundFXlist;
	public AudioClip[] monkeySoundList;
	public AudioClip[] monkeyEatList;
	public GameObject[] monkeyItem;
	public string[] colorName;
	public string[] itemName;
	public int widthMap;
	public int heightMap;
	public float spacingElementX;
	public float spacingElementY;
	public float finalOffsetX;
	public float finalOffsetY;

	/// <summary>
	/// Both managers are found by object name in Awake; if either object is missing from the scene,
	/// Awake throws.
	/// </summary>
	parameterManager paramManager;
	localizationManager locaManager;
	/// <summary>
	/// Appended to "Items" in every texture path, so each resolution loads its textures from its
	/// own folder.
	/// </summary>
	string prefixResolution;

	//the level, from parameterManager.hashLevel
	public string nameLevel;
	public string typeLevel;
	public string map_level;
	public int totalTurn;
	public int nbItemForChain;
	int shapeOrColor;
	int difficulty;
	int nbTurnBeforeDifficultyIncrementation;
	int nbTurnBeforeMonkeyPop;
	int nbMonkeyPerPop;
	int nbTurnBeforeMonkeyPopDecrementation;
	string pointForSkull;
	int multiplier;
	string levelDifficulty;
	string scoreboardGoogle;
	public string currentBossMode;
	public int minChainLength;
	public Array tabBanana;
	int monkeyPoint;
	int monkeyXP;
	int matchXP;

	//goals
	public int totalBananaToCollect;
	public int totalKill;
	public int currentMonkeyKill;
	public int totalChainToDo;
	public int currentChain;
	public int totalTurnToSurvive;
	public int life;
	public int pv = 3;
	public bool objectifCompleted;
	bool bossKilled;
	public int nbBossKill;

	//board
	public Array arMap = new Array();
	public Array arDestroy = new Array();
	public Array arPossibility = new Array();
	/// <summary>
	/// Texture cache filled in Awake and read by createMap and changeGridType; a key missing from
	/// it yields a null texture.
	/// </summary>
	Hashtable obElement = new Hashtable();
	/// <summary>
	/// Rebuilt from scratch by updateHashGridObject after each board is built.
	/// </summary>
	Hashtable hashGridObject = new Hashtable();
	Hashtable itemInChain = new Hashtable();
	/// <summary>
	/// createMap pushes [w, h, 0] for each monkey cell, and clearLevel empties the list.
	/// </summary>
	Array monkeyInGrid = new Array();
	Array addedElements = new Array();
	Array tabAllLengthChainDone = new Array();
	Array arReward = new Array();
	Array arElementParam = new Array();
	Array arItemSpecial = new Array();
	GameObject gameContainer;
	/// <summary>
	/// These are the exclusive upper bounds of the random color and type that generateArMap draws
	/// for each cell.
	/// </summary>
	int colorID;
	int typeID;
	/// <summary>
	/// Stays false for the first build, so its tiles are placed at once; after launch it is true,
	/// so later boards drop in tile by tile.
	/// </summary>
	bool animateGridFall;
	bool firstLaunchDone;
	public bool launchable;
	float startTime;
	bool movePossible;
	public bool endReloadGrid;

	//play state
	public bool move;
	public bool allDisable;
	public bool dead;
	public bool isDead;
	public int turn;
	bool turnIncrease;
	public int nbItemInChain;
	int nbItemInLastChain;
	public bool isSpray;
	bool isMonkey;
	bool isDynamite;
	bool isStole;
	bool stoleBanana;
	bool isBossAction;
	bool isChainCombo;
	bool isAllMonkeyKill;
	bool bossPowerInit;
	bool bossAttackInGrid;
	int nbChainCombo;
	bool comboEnd;
	int comboBonusMultiplier;
	int scoreForThisTurn;
	int bananaForThisTurn;
	public int totalMultiplier;
	bool multiplierInGrid;
	int multiplierPower;
	int xpWin;
	int allCleared;
	public int nbBlastUsedInGame;
	int nbMonkeyKillInGame;
	int totalMonkeyKill;
	int totalGoodChain;
	int totalExcellentChain;
	int totalAmazingChain;
	int totalAhoyChain;
	int bunchForNextScreen;
	public int nbDoublon;
	int currentTurnForDifficulty;

	//monkeys, cheese and special tiles
	public int nbCheese;
	int maxCheese = -1;
	int monkeyOnScreen;
	int bunchOnScreen;
	int sprayOnScreen;
	int dynamiteOnScreen;
	int currentTurnBeforeMonkey;
	int currentTurnForMonkeyDecrementation;
	bool monkeyRepellent;
	bool doubleMonkeyBanana;
	bool cheeseDisable;
	bool dinamyteDisable;
	string enableWildLootCollection = "false";
	int typeCondition;
	int colorCondition;
	int nbForCondition;
	int currentNbForCondition;
	int currentTurnBeforeChangeCondition;
	int turnBeforeChangeCheeseCondition;
	bool cheeseGainThisTurn;
	float chanceToObtainLootForCondition;
	public GUITexture obCondition;

	//power-ups, items, bosses, pirates
	public bool allBlastDisabled;
	public bool inBlast;
	string currentBlastInAction = "";
	public bool ivoryHere;
	bool robertHere;
	int turnInBossMode;
	bool pirateHere;
	bool helpHere;
	bool boatGoBack;
	int currentPirateTurn;

	//tutorial
	public bool modeTutorial;
	public int isTutorial = 1;
	public string currentTutoName = "";
	public string tutoMode = "";
	public bool tutoAction;
	public int autoNextStep;
	public bool onTutoResetChain;
	public Hashtable currentTutoHash;
	Hashtable hashTutorial = new Hashtable();
	Array tutoKillingList;
	int tutoPhase;
	int tutoLength;
	string popupTutoPosition;
	bool monkeyTutoFeed;
	public GameObject popupPause;
	float pauseStart;
	public popupBoss bossPopup;
	public canon bossCanon;
	GameObject bossHead;

	/// <summary>
	/// The level named by PlayerPrefs typeLevel (written by the map's launch) and the parameters
	/// of every level; the goal of the level's type is its goal value.
	/// </summary>
	void Awake(){
		paramManager = (parameterManager)GameObject.Find("parameterManager").GetComponent(typeof(parameterManager));
		locaManager = (localizationManager)GameObject.Find("localizationManager").GetComponent(typeof(localizationManager));
		prefixResolution = GetPrefixResolution.getPrefix();
		nbDoublon = PlayerPrefs.GetInt("doublon");

		// A player who never launched a level from the map (the title's item select) plays the first.
		nameLevel = PlayerPrefs.GetString("typeLevel", "lvl1");
		// An unknown level name gives a null table here, and the reads that follow then throw.
		Hashtable level = (Hashtable)paramManager.hashLevel[nameLevel];
		typeLevel = (string)level["typeLevel"];
		map_level = (string)level["map_level"];
		totalTurn = UnityScript.Lang.UnityBuiltins.parseInt(level["totalTurn"]);
		nbItemForChain = UnityScript.Lang.UnityBuiltins.parseInt(level["nbItemForChain"]);
		shapeOrColor = UnityScript.Lang.UnityBuiltins.parseInt(level["shapeOrColor"]);
		difficulty = UnityScript.Lang.UnityBuiltins.parseInt(level["difficulty"]);
		nbTurnBeforeDifficultyIncrementation = UnityScript.Lang.UnityBuiltins.parseInt(level["nbTurnBeforeDifficultyIncrementation"]);
		nbTurnBeforeMonkeyPop = UnityScript.Lang.UnityBuiltins.parseInt(level["nbTurnBeforeMonkeyPop"]);
		nbMonkeyPerPop = UnityScript.Lang.UnityBuiltins.parseInt(level["nbMonkeyPerPop"]);
		nbTurnBeforeMonkeyPopDecrementation = UnityScript.Lang.UnityBuiltins.parseInt(level["nbTurnBeforeMonkeyPopDecrementation"]);
		nbForCondition = UnityScript.Lang.UnityBuiltins.parseInt(level["nbForCondition"]);
		pointForSkull = (string)level["pointForSkull"];
		multiplier = UnityScript.Lang.UnityBuiltins.parseInt(level["multiplier"]);
		levelDifficulty = (string)level["levelDifficulty"];
		scoreboardGoogle = (string)level["scoreboardGoogle"];
		currentBossMode = (string)level["boss"];
		// The level's tutorial plays until the level is won once.
		if((string)level["tuto"] != "" && PlayerPrefs.GetInt("star_"+nameLevel) == 0)
			loadTutorial((string)level["tuto"]);

		// Only one goal field is set, the one that matches typeLevel; for any other type every
		// goal field stays at 0.
		int goal = UnityScript.Lang.UnityBuiltins.parseInt(level["goal"]);
		if(typeLevel == "collectBanana")
			totalBananaToCollect = goal;
		else if(typeLevel == "monkeyChase")
			totalKill = goal;
		else if(typeLevel == "chain")
			totalChainToDo = goal;
		else if(typeLevel == "survival")
			totalTurnToSurvive = goal;
		else if(typeLevel == "boss")
			life = goal;

		minChainLength = paramManager.minChainLength;
		tabBanana = paramManager.tabBanana;
		monkeyPoint = paramManager.monkeyPoint;
		monkeyXP = paramManager.monkeyXP;
		matchXP = paramManager.matchXP;
		setDifficulty(difficulty);

		// Textures by "type_color", lit ones with "_light"; the special tiles by their name.
		for(int c = 0; c < colorName.Length; c++){
			for(int t = 0; t < itemName.Length; t++){
				string key = itemName[t]+"_"+colorName[c];
				obElement[key] = Resources.Load("Items"+prefixResolution+"/"+key, typeof(Texture2D));
				obElement[key+"_light"] = Resources.Load("Items"+prefixResolution+"/"+key+"_light", typeof(Texture2D));
			}
		}
		// These are keyed by their bare name, the same string itemConversion returns for colors 11
		// to 13, so createMap's lookup finds them.
		string[] specials = {"bananabunch", "dynamite", "spray"};
		for(int s = 0; s < specials.Length; s++){
			obElement[specials[s]] = Resources.Load("Items"+prefixResolution+"/"+specials[s], typeof(Texture2D));
			obElement[specials[s]+"_light"] = Resources.Load("Items"+prefixResolution+"/"+specials[s]+"_light", typeof(Texture2D));
		}
	}

	/// <summary>
	/// Shows the goal on the intro panel and in the game, uncovers the scene and builds the board.
	/// </summary>
	void Start(){
		// "boss" is not in this list, so a boss level leaves txtLevelGoal and txtGoal unchanged.
		string[] types = {"collectBanana", "monkeyChase", "chain", "survival"};
		int[] goals = {totalBananaToCollect, totalKill, totalChainToDo, totalTurnToSurvive};
		for(int i = 0; i < types.Length; i++){
			if(typeLevel == types[i]){
				// localization_47 to 50: the goal of each type, followed by its number.
				txtLevelGoal.text = locaManager.getTextLocalized("localization_"+(47+i))+" "+goals[i];
				txtGoal.text = "0/"+goals[i];
			}
		}
		// A level with no turn limit (0 or less) keeps the text's existing value.
		if(totalTurn > 0)
			txtTurn.text = ""+totalTurn;
		setCheeseCondition();
		GameObject.Find("fondu").SendMessage("fadeOut");
		main.initGame();
		if(typeLevel == "boss")
			initBoss();
	}

	public virtual float[] getSpacingElement (){
		return new float[] {spacingElementX, spacingElementY};
	}

	public virtual GameObject getElement () {
		return element;
	}

	public virtual void setMove (bool b) {
		move = b;
	}

	public virtual void setPirateHere (bool b) {
		pirateHere = b;
		helpHere = false;
	}

	/// <summary>
	/// x is the column and y the row. The cell is read as a "color_type" string and its two indices
	/// are swapped for names, so "2_1" gives [colorName[2], itemName[1]].
	/// </summary>
	public virtual Array getItem (int x, int y){
		Array arColumn = (Array)arMap[y];
		string item = (string)arColumn[x];
		Array arData = new Array();
		arData = item.Split("_"[0]);
		string colorId = (string)arData[0];
		string typeId = (string)arData[1];
		int cID = int.Parse(colorId);
		int tID = int.Parse(typeId);
		arData[0] = colorName[cID];
		arData[1] = itemName[tID];
		return arData;
	}

	/// <summary>
	/// Does the same split as getItem but keeps the raw index strings, so "2_1" gives ["2", "1"];
	/// nothing is written to arMap.
	/// </summary>
	public virtual Array setItem (int x, int y){
		Array arColumn = (Array)arMap[y];
		string item = (string)arColumn[x];
		Array arData = new Array();
		arData = item.Split("_"[0]);
		return arData;
	}

	/// <summary>
	/// A cell [color, type, multiplier] by name: color 10 is a monkey, whose type is its kind
	/// (prefabs/monkey1...), 11 a banana bunch, 12 dynamite, 13 spray, and below 10 the colour and
	/// shape names. The third value is 1 for a tile holding a multiplier, else 0.
	/// </summary>
	public virtual Array itemConversion (Array item){
		int color = Convert.ToInt32(item[0]);
		int type = Convert.ToInt32(item[1]);
		// Any positive multiplier value becomes 1, and zero or a negative value becomes 0.
		int bonus = Convert.ToInt32(item[2]) > 0 ? 1 : 0;
		if(color == 10)
			return new Array("monkey", type, bonus);
		if(color == 11)
			return new Array("bananabunch", "bananabunch", bonus);
		if(color == 12)
			return new Array("dynamite", "dynamite", bonus);
		if(color == 13)
			return new Array("spray", "spray", bonus);
		// Colors 0 to 9 index colorName directly, so an index beyond the array's length throws.
		// Example: [3, 2, 5] gives [colorName[3], itemName[2], 1].
		return new Array(colorName[color], itemName[type], bonus);
	}

	/// <summary>
	/// Only ordinary tiles (color below 10) are touched. When color or type is 0 or more, that part
	/// is written into every such cell and the tile is retextured; for example, color 2 with type
	/// -1 recolors every plain tile and keeps its shape. When both are negative, arMap is instead
	/// brought back in line with each tile's elementScript.getID().
	/// </summary>
	public virtual void changeGridType (int type, int color){
		arDestroy.Clear();
		main.clearData();
		for (int h=0; h < heightMap; h++){
			for (int w=0; w < widthMap; w++){
				int item = (int)((Array)((Array)arMap[h])[w])[0];
				if(item < 10){
					if (color >= 0 || type >= 0){
						if (color >= 0){
							((Array)((Array)arMap[h])[w])[0] = color;
						}
						if (type >= 0){
							((Array)((Array)arMap[h])[w])[1] = type;
						}
						// The tile is found through the "w_h" tag that createMap set; if no tile
						// has that tag, the texture assignment throws.
						GameObject element = GameObject.FindWithTag(w+"_"+h);
						Array arItem = itemConversion(new Array(((Array)((Array)arMap[h])[w])[0],((Array)((Array)arMap[h])[w])[1],((Array)((Array)arMap[h])[w])[2]));
						string strItemToLoad = arItem[1]+"_"+arItem[0];
						Texture2D elementToLoad = (Texture2D)obElement[strItemToLoad];
						element.guiTexture.texture = elementToLoad;
					}
					if (type < 0 && color < 0 && item < 10){
						GameObject element = GameObject.FindWithTag(w+"_"+h);
						elementScript e = element.GetComponent(typeof(elementScript)) as elementScript;
						Array arItem = e.getID();
						// Equals compares the boxed values by value, so only cells whose id really
						// differs are rewritten and retextured.
						if(!Equals(((Array)((Array)arMap[h])[w])[0], arItem[0]) || !Equals(((Array)((Array)arMap[h])[w])[1], arItem[1])){
							((Array)((Array)arMap[h])[w])[0] = arItem[0];
							((Array)((Array)arMap[h])[w])[1] = arItem[1];
							Array arData = itemConversion(new Array(arItem[0],arItem[1],((Array)((Array)arMap[h])[w])[2]));
							string strItemToLoad = arData[1]+"_"+arData[0];
							Texture2D elementToLoad = (Texture2D)obElement[strItemToLoad];
							element.guiTexture.texture = elementToLoad;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Removes the tiles of the board before another is built. They are renamed and untagged
	/// first, so the new board's "w_h" lookups never find them before the end of the frame.
	/// </summary>
	public virtual void clearLevel (){
		GameObject container = GameObject.Find("gameContainer");
		if(container){
			foreach (Transform t in container.transform){
				t.name = "die";
				t.tag = null;
				Destroy(t.gameObject);
			}
		}
		// These counters are incremented by createMap, so they must start at zero before the next
		// board is built.
		monkeyInGrid.Clear();
		monkeyOnScreen = 0;
		bunchOnScreen = 0;
		sprayOnScreen = 0;
		dynamiteOnScreen = 0;
	}

	/// <summary>
	/// Rows are separated by '!' and cells by ',', and each cell is "color_type". For example,
	/// "0_1,10_2!…" puts color 0, type 1 at w 0 and a kind-2 monkey at w 1 of row 0. There must be
	/// at least heightMap rows of widthMap cells each; extra ones are ignored, and the bonus is
	/// always 0.
	/// </summary>
	public virtual GameObject customStartMap (string str){
		arMap.Clear();
		clearLevel();
		Array stage_line = new Array();
		Array stage_column = new Array();
		stage_line = str.Split('!');
		for (int h = 0; h < heightMap; h ++){
			arMap[h] = new Array(widthMap);
			string sc = (string)stage_line[h];
			stage_column = sc.Split(","[0]);
			for (int w = 0; w < widthMap; w ++){
				string s = (string)stage_column[w];
				string[] sItem = s.Split("_"[0]);
				((Array)arMap[h])[w] = new Array(3);
				((Array)((Array)arMap[h])[w])[0] = int.Parse(sItem[0]);
				((Array)((Array)arMap[h])[w])[1] = int.Parse(sItem[1]);
				((Array)((Array)arMap[h])[w])[2] = 0;
			}
		}
		// StartCoroutine runs createMap up to its first yield before returning, and gameContainer
		// is assigned before any yield. The returned object is therefore this board's container,
		// even while tiles are still falling.
		StartCoroutine(createMap());
		return gameContainer;
	}

	/// <summary>
	/// Unlike the other builders, this neither clears arMap nor calls clearLevel first; it
	/// overwrites each cell in place.
	/// </summary>
	public virtual GameObject generateArMap (){
		for (int h = 0; h < heightMap; h++){
			arMap[h] = new Array(widthMap);
			for (int w = 0; w < widthMap; w++){
				int t = UnityEngine.Random.Range(0, 20);
				int color = 0;
				int type = 0;
				// Random.Range with ints excludes the maximum, so with colorID 4 the colors drawn
				// are 0 to 3.
				color = UnityEngine.Random.Range(0, colorID);
				type = UnityEngine.Random.Range(0, typeID);
				((Array)arMap[h])[w] = new Array(3);
				((Array)((Array)arMap[h])[w])[0] = color;
				((Array)((Array)arMap[h])[w])[1] = type;
				((Array)((Array)arMap[h])[w])[2] = 0;
			}
		}
		StartCoroutine(createMap());
		return gameContainer;
	}

	public virtual GameObject createTutoMap (){
		// Phase 2, for example, reads hashTutorial["phase2"].
		currentTutoHash = (Hashtable)hashTutorial["phase" + tutoPhase];
		string str = (string)currentTutoHash["map"];
		// A map string shorter than 3 characters means the phase has no board of its own: null is
		// returned and the current board is kept.
		if(str.Length < 3){
			return null;
		}
		arMap.Clear();
		clearLevel();
		Array stage_line = new Array();
		Array stage_column = new Array();
		stage_line = str.Split('!');
		for (int h = 0; h < heightMap; h ++){
			arMap[h] = new Array(widthMap);
			string sc = (string)stage_line[h];
			stage_column = sc.Split(","[0]);
			for (int w = 0; w < widthMap; w ++){
				string s = (string)stage_column[w];
				string[] sItem = s.Split("_"[0]);
				((Array)arMap[h])[w] = new Array(3);
				((Array)((Array)arMap[h])[w])[0] = int.Parse(sItem[0]);
				((Array)((Array)arMap[h])[w])[1] = int.Parse(sItem[1]);
				((Array)((Array)arMap[h])[w])[2] = 0;
			}
		}
		StartCoroutine(createMap());
		return gameContainer;
	}

	public virtual IEnumerator createMap (){
		Texture2D elementToLoad = null;
		GameObject obToLoad = null;
		if (!GameObject.Find("gameContainer")){
			gameContainer = new GameObject ();
			gameContainer.name = "gameContainer";
		}
		else {
			gameContainer = GameObject.Find("gameContainer");
		}
		// Centers the board horizontally in the 0–1 screen space. With 8 columns at 0.1 spacing,
		// the start is (1 - 0.8) / 2 = 0.1.
		float startPosX = (1 - widthMap * spacingElementX) / 2;
		Vector3 containerPos = gameContainer.transform.position;
		containerPos.x = startPosX;
		gameContainer.transform.position = containerPos;
		float startPosY = .23f;
		containerPos = gameContainer.transform.position;
		containerPos.y = startPosY;
		gameContainer.transform.position = containerPos;
		for (int h=0; h < heightMap; h++){
			for (int w=0; w < widthMap; w++){
				Array item = (Array)((Array)arMap[h])[w];
				Array arItem = itemConversion(item);
				string strItemToLoad = null;
				// Each tile's center is half a spacing in from its cell's edge: w 3 at spacing 0.1
				// gives 0.05 + 0.3 = 0.35.
				float cellX = spacingElementX / 2 + spacingElementX * w;
				float cellY = spacingElementY / 2 + spacingElementY * h;
				switch (((string)arItem[0]))
				{
					case "monkey":
					playSound("monkeyLaugh");
					strItemToLoad = "prefabs/monkey" + arItem[1];
					monkeyInGrid.Push(new Array(w,h,0));
					break;
					case "bananabunch":
					case "dynamite":
					case "spray":
					strItemToLoad = arItem[0] + string.Empty;
					break;
					default:
					strItemToLoad = arItem[1]+"_"+arItem[0];
					break;
				}
				if((string)arItem[0] != "monkey"){
					elementToLoad = (Texture2D)obElement[strItemToLoad];
				}
				else {
					// Monkey kinds are counted from 1, so kind k uses monkeyItem[k - 1]; kind 0
					// would index -1 and throw.
					obToLoad = monkeyItem[(int)arItem[1] - 1];
				}
				// The tile is spawned far outside the 0–1 view and only becomes visible once its
				// local position is set below.
				GameObject ob = (GameObject)Instantiate(element, new Vector3 (1000, 1000, 0), Quaternion.identity);
				if((string)arItem[0] != "monkey" && (string)arItem[0] != "bananabunch" && (string)arItem[0] != "dynamite" && (string)arItem[0] != "spray"){
					// setMyObject, and whoIam while the fall animation is on, are sent only to
					// ordinary tiles. whoIam receives the names together with the raw color and
					// type ids.
					ob.SendMessage("setMyObject", arItem[1]);
					if (animateGridFall){
						Array arDataOb = new Array(arItem[0], arItem[1], item[0], item[1]);
						ob.SendMessage("whoIam", arDataOb);
					}
				}
				// The "w_h" name and tag are the key that changeGridType and updateHashGridObject
				// use with FindWithTag, so a tag must be defined for every cell of the board.
				ob.name = w + "_" + h;
				ob.tag = w + "_" + h;
				if ((string)arItem[0] == "monkey" || (string)arItem[0] == "bananabunch"){
					if((string)arItem[0] == "monkey"){
						// The monkey tile's own texture is made fully transparent; the visible
						// monkey is the child prefab added further down.
						Color monkeyColor = ob.guiTexture.color;
						monkeyColor.a = 0;
						ob.guiTexture.color = monkeyColor;
						monkeyOnScreen++;
						ob.SendMessage("setNeeded", 1);
					}
					else bunchOnScreen++;
					// Each kind renames or hides the tile's "plank" child in its own way; on
					// ordinary tiles without a bonus the plank's texture is simply cleared.
					foreach (Transform t in ob.transform){
						if (t.name == "plank"){
							if ((string)arItem[0] == "bananabunch"){
								t.name = "bananaGain";
								t.guiTexture.texture = null;
							}
							else if ((string)arItem[0] == "monkey") {
								t.name = "monkey";
								t.guiTexture.enabled = false;
							}
						}
					}
				}
				else if ((string)arItem[0] == "dynamite"){
					foreach (Transform t in ob.transform){
						if (t.name == "plank"){
							t.name = "dynamite";
							t.guiTexture.texture = null;
						}
					}
				}
				else if ((string)arItem[0] == "spray"){
					Vector3 posEffect = new Vector3 (1000, 1000, 1);
					GameObject uglyEffect = (GameObject)Instantiate(Resources.Load("prefabs/shiny_spray", typeof(GameObject)), posEffect, Quaternion.identity);
					uglyEffect.transform.parent = ob.transform;
					Vector3 effectPos = uglyEffect.transform.localPosition;
					effectPos.x = 0;
					uglyEffect.transform.localPosition = effectPos;
					effectPos = uglyEffect.transform.localPosition;
					effectPos.y = 0;
					uglyEffect.transform.localPosition = effectPos;
					foreach (Transform t in ob.transform){
						if (t.name == "plank"){
							t.name = "spray";
							t.guiTexture.texture = null;
						}
					}
				}
				else if ((int)arItem[2] == 1){
					Vector3 posShinyEffectBonus = ob.transform.position;
					posShinyEffectBonus.z += 10;
					GameObject shinyEffectBonus = (GameObject)Instantiate(Resources.Load("prefabs/bonusEffect", typeof(GameObject)), posShinyEffectBonus, Quaternion.identity);
					shinyEffectBonus.transform.parent = ob.transform;
					foreach (Transform t in ob.transform){
						if (t.name == "plank"){
							GUITexture bonus = t.guiTexture;
							// Setting a component's name renames its GameObject, so the plank
							// child becomes "bonus".
							bonus.name = "bonus";
							bonus.texture = null;
						}
					}
				}
				else {
					foreach (Transform t in ob.transform){
						if (t.name == "plank"){
							t.guiTexture.texture = null;
						}
					}
				}
				ob.transform.parent = gameContainer.transform;
				if((string)arItem[0] != "monkey"){
					ob.guiTexture.texture = elementToLoad;
					Color obColor = ob.guiTexture.color;
					// Non-monkey tiles start at half opacity.
					obColor.a = 0.5f;
					ob.guiTexture.color = obColor;
				}
				else {
					Vector3 posMonkey = ob.transform.position;
					GameObject typeMonkey = (GameObject)Instantiate(obToLoad, posMonkey, Quaternion.identity);
					typeMonkey.transform.parent = ob.transform;
					typeMonkey.BroadcastMessage("setAnimation", 3);
				}
				Vector3 obPos = ob.transform.localPosition;
				obPos.x = cellX;
				ob.transform.localPosition = obPos;
				// Animated tiles start at local y 1.3 and tween down to their row over 0.3 s, 0.02
				// s apart. An 8 by 8 board takes about 64 × 0.02 + 0.3 ≈ 1.6 s to settle.
				if (animateGridFall){
					obPos = ob.transform.localPosition;
					obPos.y = 1.3f;
					ob.transform.localPosition = obPos;
					iTween.MoveTo(ob, iTween.Hash("y", cellY, "easeType", "linear", "islocal", true, "time", .3f));
					yield return new WaitForSeconds(.02f);
				}
				else {
					obPos = ob.transform.localPosition;
					obPos.y = cellY;
					ob.transform.localPosition = obPos;
				}
			}
		}
		// This runs only after the last tile exists, so every "w_h" key finds its object.
		updateHashGridObject();
		// The first build of most levels waits on the level info panel: launchable and move are
		// set here, and launchIt finishes the start later.
		if(!firstLaunchDone && typeLevel != "boss" && nameLevel != "lvl1" && nameLevel != "lvl2"){
			iTween.FadeTo(fadeBoss, iTween.Hash("alpha", .3f, "easeType", "linear", "time", .2f));
			iTween.MoveTo(levelInfo, iTween.Hash("y", .5f, "easeType", "EaseOutBounce", "time", 1f));
			yield return new WaitForSeconds(.5f);
			firstLaunchDone = true;
			move = true;
			launchable = true;
		}
		else {
			startTime = Time.time;
			// The tutorial coroutine starts only at phase 0, and not for the "boss" tutorial.
			if (modeTutorial  && tutoPhase == 0){
				tutoLength = hashTutorial.Count;
				if(currentTutoName != "boss")StartCoroutine(tutorial(string.Empty));
			}
			if(!modeTutorial){
				animateGridFall = true;
				// Boss levels and a board with allDisable set keep move false here.
				if(!allDisable && typeLevel != "boss")move = true;
			}
		}
	}

	/// <summary>
	/// Moves stay off while the level info panel slides out; the 0.3 s wait matches the length of
	/// that tween.
	/// </summary>
	public virtual IEnumerator launchIt(){
		move = false;
		iTween.Stop(levelInfo);
		iTween.FadeTo(fadeBoss, iTween.Hash("alpha", 0, "easeType", "linear", "time", .2f));
		iTween.MoveTo(levelInfo, iTween.Hash("y", 1.5f, "easeType", "linear", "time", .3f));
		yield return new WaitForSeconds(.3f);
		startTime = Time.time;
		if (modeTutorial  && tutoPhase == 0){
			tutoLength = hashTutorial.Count;
			if(currentTutoName != "boss")StartCoroutine(tutorial(string.Empty));
		}
		if(!modeTutorial){
			animateGridFall = true;
			if(!allDisable && typeLevel != "boss")move = true;
		}
		// Cleared so that the launch happens only once.
		launchable = false;
	}

	public virtual void updateHashGridObject (){
		// Hashtable.Add throws on a key that already exists, so the old entries must be removed
		// before rebuilding; a tag with no live object stores null.
		hashGridObject.Clear();
		for (int h=0; h < heightMap; h++){
			for (int w=0; w < widthMap; w++){
				GameObject element = GameObject.FindWithTag(w+"_"+h);
				hashGridObject.Add(w+"_"+h, element);
			}
		}
	}
}
