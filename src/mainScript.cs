/*
 * Runs the player side of a tile-linking board round. Each frame it reads pointer input and turns
 * a drag across the grid into a chain of tiles, drawn as line segments. It hands each step to
 * generatorScript, which checks, scores and removes the tiles. Awake reads the owned power-ups and
 * their cooldown tables from parameterManager, and Start fills the two stored item slots and
 * zeroes the counters. gameContainer and spacingElement are set only by initGame, so it must run
 * before any drag is processed. Buttons are pressed on mouse down through flags and act on release
 * through buttonAnimation, and cooldowns advance per turn in updateCoolDown, either on one shared
 * counter or on three separate ones.
 */
using UnityEngine;
using System;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;


/// <summary>
/// Holds the whole round state as fields shared between Update, the coroutines and the public
/// methods that generatorScript calls, so most fields are reset both in clearData and at the end of
/// clearAction.
/// </summary>
[Serializable]
public class mainScript : MonoBehaviour
{
	/// <summary>
	/// Board logic object that almost every action goes through: chain checks, tile removal,
	/// sounds, tutorial steps and pause popups.
	/// </summary>
	public mapGenerator generatorScript;
	/// <summary>
	/// Found by object name in Awake; it supplies the go-back delay, the cooldown tables per level
	/// and the armor durations.
	/// </summary>
	parameterManager paramManager;
	
	public Material lineMaterial;
	public Material longLineMaterial;
	public Material lineMaterialSpray;
	public ParticleEmitter particleGold;
	
	/// <summary>
	/// Set on a press while an auto tutorial waits for a tap; the matching release clears it and
	/// advances the tutorial.
	/// </summary>
	bool onTap;
	public GameObject BTtapToContinue;
	public bool tapPossible;
	
	public GameObject btClosePause;
	public GameObject btMenuPause;
	public GameObject btHelpPause;
	public GameObject btReplayPause;
	public bool onHelp;
	
	public GameObject btPause;
	public GUITexture cheeseCloche;
	public GameObject bulleCloche;
	public GameObject bulleAide;
	public GameObject cheeseSmoke;
	/// <summary>
	/// bulleClocheHere and bulleAideHere keep the two speech bubbles from showing together, since
	/// each bubble coroutine waits while the other flag is true.
	/// </summary>
	bool bulleClocheHere;
	bool bulleAideHere;
	bool onCloche;
	
	/// <summary>
	/// Press flags: a button's flag is set on mouse down over it, and on release the pause,
	/// power-up and pause-menu buttons act only if their flag is set, so a drag that ends on a
	/// button does not trigger it.
	/// </summary>
	bool onBuy1;
	bool onBuy2;
	bool onBuy3;
	bool onPause;
	bool onClosePause;
	bool onMenuPause;
	bool onHelpPause;
	bool onReplayPause;
	bool onYES;
	bool onNO;
	
	Vector3 initSizeBtBuy;
	Vector3 initSizeBtHelp;
	Vector3 initSizeBtMenu;
	Vector3 initSizeBtYesNo;
	Vector3 initSizeBtPause;
	Vector3 initSizeBtClosePause;
	
	/// <summary>
	/// Material given to new straight segments; changeLineColor swaps it and clearLine puts
	/// lineMaterial back for the next chain.
	/// </summary>
	Material currentLineMaterial;
	
	Array arSelectedItem = new Array();
	/// <summary>
	/// Two boxed floats, the width and height of one grid cell in gameContainer's local units, used
	/// to turn a touch point into a cell index.
	/// </summary>
	Array spacingElement;
	/// <summary>
	/// Last grid cell handled during the drag; (-1,-1) means none, so the first cell touched always
	/// counts as a change.
	/// </summary>
	public Vector2 oldCoord = new Vector2(-1,-1);
	/// <summary>
	/// (-10,-10) means no chain has been started in this drag; the first accepted cell writes its
	/// coordinates here.
	/// </summary>
	Vector2 slideOrigine = new Vector2(-10,-10);
	GameObject obLineRenderer;
	/// <summary>
	/// Parent object, also looked up by the name "containerLineRenderer", that holds one child per
	/// drawn segment, so destroying it removes the whole line.
	/// </summary>
	GameObject containerLineRenderer;
	/// <summary>
	/// End point of the last drawn segment, where the next segment starts.
	/// </summary>
	Vector3 lastVector;
	/// <summary>
	/// True from a press on the board until the chain is resolved; only then does Update map the
	/// pointer to cells.
	/// </summary>
	public bool slide;
	bool move = true;
	/// <summary>
	/// Banana total shown in UIbanana; setBananaText counts the display up to it.
	/// </summary>
	public int banana;
	int bananaStack;
	/// <summary>
	/// Number of bunch tiles in the current chain; setBananaStack adds 50 bananas for each.
	/// </summary>
	int totalBananaBunch;
	/// <summary>
	/// After each update of the form totalBanana += bananaStack - totalBanana, this simply equals
	/// bananaStack.
	/// </summary>
	public int totalBanana = 0;
	int life = 3;
	public GameObject txtBanana;
	public GameObject UIbanana;
	
	GameObject obTxtBanana;
	public GameObject txtScore;
	public int score;
	
	public int elementScore = 10;
	
	GameObject gameContainer;
	GameObject element;
	
	LineRenderer lineRenderer;
	/// <summary>
	/// Is 0 before the chain's first point and 1 afterwards; drawLine only stores a point at 0 and
	/// draws a segment at 1.
	/// </summary>
	int lineLength = 0;
	
	/// <summary>
	/// Marker placed on the current cell; it is hidden by parking it at (100,100,100).
	/// </summary>
	public GameObject circle;
	
	int gainBanana;
	public int bonusBanana = 0;
	
	public GameObject cheeseGiven;
	public GameObject bananaGiven;
	public GameObject obBananaGain;
	
	public Transform bananaIcon;
	
	/// <summary>
	/// Largest viewport distance from a cell's center at which the touch still selects it, so
	/// brushing a cell's corner does not add it.
	/// </summary>
	public float elementDiameter;
	
	/// <summary>
	/// These three flags and lastBananaGain record what the most recently added tile gave the
	/// chain, so stepping back one tile undoes exactly that.
	/// </summary>
	bool lastIsAspray = false;
	bool lastIsBonus = false;
	bool lastIsBananabunch = false;
	int lastBananaGain;
	
	/// <summary>
	/// Makes the end-of-round branch of Update run clearAction only once.
	/// </summary>
	bool sceneCleared;
	
	public GUITexture btOption1;
	public GUITexture btOption2;
	/// <summary>
	/// Item strings read from PlayerPrefs in the form "name|number|type"; an empty string means the
	/// slot is empty.
	/// </summary>
	string option1;
	string option2;
	public Texture2D emptyOption;
	/// <summary>
	/// 0 when no slot is pressed, otherwise 1 or 2 for the slot pressed on mouse down.
	/// </summary>
	int onOption;
	bool onLifeSaver;
	public GameObject lifeSaver;
	public int divideBananaNumber;
	
	/// <summary>
	/// Inserted into the resource path of item pictures so the textures match the screen
	/// resolution.
	/// </summary>
	string prefixResolution;
	bool option1Usable;
	bool option2Usable;
	int powerCharm1;
	int powerCharm2;
	
	int powerBlast1;
	int powerBlast2;
	int disabledOption;
	
	public GameObject help;
	
	public GameObject btBuySaverPause;
	
	bool sureToQuit;
	public GameObject popSure;
	public GameObject btYES;
	public GameObject btNO;
	
	/// <summary>
	/// Set by check(); the next frame spent on the same cell reruns checkAround once and clears it.
	/// </summary>
	bool reCheckAround;
	bool multiplierInChain;
	int totalMultiplier;
	int lastMultiplier;

	//blasts
	
	public GameObject btPaint;
	bool onPaint;
	public GameObject btShuffle;
	bool onShuffle;
	public GameObject btArmor;
	bool onArmor;
	
	/// <summary>
	/// Owned level of each power-up, used to index the parameterManager tables; it stays 0 when the
	/// PlayerPrefs key is missing.
	/// </summary>
	int levelPaint;
	int levelShuffle;
	int levelArmor;
	
	/// <summary>
	/// True when the power-up was never bought (no PlayerPrefs key); its group is moved off screen
	/// and it can't be pressed or charged.
	/// </summary>
	public bool levelPaintDisable;
	public bool levelShuffleDisable;
	public bool levelArmorDisable;
	
	/// <summary>
	/// Turns needed to fill each cooldown bar, read from the table at the owned level.
	/// </summary>
	int totalTurnPaint;
	int totalTurnShuffle;
	int totalTurnArmor;
	
	/// <summary>
	/// Shared turn counter used only when coolDownLinked is true.
	/// </summary>
	int currentTurnForCoolDown = 100;
	
	/// <summary>
	/// Separate counters used when cooldowns are independent; Awake sets each to its total so the
	/// power-ups start charged.
	/// </summary>
	int currentTurnForCoolDownPaint = 100;
	int currentTurnForCoolDownShuffle = 100;
	int currentTurnForCoolDownArmor = 100;
	
	public GameObject coolDownPaint;
	public GameObject coolDownShuffle;
	public GameObject coolDownArmor;
	public GameObject fondCooldownShuffle;
	public GameObject fondCooldownPaint;
	public GameObject fondCooldownArmor;
	
	/// <summary>
	/// Ready flags: set when a counter reaches its total, cleared when the power-up is used or
	/// drained by anneMalusCoolDown.
	/// </summary>
	public bool paintEnable = true;
	public bool shuffleEnable = true;
	public bool armorEnable = true;
	
	public GUITexture gfxShuffle;
	public GUITexture gfxArmor;
	public GUITexture gfxPaint;
	
	/// <summary>
	/// Equal to 1/total, so counter * ratio gives the bar's y scale from 0 to 1; for example a
	/// total of 5 and a counter of 2 give 0.4.
	/// </summary>
	float ratioScaleCoolDownPaint;
	float ratioScaleCoolDownShuffle;
	float ratioScaleCoolDownArmor;
	
	/// <summary>
	/// Seconds the pointer must rest on an earlier chain tile before the chain is cut back to it;
	/// Awake replaces the 1-second default with paramManager.goBackTime.
	/// </summary>
	float timerForFastBack = 1f;
	/// <summary>
	/// Time.time at which the current wait for a cutback began.
	/// </summary>
	float initTimerForFastBack;
	/// <summary>
	/// True while earlier segments blink and a cutback is pending.
	/// </summary>
	bool fastBack;
	
	/// <summary>
	/// Index in generatorScript's destroy list of the tile that started the blink; -1 means none,
	/// and keeping it stops the same tile from restarting the blink.
	/// </summary>
	int prevIdFastBack = -1;
	
	bool fastBackValidate; //click validate fast back
	
	int currentTurnArmor;
	/// <summary>
	/// Turns of invulnerability left; updateArmorBlast counts it down and shows it on the heart.
	/// </summary>
	int totalTurnLeftArmor;
	public GameObject armorHearth;
	public GUIText armorHearthTxt;
	public GUIText armorHearthTxtOmbre;
	public bool invulnerable;
	GameObject cheeseGot;
	
	/// <summary>
	/// Segments blinking for a pending cutback; clearFadeLine stops them, restores full alpha and
	/// empties the list.
	/// </summary>
	public Array lineFaded = new Array();
	
	/*
	 * FOR CHAIN ONLY
	*/
	bool coolDownLinked;
	/// <summary>
	/// In "chain" levels this is true while the chain is long enough to have the gold line, so the
	/// gold sound and particles start only when the threshold is first crossed.
	/// </summary>
	bool chainColored;
	public bool pauseOpen;
	bool inAnimation; //a button's press animation runs
	public string currentScreen = "";

	/// <summary>
	/// Prepares the round before Start: it removes any leftover music object, hides the help and
	/// quit popups, and sets each power-up's level, cooldown length and starting charge.
	/// </summary>
	public virtual void Awake(){
		//On supprime la music
		GameObject music = GameObject.Find("music");
		// An object named "music" left from an earlier scene is destroyed here.
		if(music)
			Destroy(music);
		help.SetActiveRecursively(false);
		popSure.SetActiveRecursively(false);
		//On recupere les objets
		paramManager = (parameterManager)GameObject.Find("parameterManager").GetComponent(typeof(parameterManager)); 
		// Must run after paramManager is found; the null-check is not done, so a missing
		// parameterManager object stops Awake here.
		timerForFastBack = paramManager.goBackTime;
		if(paramManager.blastCoolDownLinked == "true")
			coolDownLinked = true;
		
		// A missing key means the power-up is not owned, so it is disabled and its group is moved
		// to viewport y 100, far above the visible 0 to 1 range.
		if(!PlayerPrefs.HasKey("shuffle")){
			levelShuffleDisable = true;
			shuffleEnable = false;
			
			// The whole group is moved through the bar's parent, which takes the button and
			// background with it.
			Vector3 groupPosition = coolDownShuffle.transform.parent.gameObject.transform.position;
			groupPosition.y = 100f;
			coolDownShuffle.transform.parent.gameObject.transform.position = groupPosition;
		}else{
			// Owned: the level is read and the bar is set to full height, matching the charged
			// start below.
			levelShuffle = PlayerPrefs.GetInt("shuffle");
			Vector3 newScale2 = coolDownShuffle.transform.localScale;
			newScale2.y = 1;
			coolDownShuffle.transform.localScale = newScale2;
			gfxShuffle.enabled = true;
		}
		
		if(!PlayerPrefs.HasKey("paint")){
			levelPaintDisable = true;
			paintEnable = false;
			
			Vector3 groupPosition = coolDownPaint.transform.parent.gameObject.transform.position;
			groupPosition.y = 100f;
			coolDownPaint.transform.parent.gameObject.transform.position = groupPosition;
			
		}else{
			levelPaint = PlayerPrefs.GetInt("paint");
			Vector3 newScale1 = coolDownPaint.transform.localScale;
			newScale1.y = 1;
			coolDownPaint.transform.localScale = newScale1;
			gfxPaint.enabled = true;
		}
		
		if(!PlayerPrefs.HasKey("armor")){
			levelArmorDisable = true;
			armorEnable = false;
			
			Vector3 groupPosition = coolDownArmor.transform.parent.gameObject.transform.position;
			groupPosition.y = 100f;
			coolDownArmor.transform.parent.gameObject.transform.position = groupPosition;
		}else{
			levelArmor = PlayerPrefs.GetInt("armor");
			Vector3 newScale3 = coolDownArmor.transform.localScale;
			newScale3.y = 1;
			coolDownArmor.transform.localScale = newScale3;
			gfxArmor.enabled = true;
		}
		
		// Unowned power-ups keep level 0, so these lookups always use a valid index even for items
		// that are hidden.
		totalTurnPaint = (int)paramManager.tabPaintCoolDown[levelPaint];
		totalTurnShuffle = (int)paramManager.tabShuffleCoolDown[levelShuffle];
		totalTurnArmor = (int)paramManager.tabArmorCoolDown[levelArmor];
		
		// The ratios turn a turn count into a bar height; a table entry of 4 gives 0.25 per turn.
		ratioScaleCoolDownPaint = 1f/totalTurnPaint;
		ratioScaleCoolDownShuffle = 1f/totalTurnShuffle;
		ratioScaleCoolDownArmor = 1f/totalTurnArmor;
		
		// Full bars and their backgrounds fade out, because a ready power-up shows only its
		// button.
		iTween.FadeTo(fondCooldownPaint, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.3f));
		iTween.FadeTo(coolDownPaint, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.3f));
		
		iTween.FadeTo(fondCooldownShuffle, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.3f));
		iTween.FadeTo(coolDownShuffle, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.3f));
		
		iTween.FadeTo(fondCooldownArmor, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.3f));
		iTween.FadeTo(coolDownArmor, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.3f));
		
		// The counters start at their totals, matching the enable flags' true defaults, so owned
		// power-ups are usable from the first move.
		currentTurnForCoolDownPaint = totalTurnPaint;
		currentTurnForCoolDownShuffle = totalTurnShuffle;
		currentTurnForCoolDownArmor = totalTurnArmor;

		// Prefab spawned by getAcheese.
		cheeseGot = Resources.Load("prefabs/cheeseGot", typeof( GameObject )) as GameObject;
		
	}

	public virtual void Start()
	{
		// The prefix selects the resolution folder of the item pictures loaded below.
		prefixResolution = GetPrefixResolution.getPrefix();
		
		// Both slots start transparent and empty; only a stored item with three or more fields
		// makes them visible.
		Color colorOption1 = btOption1.color;
		colorOption1.a = 0;
		btOption1.color = colorOption1;
		btOption1.texture = null;
		
		Color colorOption2 = btOption2.color;
		colorOption2.a = 0;
		btOption2.color = colorOption2;
		btOption2.texture = null;
		
		
		// Initial button scales recorded once at start.
		initSizeBtHelp = btHelpPause.transform.localScale;
		initSizeBtMenu = btMenuPause.transform.localScale;
		initSizeBtYesNo = btNO.transform.localScale;
		initSizeBtPause = btPause.transform.localScale;
		initSizeBtClosePause = btClosePause.transform.localScale;
		
		// PlayerPrefs.GetString gives "" for a missing key, which splits into one element and
		// fails the length test below, leaving the slot empty.
		option1 = PlayerPrefs.GetString("option1");
		option2 = PlayerPrefs.GetString("option2");
		
		// "|"[0] is the character '|', the separator between name, number and type.
		Array ar1 = option1.Split("|"[0]);
		Array ar2 = option2.Split("|"[0]); 
		
		// An item chosen before the round ("name|number|type") shows its picture in its slot; its
		// number (a charm's level) is its power.
		if(ar1.length > 2){
			powerBlast1 = UnityBuiltins.parseInt(ar1[1]);
			colorOption1.a = 0.5f;
			btOption1.color = colorOption1;
			// The first field names the texture: "items" + prefix + "/shopItem/item_" + name, at
			// half alpha.
			btOption1.texture = Resources.Load("items"+prefixResolution+"/shopItem/item_"+ar1[0], typeof(Texture2D)) as Texture2D;
		}
		if(ar2.length > 2){
			powerBlast2 = UnityBuiltins.parseInt(ar2[1]);
			colorOption2.a = 0.5f;
			btOption2.color = colorOption2;
			btOption2.texture = Resources.Load("items"+prefixResolution+"/shopItem/item_"+ar2[0], typeof(Texture2D)) as Texture2D;
		}
		
		currentLineMaterial = lineMaterial;
		
		// UIbanana and txtScore each have child shadow texts that must always show the same number
		// as the parent; setBananaText parses this "0" later.
		UIbanana.guiText.text = "0";
		
		foreach(Transform ombre in UIbanana.transform){
			ombre.guiText.text = "0";
		}
		
		txtScore.guiText.text = "0";
		
		foreach(Transform ombre in txtScore.transform){
			ombre.guiText.text = "0";
		}
		
		// The armor heart stays hidden until armorBlast shows it.
		armorHearth.SetActiveRecursively(false);
	}

	/// <summary>
	/// Called once per turn; while invulnerable it counts down and hides the heart at zero. With 3
	/// turns left, three calls show "2", then "1", then turn invulnerability off.
	/// </summary>
	public virtual void updateArmorBlast(){
		if(this.invulnerable){
			this.totalTurnLeftArmor--;
			if(this.totalTurnLeftArmor <= 0){
				this.invulnerable = false;
				this.armorHearth.SetActiveRecursively(false);
			}else{
				this.armorHearthTxt.text = this.totalTurnLeftArmor + "";
				this.armorHearthTxtOmbre.text = this.armorHearthTxt.text;
			}
		}
	}

	/// <summary>
	/// Plays only the armor effect at screen center and its sound; invulnerability itself is set by
	/// armorBlast, not here.
	/// </summary>
	public virtual void showArmor(){
		GameObject fx = Instantiate(Resources.Load("prefabs/blastAnimation/armorAnimation", typeof(GameObject)), new Vector3(0.5f,0.5f,0), Quaternion.identity) as GameObject;
		generatorScript.playSound("blast_heart");
	}

	/// <summary>
	/// Makes the player invulnerable for the number of turns given by the armor level and shows the
	/// count on the heart.
	/// </summary>
	public virtual void armorBlast(){
		invulnerable = true;
		
		// Counts the use in generatorScript's per-game total of power-ups used.
		generatorScript.nbBlastUsedInGame += 1;
		
		armorHearth.SetActiveRecursively(true);
		
		// Only levels 0 to 2 have a duration; any other level leaves totalTurnLeftArmor at its
		// previous value.
		if(levelArmor == 0){
			totalTurnLeftArmor = (int)paramManager.tabArmorDuration[0];
		}else if(levelArmor == 1){
			totalTurnLeftArmor = (int)paramManager.tabArmorDuration[1];
		}else if(levelArmor == 2){
			totalTurnLeftArmor = (int)paramManager.tabArmorDuration[2];
		}
		armorHearthTxt.text = totalTurnLeftArmor + "";
		armorHearthTxtOmbre.text = armorHearthTxt.text;
		
	}

	/// <summary>
	/// Empties one power-up's bar after it is used with independent cooldowns: it disables it,
	/// zeroes its counter and dims its bar, background and button. A string other than "paint",
	/// "shuffle" or "armor" does nothing.
	/// </summary>
	public virtual void resetABlast(string s){
		if(s == "paint"){
			paintEnable = false;
			currentTurnForCoolDownPaint = 0;
			Vector3 newScale = coolDownPaint.transform.localScale;
			newScale.y = 0;
			coolDownPaint.transform.localScale = newScale;
			
			iTween.FadeTo(fondCooldownPaint, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
			iTween.FadeTo(coolDownPaint, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
			iTween.FadeTo(btPaint, iTween.Hash("alpha", 0.3f, "easeType", "EaseOutSine", "time", 0.2f));
		}else if(s == "shuffle"){
			shuffleEnable = false;
			currentTurnForCoolDownShuffle = 0;
			Vector3 newScale = coolDownShuffle.transform.localScale;
			newScale.y = 0;
			coolDownShuffle.transform.localScale = newScale;
			
			iTween.FadeTo(fondCooldownShuffle, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
			iTween.FadeTo(coolDownShuffle, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
			iTween.FadeTo(btShuffle, iTween.Hash("alpha", 0.3f, "easeType", "EaseOutSine", "time", 0.2f));
		}else if(s == "armor"){
			armorEnable = false;
			currentTurnForCoolDownArmor = 0;
			Vector3 newScale = coolDownArmor.transform.localScale;
			newScale.y = 0;
			coolDownArmor.transform.localScale = newScale;
			
			iTween.FadeTo(fondCooldownArmor, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
			iTween.FadeTo(coolDownArmor, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
			iTween.FadeTo(btArmor, iTween.Hash("alpha", 0.3f, "easeType", "EaseOutSine", "time", 0.2f));
		}
	}

	/// <summary>
	/// Drains 3 turns of charge from one randomly chosen owned power-up that has at least 3,
	/// shrinks its bar and plays the attack effect on its button. For example, with paint at 5 and
	/// shuffle at 2, only paint qualifies and drops to 2.
	/// </summary>
	public virtual void anneMalusCoolDown(){
		Array tab = new Array();
		
		// Linked cooldowns share one counter: each power-up's charge is read from it here, and
		// the malus is written back to it below.
		if(coolDownLinked){
			currentTurnForCoolDownPaint = Mathf.Min(currentTurnForCoolDown, totalTurnPaint);
			currentTurnForCoolDownShuffle = Mathf.Min(currentTurnForCoolDown, totalTurnShuffle);
			currentTurnForCoolDownArmor = Mathf.Min(currentTurnForCoolDown, totalTurnArmor);
		}

		// The threshold of 3 keeps every counter from going below zero after the subtraction.
		if(!levelPaintDisable && currentTurnForCoolDownPaint >= 3)
			tab.Push("paint");
		if(!levelShuffleDisable && currentTurnForCoolDownShuffle >= 3)
			tab.Push("shuffle");
		if(!levelArmorDisable && currentTurnForCoolDownArmor >= 3)
			tab.Push("armor");

		// When no power-up has 3 turns of charge, nothing happens.
		if(tab.length > 0){
			int rand;
			if(tab.length == 1)
				rand = 0;
			else
				rand = UnityEngine.Random.Range(0, tab.length);
			
			string target = tab[rand] as string;
			
			Vector3 pos = new Vector3();
			
			if(target == "paint"){
				currentTurnForCoolDownPaint -= 3;
				// With linked cooldowns the drained value becomes the shared counter, which lowers
				// all three power-ups at once on the next update.
				if(coolDownLinked)
					currentTurnForCoolDown = currentTurnForCoolDownPaint;
				// Losing charge always makes the power-up unusable until updateCoolDown refills
				// it.
				paintEnable = false;
				float newValue = currentTurnForCoolDownPaint * ratioScaleCoolDownPaint;
				
				iTween.FadeTo(fondCooldownPaint, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
				iTween.FadeTo(coolDownPaint, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
				iTween.FadeTo(btPaint, iTween.Hash("alpha", 0.3f, "easeType", "EaseOutSine", "time", 0.2f));
				
				iTween.ScaleTo(coolDownPaint, iTween.Hash("y", newValue, "easeType", "EaseOutSine", "time", 0.3f));
				
				// The effect appears just above the drained button.
				pos = btPaint.transform.position;
				pos.y = pos.y + 0.01f;
				generatorScript.fx_bossAttack(pos);
				
			}else if(target == "shuffle"){
				currentTurnForCoolDownShuffle -= 3;
				if(coolDownLinked)
					currentTurnForCoolDown = currentTurnForCoolDownShuffle;
				shuffleEnable = false;
				float newValue = currentTurnForCoolDownShuffle * ratioScaleCoolDownShuffle;
				
				iTween.FadeTo(fondCooldownShuffle, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
				iTween.FadeTo(coolDownShuffle, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
				iTween.FadeTo(btShuffle, iTween.Hash("alpha", 0.3f, "easeType", "EaseOutSine", "time", 0.2f));
				
				iTween.ScaleTo(coolDownShuffle, iTween.Hash("y", newValue, "easeType", "EaseOutSine", "time", 0.3f));
				
				pos = btShuffle.transform.position;
				pos.y = pos.y + 0.01f;
				generatorScript.fx_bossAttack(pos);
				
			}else if(target == "armor"){
				currentTurnForCoolDownArmor -= 3;
				if(coolDownLinked)
					currentTurnForCoolDown = currentTurnForCoolDownArmor;
				armorEnable = false;
				float newValue = currentTurnForCoolDownArmor * ratioScaleCoolDownArmor;
				
				iTween.FadeTo(fondCooldownArmor, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
				iTween.FadeTo(coolDownArmor, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
				iTween.FadeTo(btArmor, iTween.Hash("alpha", 0.3f, "easeType", "EaseOutSine", "time", 0.2f));
				
				iTween.ScaleTo(coolDownArmor, iTween.Hash("y", newValue, "easeType", "EaseOutSine", "time", 0.3f));
				
				pos = btArmor.transform.position;
				pos.y = pos.y + 0.01f;
				generatorScript.fx_bossAttack(pos);
			}
		}
	}

	/// <summary>
	/// Used after any power-up in linked mode: every power-up goes to zero charge and is disabled,
	/// and all bars snap to zero height without a tween.
	/// </summary>
	public virtual void resetAllBlast(){
		if(coolDownLinked){
			currentTurnForCoolDown = 0;
		}else{
			currentTurnForCoolDownPaint = 0;
			currentTurnForCoolDownShuffle = 0;
			currentTurnForCoolDownArmor = 0;
		}

		paintEnable = false;
		shuffleEnable = false;
		armorEnable = false;
		
		Vector3 newScale = coolDownArmor.transform.localScale;
		newScale.y = 0;
		coolDownArmor.transform.localScale = newScale;
		
		Vector3 newScale2 = coolDownShuffle.transform.localScale;
		newScale2.y = 0;
		coolDownShuffle.transform.localScale = newScale2;
		
		Vector3 newScale1 = coolDownPaint.transform.localScale;
		newScale1.y = 0;
		coolDownPaint.transform.localScale = newScale1;
	}

	/// <summary>
	/// Called once per turn to advance the cooldowns and update the bars; it does nothing while
	/// generatorScript.allBlastDisabled is set.
	/// </summary>
	public virtual void updateCoolDown(){
		if(this.generatorScript.allBlastDisabled)
			return;
		
		if(this.coolDownLinked){//generic coolDown
			// The shared counter grows without a cap, and only the bar height is clamped to 1.
			// With totals of 4 for paint and 6 for shuffle, at 4 turns paint is ready while
			// shuffle's bar shows 4/6, about 0.67.
			currentTurnForCoolDown ++;
			
			if(!levelPaintDisable){
				float newValue = currentTurnForCoolDown * ratioScaleCoolDownPaint;
				
				// Reaching the total makes the power-up ready: its bar and background fade out and
				// its button returns to half alpha.
				if(currentTurnForCoolDown >= totalTurnPaint){
					newValue = 1;
					paintEnable = true;
					
					iTween.FadeTo(fondCooldownPaint, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.2f));
					iTween.FadeTo(coolDownPaint, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.2f));
					iTween.FadeTo(btPaint, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
				}		
				iTween.ScaleTo(coolDownPaint, iTween.Hash("y", newValue, "easeType", "EaseOutSine", "time", 0.3f));
			}
			
			if(!levelShuffleDisable){
				float newValue = currentTurnForCoolDown * ratioScaleCoolDownShuffle;
				
				if(currentTurnForCoolDown >= totalTurnShuffle){
					newValue = 1;
					shuffleEnable = true;
					
					iTween.FadeTo(fondCooldownShuffle, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.2f));
					iTween.FadeTo(coolDownShuffle, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.2f));
					iTween.FadeTo(btShuffle, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
				}
				
				iTween.ScaleTo(coolDownShuffle, iTween.Hash("y", newValue, "easeType", "EaseOutSine", "time", 0.3f));
			}
			
			if(!levelArmorDisable){
				float newValue = currentTurnForCoolDown * ratioScaleCoolDownArmor;
				
				if(currentTurnForCoolDown >= totalTurnArmor){
					newValue = 1;
					armorEnable = true;
					
					iTween.FadeTo(fondCooldownArmor, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.2f));
					iTween.FadeTo(coolDownArmor, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.2f));
					iTween.FadeTo(btArmor, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
				}
				iTween.ScaleTo(coolDownArmor, iTween.Hash("y", newValue, "easeType", "EaseOutSine", "time", 0.3f));
			}
			
		}else{//independant coolDown

			// Independent counters stop at their totals, so a power-up that is full stays exactly
			// full.
			if(currentTurnForCoolDownPaint < totalTurnPaint)
				currentTurnForCoolDownPaint ++;
			if(currentTurnForCoolDownShuffle < totalTurnShuffle)
				currentTurnForCoolDownShuffle ++;
			if(currentTurnForCoolDownArmor < totalTurnArmor)
				currentTurnForCoolDownArmor ++;
			
			if(!levelPaintDisable){
				float newValuePaint = currentTurnForCoolDownPaint * ratioScaleCoolDownPaint;
				
				if(currentTurnForCoolDownPaint >= totalTurnPaint){
					newValuePaint = 1;
					paintEnable = true;
					
					iTween.FadeTo(fondCooldownPaint, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.2f));
					iTween.FadeTo(coolDownPaint, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.2f));
					iTween.FadeTo(btPaint, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
				}
				
				iTween.ScaleTo(coolDownPaint, iTween.Hash("y", newValuePaint, "easeType", "EaseOutSine", "time", 0.3f));
			}
			
			if(!levelShuffleDisable){
				float newValueShuffle = currentTurnForCoolDownShuffle * ratioScaleCoolDownShuffle;
				
				if(currentTurnForCoolDownShuffle >= totalTurnShuffle){
					newValueShuffle = 1;
					shuffleEnable = true;
					
					iTween.FadeTo(fondCooldownShuffle, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.2f));
					iTween.FadeTo(coolDownShuffle, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.2f));
					iTween.FadeTo(btShuffle, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
				}
				
				iTween.ScaleTo(coolDownShuffle, iTween.Hash("y", newValueShuffle, "easeType", "EaseOutSine", "time", 0.3f));
			}
			
			if(!levelArmorDisable){
				float newValueArmor = currentTurnForCoolDownArmor * ratioScaleCoolDownArmor;
				
				if(currentTurnForCoolDownArmor >= totalTurnArmor){
					newValueArmor = 1;
					armorEnable = true;
					
					iTween.FadeTo(fondCooldownArmor, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.2f));
					iTween.FadeTo(coolDownArmor, iTween.Hash("alpha", 0, "easeType", "EaseOutSine", "time", 0.2f));
					iTween.FadeTo(btArmor, iTween.Hash("alpha", 0.5f, "easeType", "EaseOutSine", "time", 0.2f));
				}
				
				iTween.ScaleTo(coolDownArmor, iTween.Hash("y", newValueArmor, "easeType", "EaseOutSine", "time", 0.3f));
			}
		}
	}

	/// <summary>
	/// Builds the board through generatorScript and keeps the container and cell size that Update
	/// needs to map touches to cells.
	/// </summary>
	public virtual void initGame(){
		//Creation du plateau
		element = this.generatorScript.getElement();
		
		string mapTuto2 = "";
		// In a tutorial the current step's hash may hold its own map string.
		if(this.generatorScript.modeTutorial){
			mapTuto2 = (this.generatorScript.currentTutoHash["map"] as string);
		}
		
		// A level map string longer than 4 characters means a custom layout; in a tutorial the
		// step's map is used when it has more than one character, and an empty one falls back to a
		// generated board.
		if(this.generatorScript.map_level.Length > 4){
			if(!this.generatorScript.modeTutorial)
				gameContainer = this.generatorScript.customStartMap(this.generatorScript.map_level);
			else if(this.generatorScript.modeTutorial && mapTuto2.Length > 1)
				gameContainer = this.generatorScript.customStartMap(mapTuto2);
			else if(this.generatorScript.modeTutorial && mapTuto2.Length < 1)
				gameContainer = this.generatorScript.generateArMap();
		}
		else
			gameContainer = this.generatorScript.generateArMap();
		
		//Calcul de la taille d'un element
		spacingElement = this.generatorScript.getSpacingElement();
		
		// The component on this object is kept here, but drawLine creates its own renderer on each
		// segment.
		lineRenderer = (LineRenderer) this.GetComponent(typeof(LineRenderer)); 
	}

	/// <summary>
	/// Resets the drag and chain state without resolving the chain: it hides the banana label and
	/// marker and clears the possibility list.
	/// </summary>
	public virtual void clearData(){
		if(obTxtBanana){
			// The label object is reused for every chain, so it is hidden by moving it to x -100
			// rather than destroyed.
			Vector3 pos = obTxtBanana.transform.position;
			pos.x = -100;
			obTxtBanana.transform.position = pos;
			obTxtBanana = null;
		}
			
		circle.transform.position = new Vector3(100,100,100);
		
		// The line is cleared only when generatorScript.isTutorial is non-zero.
		if(this.generatorScript.isTutorial != 0)
			this.clearLine();
		
		slide = false;
		slideOrigine = new Vector2(-10,-10);
		this.generatorScript.arPossibility.Clear();
		
		lineLength = 0;
		totalBananaBunch = 0;
		totalMultiplier = 0;
		gainBanana = 0;
		chainColored = false;
		this.generatorScript.isSpray = false;
		
		multiplierInChain = false;
		lastIsAspray = false;
		
		oldCoord.x = -1;
		oldCoord.y = -1;
		
		prevIdFastBack = -1;
	}

	/// <summary>
	/// Ends the current chain: it hides the line and marker, awards bananas, passes the multiplier,
	/// waits for generatorScript to remove the tiles and then resets every chain field.
	/// </summary>
	public virtual IEnumerator clearAction(){
		//ON efface les tutoriaux
		bool tutoDone = true;
		// In a manual tutorial step the chain counts only if the step is complete, and only then
		// is the guide arrow removed.
		if(generatorScript.modeTutorial && generatorScript.tutoMode == "manuel"){
			tutoDone = generatorScript.checkIfTutoComplete();
			if(tutoDone){
				GameObject arrow1 = GameObject.Find("arrow");	
				if(arrow1)
					Destroy(arrow1);
			}
		}
		
		
		
		//On met les variables en place pour l'animation de suppression
		circle.transform.position = new Vector3(100,100,100);
		clearLine();
		
		// setBananaStack in kill mode awards the chain's bananas; the position argument is not
		// used in that mode.
		if(tutoDone)
			setBananaStack(new Vector3(-10,-10,-10), true);
		else if(obTxtBanana){
			Vector3 pos = obTxtBanana.transform.position;
			pos.x = -100;
			obTxtBanana.transform.position = pos;
			obTxtBanana = null;
		}

		//On envoye le score de cette chaine au GenratorScript pour calcul
		if(generatorScript.nbItemInChain >= 3){
			if(totalMultiplier > 0){
				generatorScript.totalMultiplier = totalMultiplier;
			}
		}

		// Waiting here makes the reset below happen after the removal finishes; a chain with no
		// items is skipped unless a completed manual tutorial step needs the removal step.
		if(generatorScript.nbItemInChain > 0 || (generatorScript.modeTutorial && generatorScript.tutoMode == "manuel" && tutoDone == true))
			yield return StartCoroutine(generatorScript.destroyItem());
		
		//On remet les variables en place
		slide = false;
		slideOrigine = new Vector2(-10,-10);
		totalMultiplier = 0;
		lineLength = 0;
		totalBananaBunch = 0;
		gainBanana = 0;
		chainColored = false;
		multiplierInChain = false;
		this.generatorScript.isSpray = false;
		lastIsAspray = false;
		
		
		oldCoord.x = -1;
		oldCoord.y = -1;
		
		prevIdFastBack = -1;
		
		//on efface la liste des possibilités
		generatorScript.clearPossibility();
		particleGold.emit = false;
		
	}

	/*
	 * disable un des deux boutons BUY 
	 */
	public virtual void disableOptionButton(int id){}

	public virtual void enableOptionButton(){}

	/// <summary>
	/// Shows the cloche bubble for 1.5 seconds once the help bubble is gone. It pops in with an
	/// elastic scale at y 0.12 and is then moved to y -0.4, off screen. The caller sets
	/// bulleClocheHere, and this coroutine clears it.
	/// </summary>
	public virtual IEnumerator showBulleCloche(){
		while(bulleAideHere)
			yield return null;
		
		Vector3 initSizeBulle = bulleCloche.transform.localScale;
		bulleCloche.transform.localScale = Vector3.zero;
		Vector3 posBulle = bulleCloche.transform.position;
		posBulle.y = 0.12f;
		bulleCloche.transform.position = posBulle;
		iTween.ScaleTo(bulleCloche, iTween.Hash("x", initSizeBulle.x, "y", initSizeBulle.y, "easeType", "EaseOutElastic", "time", 0.8f));
		
		yield return new WaitForSeconds(1.5f);
		posBulle = bulleCloche.transform.position;
		posBulle.y = -0.4f;
		bulleCloche.transform.position = posBulle;
		
		
		bulleClocheHere = false;
	}

	/// <summary>
	/// Same as the cloche bubble but for the help bubble: it sets its own flag, stays for 2.5
	/// seconds, and waits while the cloche bubble shows.
	/// </summary>
	public virtual IEnumerator showBulleAide(){
		while(bulleClocheHere)
			yield return null;
		
		bulleAideHere = true;
		
		Vector3 initSizeBulle = bulleAide.transform.localScale;
		bulleAide.transform.localScale = Vector3.zero;
		Vector3 posBulle = bulleAide.transform.position;
		posBulle.y = 0.009f;
		bulleAide.transform.position = posBulle;
		iTween.ScaleTo(bulleAide, iTween.Hash("x", initSizeBulle.x, "y", initSizeBulle.y, "easeType", "EaseOutElastic", "time", 0.8f));
		
		yield return new WaitForSeconds(2.5f);
		
		posBulle = bulleAide.transform.position;
		posBulle.y = -0.4f;
		bulleAide.transform.position = posBulle;
		
		bulleAideHere = false;
	}

	/// <summary>
	/// Runs every frame: it dims the pause button when input is blocked, dispatches presses and
	/// releases to buttons, and while dragging maps the pointer to grid cells to extend, shorten or
	/// cut back the chain.
	/// </summary>
	public virtual void Update(){
		// The 0.4 alpha threshold makes each branch run only when the state changes: 0.3 means
		// blocked and 0.5 means usable.
		if ((btPause.guiTexture.color.a > 0.4f) && !pauseOpen && (generatorScript.dead || generatorScript.allDisable || inAnimation)) {
			Color colorPause = btPause.guiTexture.color;
			colorPause.a = 0.3f;
			btPause.guiTexture.color = colorPause;
		} else if ((btPause.guiTexture.color.a < 0.4f) && !generatorScript.dead && !generatorScript.allDisable && !inAnimation) {
			Color colorPause = btPause.guiTexture.color;
			colorPause.a = 0.5f;
			btPause.guiTexture.color = colorPause;
		}
		
		
		// Input is handled only while the player is alive, input is not disabled and no button
		// press animation is running.
		if(!this.generatorScript.dead && !generatorScript.allDisable && !inAnimation){
			if(generatorScript.move){
				// The Escape key opens pause the same way the pause button does;
				// generatorScript.isDead = true then keeps presses from starting a chain.
				if(Input.GetKeyDown(KeyCode.Escape) && !pauseOpen ){
					generatorScript.playSound("click");
					generatorScript.isDead = true;
					pauseOpen = true;
					
					StartCoroutine(buttonAnimation(btPause));
					return;
				}
				
				
				//On click on regarde l'element que l'on touche
				if(Input.GetMouseButtonDown(0)){
					if(generatorScript.onTutoResetChain){
						return;
					}
					
					// When something can be launched, the release calls launchIt instead of
					// handling a chain.
					if(generatorScript.launchable){
						return;
					}
					
					// While an auto tutorial waits, the first press anywhere is recorded for the
					// release, and other presses outside the tap-to-continue button are ignored.
					if(tapPossible && generatorScript.modeTutorial && !generatorScript.tutoAction && generatorScript.tutoMode == "auto" && generatorScript.autoNextStep != 1 && !onTap){
						onTap = true;
						return;
					}else if(!BTtapToContinue.guiTexture.HitTest(Input.mousePosition) && generatorScript.modeTutorial && !generatorScript.tutoAction && generatorScript.tutoMode == "auto" && generatorScript.autoNextStep != 1)
						return;
					
					// The cloche reacts only outside tutorials and when the player holds cheese.
					if(cheeseCloche.HitTest(Input.mousePosition) && !onCloche && generatorScript.nbCheese > 0 && !generatorScript.modeTutorial){
						onCloche = true;
						return;
					}
					
					// The item slots accept presses only when generatorScript.isTutorial is 1 and
					// no power-up is in progress.
					if(btOption1.HitTest(Input.mousePosition) && generatorScript.isTutorial == 1 && !generatorScript.inBlast){
						onOption = 1;
						return;
					}else if(btOption2.HitTest(Input.mousePosition) && generatorScript.isTutorial == 1 && !generatorScript.inBlast){
						onOption = 2;
						return;
					}
					
					if(btPause.guiTexture.HitTest(Input.mousePosition) && !onPause && !pauseOpen){
						onPause = true;
						return;
					}
					
					if(btClosePause.guiTexture.HitTest(Input.mousePosition) && !onClosePause && !sureToQuit){
						onClosePause = true;
						return;
					}
					
					if(btMenuPause.guiTexture.HitTest(Input.mousePosition) && !onMenuPause && !sureToQuit){
						onMenuPause = true;
						return;
					}
					
					if(btReplayPause.guiTexture.HitTest(Input.mousePosition) && !onReplayPause && !sureToQuit){
						onReplayPause = true;
						return;
					}
					
					if(btHelpPause.guiTexture.HitTest(Input.mousePosition) && !onHelpPause && !sureToQuit){
						onHelpPause = true;
						return;
					}
					
					// A power-up can be pressed only when it is owned and ready, with no pause,
					// help or quit popup open; in a tutorial only during the "blast" step.
					if(btShuffle.guiTexture.HitTest(Input.mousePosition) && !pauseOpen && !onHelpPause && !sureToQuit && !onShuffle && shuffleEnable && !levelShuffleDisable){
						if((!generatorScript.modeTutorial || generatorScript.currentTutoName == "blast")){
							onShuffle = true;
							return;
						}
					}
					
					if(btPaint.guiTexture.HitTest(Input.mousePosition) && !pauseOpen && !onHelpPause && !sureToQuit && !onPaint && paintEnable && !levelPaintDisable){
						if(!generatorScript.modeTutorial || generatorScript.currentTutoName == "blast"){
							onPaint = true;
							return;
						}
					}
					
					if(btArmor.guiTexture.HitTest(Input.mousePosition) && !pauseOpen && !onHelpPause && !sureToQuit && !onArmor && armorEnable && !levelArmorDisable){
						if(!generatorScript.modeTutorial || generatorScript.currentTutoName == "blast"){
							onArmor = true;
							return;
						}
					}

					if(btYES.guiTexture.HitTest(Input.mousePosition) && !onYES){
						onYES = true;
						return;
					}
					
					if(btNO.guiTexture.HitTest(Input.mousePosition) && !onNO){
						onNO = true;
						return;
					}
					
					// During the manual "blast" tutorial step before autoNextStep advances, the
					// board ignores presses so only the power-up buttons work.
					if(generatorScript.modeTutorial && generatorScript.tutoMode == "manuel" && generatorScript.autoNextStep == 0 && generatorScript.currentTutoName == "blast")
						return;
					
					if(generatorScript.isDead)
						return;						
					
					// A press on the board starts a drag; any leftover line container is destroyed
					// so the new chain gets a fresh parent.
					slide = true;
					
					//Si container que l'on supprime pas
					GameObject lineExist = GameObject.Find("containerLineRenderer");
					
					if(lineExist){
						Destroy(containerLineRenderer);
						clearLine();
					}
						
					containerLineRenderer = new GameObject();			
					containerLineRenderer.name = "containerLineRenderer";
				}else if(Input.GetMouseButtonUp(0)){ 
					// The release after a tutorial chain reset removes the tutorial animation and
					// advances to the next step.
					if(generatorScript.onTutoResetChain){
						GameObject animTuto = GameObject.Find("TUTO_ANIMATION");	
						Destroy(animTuto);
						
						generatorScript.onTutoResetChain = false;
						StartCoroutine_Auto(generatorScript.tutoNextStep());
						return;
					}
					
					
					if(generatorScript.launchable){
						StartCoroutine_Auto(generatorScript.launchIt());
						return;
					}
					
					// Completes the tap recorded on press: it clears any line, plays the sound and
					// advances the auto tutorial, so a tap is needed for each step.
					if(tapPossible && generatorScript.modeTutorial && !generatorScript.tutoAction && generatorScript.tutoMode == "auto" && generatorScript.autoNextStep != 1 && onTap){
						generatorScript.playSound("touchScreen");
						GameObject lineExist = GameObject.Find("containerLineRenderer");
						
						if(lineExist){
							Destroy(containerLineRenderer);
							clearLine();
						}
						lineLength = 0;
						
						
						onTap = false;
						tapPossible = false;
						StartCoroutine_Auto(generatorScript.tutoNextStep());
						return;
					}
					
					// Shows the cloche bubble only if it is not already showing.
					if(cheeseCloche.HitTest(Input.mousePosition) && !bulleClocheHere && !generatorScript.modeTutorial && onCloche && generatorScript.nbCheese > 0){
						StartCoroutine(showBulleCloche());
						bulleClocheHere = true;
						onCloche = false;
						return;
					}
					
					if(onOption != 0){
						// The stored option is used only once the tutorial of the title's shop (the
						// item select) is done, and then it is cleared so it cannot be used again.
						if(btOption1.HitTest(Input.mousePosition) && onOption == 1 && PlayerPrefs.GetInt("tutoItemSelect") == 1){
							// Length greater than 1 means the slot still holds an item; after use
							// the slot and its stored value are emptied.
							if(option1.Length > 1){
								generatorScript.itemUsed(option1, powerBlast1);
								option1 = "";
								PlayerPrefs.SetString("option1", "");
								Color colorOption1 = btOption1.color;
								colorOption1.a = 0;
								btOption1.color = colorOption1;
								btOption1.texture = null;
																
								Vector3 posPlusLeft = generatorScript.plusLeft.transform.position;
								posPlusLeft.x = 0.914f;
								generatorScript.plusLeft.transform.position = posPlusLeft;
							}
							return;
						}else if(btOption2.HitTest(Input.mousePosition) && onOption == 2 && PlayerPrefs.GetInt("tutoItemSelect") == 1){
							if(option2.Length > 1){
								generatorScript.itemUsed(option2, powerBlast2);
								option2 = "";
								PlayerPrefs.SetString("option2", "");
								Color colorOption2 = btOption2.color;
								colorOption2.a = 0;
								btOption2.color = colorOption2;
								btOption2.texture = null;
							}
							return;
						}
						onOption = 0;
					}
					
					
					// Releasing on the pause button opens pause exactly as the Escape key does.
					if(btPause.guiTexture.HitTest(Input.mousePosition) && onPause && !pauseOpen){
						generatorScript.playSound("click");
						onPause = false;
						pauseOpen = true;
						generatorScript.isDead = true;
						StartCoroutine(buttonAnimation(btPause));
						return;
					}
					
					// The power-up's effect runs inside buttonAnimation, which dispatches by the
					// button object's name once the press animation ends.
					if(btShuffle.guiTexture.HitTest(Input.mousePosition) && onShuffle){
						onShuffle = false;
						generatorScript.playSound("click");
						StartCoroutine(buttonAnimation(btShuffle));
						return;
					}
					
					if(btPaint.guiTexture.HitTest(Input.mousePosition) && onPaint){
						onPaint = false;
						generatorScript.playSound("click");
						StartCoroutine(buttonAnimation(btPaint));
						return;
					}
					
					if(btArmor.guiTexture.HitTest(Input.mousePosition) && onArmor){
						onArmor = false;
						generatorScript.playSound("click");
						StartCoroutine(buttonAnimation(btArmor));
						return;
					}
					
					if(btClosePause.guiTexture.HitTest(Input.mousePosition) && onClosePause && !onHelp){
						onClosePause = false;
						
						generatorScript.playSound("closePopup");
						
						StartCoroutine(buttonAnimation(btClosePause));
						return;
					}
					
					// Setting sureToQuit blocks the other pause-menu buttons on press until
					// choosing NO closes the confirm popup.
					if(btMenuPause.guiTexture.HitTest(Input.mousePosition) && onMenuPause && !onHelp){
						generatorScript.playSound("click");
						onMenuPause = false;
						
						sureToQuit = true;
						StartCoroutine(buttonAnimation(btMenuPause));
						return;
					}
					
					if(btReplayPause.guiTexture.HitTest(Input.mousePosition) && onReplayPause && !onHelp){
						generatorScript.playSound("click");
						onReplayPause = false;
						StartCoroutine(buttonAnimation(btReplayPause));
						return;
					}

					// Help is activated here and slid in by helpScreen after the press animation.
					if(btHelpPause.guiTexture.HitTest(Input.mousePosition) && onHelpPause && !onHelp){
						generatorScript.playSound("click");
						help.SetActiveRecursively(true);
						onHelp = true;
						StartCoroutine(buttonAnimation(btHelpPause));
						return;
					}
					
					
					// YES and NO act on any release over them.
					if(btYES.guiTexture.HitTest(Input.mousePosition)){
						generatorScript.playSound("confirmButton");
						onYES = false;
						StartCoroutine(buttonAnimation(btYES));
						return;
					}
					
					if(btNO.guiTexture.HitTest(Input.mousePosition)){
						generatorScript.playSound("cancelButton");
						onNO = false;
						StartCoroutine(buttonAnimation(btNO));
						return;
					}
					
					// A release anywhere else cancels any pending cutback and resolves the chain,
					// except when dead or in the "blast" tutorial step.
					fastBack = false;
					
					if(generatorScript.isDead || generatorScript.currentTutoName == "blast")
						return;
					
					StartCoroutine(clearAction());
				}
			}
				
			
			// While pause is open the drag is frozen but not cancelled.
			if(pauseOpen)
				return;
			
			// Maps the pointer to a cell: the viewport point goes into gameContainer's local space
			// and is divided by the cell size. For example, x 0.35 with a width of 0.1 gives
			// column 3. The cast truncates toward zero, and the result is clamped to the map.
			if(slide){
				
				Vector2 touchPointViewport = Camera.main.ScreenToViewportPoint (Input.mousePosition);
				Vector2 localPos = gameContainer.transform.InverseTransformPoint(touchPointViewport);
				float widthE = (float)spacingElement[0];
				float heightE = (float)spacingElement[1];
				int xx = (int)(localPos.x/widthE);
				int yy = (int)(localPos.y/heightE);
				if(xx < 0 )
					xx = 0;
				else if( xx >= generatorScript.widthMap)
					xx = generatorScript.widthMap - 1;
				
				if(yy < 0 )
					yy = 0;
				else if(yy >= generatorScript.heightMap)
					yy = generatorScript.heightMap - 1;
			
				// Work is done only when the pointer enters a new cell; staying in the same cell
				// goes to the else branch below.
				if(xx != oldCoord.x || yy != oldCoord.y){
					// Cells are found by their object name "x_y", so every tile must keep that
					// name.
					GameObject ob = GameObject.Find(xx + "_" + yy);
					
					// Missing cells, and cells whose alpha lies strictly between 0.2 and 0.4, are
					// skipped without updating oldCoord, so the test repeats on each frame spent
					// there.
					if(!ob || (ob.guiTexture.color.a < 0.4f && ob.guiTexture.color.a > 0.2f)){
						return;
					}
					
					float distanceToNearestElement = Vector2.Distance(ob.transform.position, touchPointViewport);
					//check pour poucher si c'est un nouveau container et demander au generatorScript d'envoyer les elements en possibilité
					
					int needBanana = 0;
					bool bananaGain = false;
					bool drawDynamite = false;
					bool espray = false;
					bool onBonus = false;
					int isBonus = 0;
					
					if(ob){
						//On boucle sur les elements dans le Prefab element pour savoir si c'est un singe
						elementScript eScript = (elementScript) ob.GetComponent(typeof(elementScript));

						// The tile's kind comes from its child object names: "monkey" costs
						// cheese, "bananaGain" is a bunch, "spray" recolors the line, "bonus" adds
						// a multiplier. The values come from its elementScript.
						foreach(Transform transItem in ob.transform){
							if(transItem.name == "monkey")
								needBanana = eScript.bananaNeeded;
							else if(transItem.name == "bananaGain"){
								gainBanana = eScript.bananaNeeded;
								bananaGain = true;
							}else if(transItem.name == "dynamite"){
								drawDynamite = true;
							}else if(transItem.name == "spray"){
								espray = true;
							}else if(transItem.name == "bonus"){
								//BONUS
								isBonus = eScript.bonusPower;
								onBonus = true;
							}
						}
					}else{// le oldCoord est trop loin
						oldCoord.x = xx;
						oldCoord.y = yy;
						return;
					}
					
					
					// The pointer must be within elementDiameter of the cell's center, which helps
					// on diagonals where it crosses neighbouring cells.
					if(distanceToNearestElement <= elementDiameter){
						
						// World position on the camera's near plane, used as the line point.
						Vector3 pos = Camera.main.ViewportToWorldPoint(new Vector3(ob.transform.position.x,ob.transform.position.y, Camera.main.nearClipPlane));
						
						// The first accepted cell of the drag starts the chain.
						if(slideOrigine == new Vector2(-10,-10)){		
							// A monkey tile as the first cell costs cheese: with enough cheese,
							// giveCheese pays and stops the drag; otherwise the price is shown as
							// refused and the monkey plays animation 5. slideOrigine is set either
							// way, so this cell is not treated as a chain start again.
							if(needBanana > 0){
								Vector3 costPosition = ob.transform.position;
								costPosition.z = 800;
								costPosition.y = costPosition.y + 0.09f;
								GameObject monkeyCost;
								monkeyPrice monkeyCostScript;
								if(generatorScript.nbCheese >= needBanana){
									monkeyCost = Instantiate(generatorScript.monkeyCost, costPosition, Quaternion.identity) as GameObject;
									monkeyCostScript = (monkeyPrice) monkeyCost.GetComponent(typeof(monkeyPrice));
									StartCoroutine(monkeyCostScript.init(needBanana, true));
									StartCoroutine(giveCheese(needBanana, ob, xx, yy));
								}else{
									monkeyCost = Instantiate(generatorScript.monkeyCost, costPosition, Quaternion.identity) as GameObject;
									monkeyCostScript = (monkeyPrice) monkeyCost.GetComponent(typeof(monkeyPrice));
									StartCoroutine(monkeyCostScript.init(needBanana, false));
									generatorScript.playSound("connectCancel");
									ob.BroadcastMessage("setAnimation", 5);
								}
								
								slideOrigine = new Vector2(xx,yy);
							}else{
								
								circle.transform.position = new Vector3(ob.transform.position.x,ob.transform.position.y,20);
								
								slideOrigine = new Vector2(xx,yy);
								
								
								
								drawLine(pos);
								StartCoroutine(generatorScript.checkAround(new Vector2(xx,yy), true));
								
								oldCoord.x = xx;
								oldCoord.y = yy;
								
								if(bananaGain){
									totalBananaBunch ++;
								}else if(espray){
									generatorScript.isSpray = true;
									changeLineColor(lineMaterialSpray);
									lastIsAspray = true;
								}else if(onBonus){
									totalMultiplier += isBonus;
									lastMultiplier = isBonus;
								}
								
								// The stack value returned for the added tile becomes totalBanana
								// through the next line.
								bananaStack = generatorScript.itemToDestroy(new int[]{xx, yy});
								totalBanana += bananaStack - totalBanana;
							}
						}else if(generatorScript.checkIfPossible(new Vector2(xx,yy))){
							
							prevIdFastBack = -1;
							
							// Moving forward cancels any pending cutback and restores the blinking
							// segments.
							if(lineFaded.length > 0)
								clearFadeLine();
							fastBack = false;
							
							// The new tile becomes the last one, so the record of the previous
							// tile's contributions is cleared before it is filled again.
							lastIsBonus = false;
							lastIsAspray = false;
							lastIsBananabunch = false;
							
							circle.transform.position = new Vector3(ob.transform.position.x,ob.transform.position.y,20);
							
							bananaStack = generatorScript.itemToDestroy(new int[]{xx, yy});
							
							
							if(bananaGain){
								totalBananaBunch ++;
								lastIsBananabunch = true;
							}else{
								gainBanana = 0;
							}
							
							if(espray){
								generatorScript.isSpray = true;
								changeLineColor(lineMaterialSpray);
								lastIsAspray = true;
							}else if(onBonus){
								totalMultiplier += isBonus;
								lastMultiplier = isBonus;
								lastIsBonus = true;
								
							}
							
							totalBanana += bananaStack - totalBanana;
							
							drawLine(pos);
							StartCoroutine(generatorScript.checkAround(new Vector2(xx,yy), true));
							
							oldCoord.x = xx;
							oldCoord.y = yy;
							// From 3 tiles on, the banana label follows the pointer.
							if(generatorScript.nbItemInChain >= 3){
								setBananaStack(touchPointViewport, false);
							}
								
							// In "chain" levels the line turns gold once the chain reaches
							// nbItemForChain; the sound and particles play only when it first
							// crosses.
							if(generatorScript.nbItemInChain >= generatorScript.nbItemForChain && generatorScript.typeLevel == "chain"){
								changeLineColor(lineMaterialSpray);
								if(!chainColored){
									generatorScript.playSound("goldIn");
									particleGold.emit = true;
								}
									
								
								chainColored = true;
							}
								
						}else{// return en arriere, pas possible ou coup précédent
							// Not a forward step: with more than one tile it is either a step back
							// onto the previous tile or a start of a cutback.
							if(generatorScript.nbItemInChain > 1){
								// Stepping back onto the previous tile removes the last segment,
								// which is found by its name built from the chain length, and
								// undoes the last tile's spray, bunch and bonus.
								if(generatorScript.checkIfLastDestroy(xx, yy)){
									prevIdFastBack = -1;
									
									clearFadeLine();
									fastBack = false;
									
									circle.transform.position = new Vector3(ob.transform.position.x,ob.transform.position.y,20);
									StartCoroutine(generatorScript.checkAround(new Vector2(xx,yy), true));
									
									oldCoord.x = xx;
									oldCoord.y = yy;
									
									GameObject deletedLine = GameObject.Find("lineRenderer"+ generatorScript.nbItemInChain);
									Destroy(deletedLine);
									
									// lineLength drops from 1 to 0, so the drawLine call below
									// only stores this tile as the start point of the next
									// segment.
									lineLength--;
									
									drawLine(pos);
									
									totalBanana --;
									
									//CHECK AGAIN IF THERES IS A SPRAY
									if(lastIsAspray){
										generatorScript.isSpray = false;
										changeLineColor(lineMaterial);
										lastIsAspray = false;
									}
									
									if(lastIsBananabunch){
										totalBananaBunch --;
										lastIsBananabunch = false;
										lastBananaGain = 0;
									}
									
									if(lastIsBonus){
										totalMultiplier -= lastMultiplier;
										lastMultiplier = 0;
										lastIsBonus = false;
									}
									
									// The flags are rebuilt from the tile that is now last, so a
									// second step back can undo it too.
									foreach(Transform transItem in ob.transform){
										if(transItem.name == "spray"){
											lastIsAspray = true;
											generatorScript.isSpray = true;
											changeLineColor(lineMaterialSpray);
										}else if(transItem.name == "bonus"){
											//BONUS
											lastIsBonus = true;
											lastMultiplier = isBonus;
										}else if(transItem.name == "bananaGain"){
											lastIsBananabunch = true;
										}
									}
									
									bananaStack = generatorScript.nbItemInChain;
								}else{
									// Otherwise the pointer is on an older chain tile, which
									// starts or moves the blinking for a cutback.
									StartCoroutine(checkForFastBack(xx, yy));
								}
							}
							
							if(fastBack){
								// Resting on the earlier tile for timerForFastBack seconds cuts
								// the chain back to it. With a 1-second delay, a wait from 3.2 s
								// ends at 4.2 s. updateArDestroy trims the chain and returns the
								// number of bunch tiles removed.
								if(Time.time - initTimerForFastBack >= timerForFastBack){
									int totalBanBunch = generatorScript.updateArDestroy(prevIdFastBack);
									lineFaded.Clear();
									// Resetting lineLength makes the line restart at this tile,
									// and slideOrigine moves here as the chain's new anchor.
									lineLength = 0;
									
									fastBackValidate = true;
									slideOrigine = new Vector2(xx,yy);
									
									oldCoord.x = xx;
									oldCoord.y = yy;
									
									Vector3 pos1 = Camera.main.ViewportToWorldPoint(new Vector3(ob.transform.position.x,ob.transform.position.y, Camera.main.nearClipPlane));
									drawLine(pos1);
									StartCoroutine(generatorScript.checkAround(new Vector2(xx,yy), true));
									
									circle.transform.position = new Vector3(ob.transform.position.x,ob.transform.position.y,20);
									
									//Pour gerer les banana bunch (faute de temps)
									totalBananaBunch -= totalBanBunch;
									// The bunch count is kept from going below zero after the
									// removed bunches are subtracted.
									if(totalBananaBunch < 0)
										totalBananaBunch = 0;
									
									prevIdFastBack = -1;
									fastBack = false;
								}else{
									
									// Moving onto a tile outside the chain cancels the cutback;
									// coming back onto the last tile also cancels it, and any
									// other chain tile moves the blink to that tile.
									int isInDestroyList = generatorScript.checkIfInDestroyListWithID(xx, yy);
									if(isInDestroyList < 0){
																				
										clearFadeLine();
										
										initTimerForFastBack = Time.time;
										prevIdFastBack = -1;
										fastBack = false;
									}else if(xx == oldCoord.x && yy == oldCoord.y){
										//ON CLICK EN MODE FASTBACK DANS L'AUTRE SENS
										clearFadeLine();
										initTimerForFastBack = Time.time;
										prevIdFastBack = -1;
										fastBack = false;
									}else{
										//delayed fast back
										StartCoroutine(checkForFastBack(xx, yy));
									}
								}
							}
							
							
							// In "chain" levels the line loses its gold color and the particles
							// stop once the chain falls below nbItemForChain.
							if(generatorScript.nbItemInChain < generatorScript.nbItemForChain && chainColored  && generatorScript.typeLevel == "chain"){
								changeLineColor(lineMaterial);
								generatorScript.playSound("goldOut");
								particleGold.emit = false;
								chainColored = false;
							}else if(generatorScript.nbItemInChain >= generatorScript.nbItemForChain && generatorScript.typeLevel == "chain"){
								changeLineColor(lineMaterialSpray);
								chainColored = true;
							}
						}
					}
					
				}else{
					// A check() request made while the pointer stayed on one cell is handled here
					// once.
					if(reCheckAround){
						StartCoroutine(generatorScript.checkAround(new Vector2(xx,yy), true));
						reCheckAround = false;
					}
					
					//fast back
					if(fastBack){
						Vector2 touchPointViewport2 = Camera.main.ScreenToViewportPoint (Input.mousePosition);
						Vector2 localPos2 = gameContainer.transform.InverseTransformPoint(touchPointViewport2);
						float widthE2 = (float)spacingElement[0];
						float heightE2 = (float)spacingElement[1];
						int xx2 = (int)(localPos2.x/widthE2);
						int yy2 = (int)(localPos2.y/heightE2);
						
						if(xx2 == oldCoord.x && yy2 == oldCoord.y){
							clearFadeLine();
							initTimerForFastBack = Time.time;
							prevIdFastBack = -1;
							fastBack = false;
						}
					}
					
					// The label follows the pointer while the chain has 3 or more tiles and is
					// hidden otherwise.
					if(generatorScript.nbItemInChain >= 3)
						setBananaStack(touchPointViewport, false);
					else if(obTxtBanana){
						Vector3 pos = obTxtBanana.transform.position;
						pos.x = -100;
						obTxtBanana.transform.position = pos;
						obTxtBanana = null;
					}
				}
			}
		}else if(!inAnimation){
			// Once the game ends or input is disabled, the current chain is resolved exactly once;
			// a button's short press animation is not an end.
			if(!sceneCleared){
				StartCoroutine(clearAction());
				sceneCleared = true;
			}
		}
	}

	/// <summary>
	/// Stops the blink tweens on the faded segments, sets them back to full alpha and empties the
	/// list once the last entry is reached. Null entries are skipped, and an empty list stays as it
	/// is.
	/// </summary>
	public virtual void clearFadeLine(){
		
		for(int bb = 0; bb < lineFaded.length; bb ++){
			
			GameObject ob = lineFaded[bb] as GameObject;
			if(ob != null){
				iTween.Stop(ob);
				Color newA = ob.renderer.material.color;
				newA.a = 1;
				ob.renderer.material.color = newA;
			}
			
			if(bb == lineFaded.length -1 ){
				lineFaded.Clear();
			}
		}
		
	}

	/// <summary>
	/// Starts or moves the cutback blink to the chain tile at (x, y). A tile not in the destroy
	/// list only restarts the timer, and the tile already blinking is ignored. In both other cases
	/// the timer restarts, so the delay counts from the newest tile.
	/// </summary>
	public virtual IEnumerator checkForFastBack(int x, int y){
		
		int isInDestroyList = generatorScript.checkIfInDestroyListWithID(x, y);
		
		if(isInDestroyList >= 0 && prevIdFastBack != isInDestroyList){
			if(fastBack){
				
				// When already blinking, generatorScript updates which segments fade and this
				// waits for it before blinking the new set.
				yield return StartCoroutine(generatorScript.updateFadeLine(isInDestroyList));
				updateFade();
				
				initTimerForFastBack = Time.time;
				fastBack = true;
				prevIdFastBack = isInDestroyList;
				
			}else{
				// First blink: generatorScript marks the segments after the tile, and each one
				// then pulses between its alpha and 0.3 every 0.1 s.
				generatorScript.fadeLine(isInDestroyList);
				
				for(int i = 0; i < lineFaded.length; i ++){
					GameObject obToFade = lineFaded[i] as GameObject;
					
					iTween.FadeTo(obToFade, iTween.Hash("alpha", 0.3f, "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
				}
				
				initTimerForFastBack = Time.time;
				fastBack = true;
				prevIdFastBack = isInDestroyList;
			}
		}else if(isInDestroyList < 0){
			initTimerForFastBack = Time.time;
		}
	}

	/// <summary>
	/// Reapplies the 0.3-alpha, 0.1-second ping-pong blink to every segment in lineFaded.
	/// </summary>
	public virtual void updateFade(){
		for(int n = 0; n < lineFaded.length; n ++){
			GameObject ob = lineFaded[n] as GameObject;
			iTween.FadeTo(ob, iTween.Hash("alpha",  0.3f, "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
		}
	}

	/// <summary>
	/// Lets other objects ask for checkAround to run again on the current cell on the next frame
	/// the pointer stays there.
	/// </summary>
	public virtual void check(){
		reCheckAround = true;
	}

	/// <summary>
	/// Plays a press animation and then runs the button's action, chosen by the GameObject's name.
	/// The scale pulses to 80% and back over 0.2 s and is then restored exactly. inAnimation blocks
	/// input and the end-of-round branch of Update until the action has started.
	/// </summary>
	public virtual IEnumerator buttonAnimation(GameObject bt){
		Vector3 size = bt.transform.localScale;
		inAnimation = true;
		iTween.ScaleTo(bt.gameObject, iTween.Hash("x", bt.transform.localScale.x * 0.8f, "y", bt.transform.localScale.y * 0.8f, "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
		yield return new WaitForSeconds(0.2f);
		iTween.Stop(bt);
		bt.transform.localScale = size;
	
		if(bt.name == "bt_shuffle"){
			
			// Each power-up runs at its owned level; in the "blast" tutorial it also advances the
			// step, and with linked cooldowns every power-up is reset.
			this.StartCoroutine_Auto(generatorScript.shuffle(levelShuffle));
			
			if (generatorScript.currentTutoName == "blast")
				this.StartCoroutine_Auto(generatorScript.tutoNextStep());
			
			if(coolDownLinked)
				resetAllBlast();
			else
				resetABlast("shuffle");
			
		}else if(bt.name == "bt_armor"){
			
			// Only the armor effect plays here.
			this.showArmor();
			
			if(generatorScript.currentTutoName == "blast")
				this.StartCoroutine_Auto(generatorScript.tutoNextStep());
			
			if(coolDownLinked)
				resetAllBlast();
			else
				resetABlast("armor");
			
		}else if(bt.name == "bt_paint"){
			
			this.StartCoroutine_Auto(generatorScript.paint(levelPaint, false));
			
			if(generatorScript.currentTutoName == "blast")
				this.StartCoroutine_Auto(generatorScript.tutoNextStep());
			if(coolDownLinked)
				resetAllBlast();
			else
				resetABlast("paint");
			
			
		}else if(bt.name == "bt_help"){
			generatorScript.playSound("popupApparition");
			
			// Hides the pause popup before sliding the help screen in.
			generatorScript.hidePopupPause();
			helpScreen();
			onHelpPause = false;
		}else if(bt.name == "pause"){
			generatorScript.playSound("popupApparition");
			
			// Freezes time before showing the pause popup.
			generatorScript.pauseTime();
			generatorScript.activePopupPause();
		}else if(bt.name == "closePause"){
			StartCoroutine(generatorScript.closePopupPause());
		}else if(bt.name == "btReplay"){
			// Disabling input stops Update from handling more clicks while the "fondu" object
			// fades out toward the game scene.
			generatorScript.allDisable = true;
			GameObject.Find("fondu").SendMessage("fadeIn", "game");
		}else if(bt.name == "btMenu"){
			generatorScript.playSound("popupApparition");
			
			StartCoroutine(sureScreen(true));
			
		}else if(bt.name == "bt_yes"){
			generatorScript.playSound("confirmPopup");
			// Movement is turned off before quitGame so no further board input is handled.
			generatorScript.move = false;
			generatorScript.quitGame();
		}else if(bt.name == "bt_no"){
			generatorScript.playSound("cancelPopup");
			StartCoroutine(sureScreen(false));
		}else if(bt.name == "close"){
			
		
			generatorScript.playSound("closePopup");
		}
		
		inAnimation = false;
	}

	/// <summary>
	/// Shows the quit confirmation by dropping it to y 0 with a bounce, or hides it. To hide it, it
	/// slides to y 1.3 and waits the 0.4-second tween, then clears sureToQuit and deactivates it,
	/// so the pause buttons stay blocked until it is gone.
	/// </summary>
	public virtual IEnumerator sureScreen(bool b){
		if(b){
			popSure.SetActiveRecursively(true);
			iTween.MoveTo(popSure, iTween.Hash("y",  0, "easeType", "easeOutBounce", "time", 0.8f));
		}else{
			iTween.MoveTo(popSure, iTween.Hash("y",  1.3f, "easeType", "easeOutSine", "time", 0.4f));
			yield return new WaitForSeconds(0.4f);
			sureToQuit = false;
			popSure.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Slides the help panel to y 0; the panel was activated when the help button was released.
	/// </summary>
	public virtual void helpScreen(){
		iTween.MoveTo(help, iTween.Hash("y",  0, "easeType", "easeOutBounce", "time", 0.8f));
	}

	/// <summary>
	/// Puts the normal material back for the next chain and destroys every segment with their
	/// parent.
	/// </summary>
	public virtual void clearLine(){
		currentLineMaterial = lineMaterial;
		
		if(containerLineRenderer != null)
			Destroy(containerLineRenderer);
	}

	/// <summary>
	/// Changes the material of new segments and of every segment already drawn, including diagonal
	/// ones that had longLineMaterial.
	/// </summary>
	public virtual void changeLineColor(Material m){
		currentLineMaterial = m;
		
		if(containerLineRenderer){
			foreach(Transform childLine in containerLineRenderer.transform){
				LineRenderer lr = (LineRenderer) childLine.GetComponent(typeof(LineRenderer));
				lr.material = currentLineMaterial;
			}
		}
	}

	/// <summary>
	/// Adds one point to the chain line with z set to 0. The first point after a reset is only
	/// stored, and each later point draws a 6-unit-wide segment from the previous point to it.
	/// </summary>
	public virtual void drawLine(Vector3 ob){
		ob.z = 0;
		if(!containerLineRenderer){
			containerLineRenderer = new GameObject();			
			containerLineRenderer.name = "containerLineRenderer";
		}
		
		
		if(lineLength == 0){
			lastVector = ob;
			lineLength ++;
		}else if(lineLength == 1){
			// Make container gameobject to attach LineRenderer
			obLineRenderer = new GameObject();
			obLineRenderer.transform.parent = containerLineRenderer.transform;
			// The name built from the chain length lets a step back find and destroy this segment.
			obLineRenderer.name = "lineRenderer" + (generatorScript.nbItemInChain -1);
			 
			// Attach Line Renderer to the GameObject
			LineRenderer lineRenderer = (LineRenderer) obLineRenderer.AddComponent(typeof(LineRenderer)); 
			
			// Set the width of the Line Renderer
			lineRenderer.SetWidth(6, 6);
			
			//diagonal
			if(lastVector.x != ob.x && lastVector.y != ob.y){
				lineRenderer.material = longLineMaterial;
			}else{
				lineRenderer.material = currentLineMaterial;
			}
			
			// Set the quantity of 3D points (vertex) of the line
			lineRenderer.SetVertexCount(2);
			// Set the 3d point for start of the line
			lineRenderer.SetPosition(0, lastVector);
			// Set the 3d point for end of the line
			lineRenderer.SetPosition(1, ob);
			
			lastVector = ob;
		}
	}

	/// <summary>
	/// Shows or awards the bananas for the current chain. tabBanana[n - 1] is the value of a chain
	/// of n tiles, and each bunch tile adds 50. In kill mode the label is hidden and, for chains of
	/// 3 or more, the award is added. For example, 2 bunches give tabBanana[n - 1] + 100. Otherwise
	/// the label is placed 1.6 cell heights above pos.
	/// </summary>
	public virtual void setBananaStack(Vector3 pos, bool kill){
		// An empty chain would index tabBanana at -1, so it returns first.
		if(generatorScript.nbItemInChain - 1 < 0)
			return;
		
		
		float lenghtElement = (float)spacingElement[1];
		int baseBanana = 0;
		int bananaBunch = 0;
		
		int multiplier = (int)generatorScript.tabBanana[generatorScript.nbItemInChain - 1];
		
		int bananaGainMultiplier = (int)generatorScript.tabBanana[2];
		
		if(kill){
			if(obTxtBanana){
				Vector3 pos2 = obTxtBanana.transform.position;
				pos2.x = -100;
				obTxtBanana.transform.position = pos2;
				obTxtBanana = null;
			}
			
			// Bananas are awarded only for chains of 3 or more; shorter chains give nothing.
			if(generatorScript.nbItemInChain >= 3){
				banana += multiplier;
				bananaBunch = 50 * totalBananaBunch;
				banana += bananaBunch;
				obBananaGain.BroadcastMessage("go",multiplier + bananaBunch);
				setBananaText();
			}
		}else{
			if(obTxtBanana){
				if(generatorScript.nbItemInChain < 3 && totalBananaBunch <= 0){
					Vector3 pos2 = obTxtBanana.transform.position;
					pos2.x = -100;
					obTxtBanana.transform.position = pos2;
					obTxtBanana = null;
				}
				pos.z = 1000;
				pos.y = pos.y + lenghtElement*1.6f;
				obTxtBanana.transform.position = pos;
				
				if(generatorScript.nbItemInChain >= 3){
					bananaBunch = 50 * totalBananaBunch;
					foreach(Transform ombre in obTxtBanana.transform){
						if(ombre.name == "ombreNbBanana")
							ombre.guiText.text = "" + multiplier;
						else if(ombre.name == "nbBanana")
							ombre.guiText.text = "" + multiplier;
						else if(ombre.name == "multiplier"){
							if(bananaBunch > 0)
								ombre.guiText.text = "+" + bananaBunch;
							else
								ombre.guiText.text = "";
						}else if(ombre.name == "multiplierOmbre"){
							if(bananaBunch > 0)
								ombre.guiText.text = "+" + bananaBunch;
							else
								ombre.guiText.text = "";
						}
					}
				}
			}else if(generatorScript.nbItemInChain >= 3 || (generatorScript.nbItemInChain == 3 && totalBananaBunch > 0)){
				pos.z = 1000;
				pos.y = pos.y + lenghtElement*1.6f;
				obTxtBanana = txtBanana;
				obTxtBanana.transform.position = pos;
				bananaBunch = 50 * totalBananaBunch;
				
				foreach(Transform ombre in obTxtBanana.transform){
					if(ombre.name == "ombreNbBanana")
						ombre.guiText.text = "" + multiplier;
					else if(ombre.name == "nbBanana")
						ombre.guiText.text = "" + multiplier;
					else if(ombre.name == "multiplier"){
						if(bananaBunch > 0)
							ombre.guiText.text = "+" + bananaBunch;
						else
							ombre.guiText.text = "";
					}else if(ombre.name == "multiplierOmbre"){
						if(bananaBunch > 0)
							ombre.guiText.text = "+" + bananaBunch;
						else
							ombre.guiText.text = "";
					}
				}
			}
			
		}
	}	

	/*
	 * Donne bonus combo
	*/
	public virtual void giveBananaCombo(int b){
		// Adds a combo bonus and counts the display up to the new total.
		banana += b;
		setBananaText();
	}

	/// <summary>
	/// Writes the banana total at once, without counting up or reporting steps.
	/// </summary>
	public virtual void setBanana(){
		UIbanana.guiText.text = "" + banana;
		foreach(Transform ombre in UIbanana.transform){
			ombre.guiText.text = "" + banana;
		}
	}

	/// <summary>
	/// Parses the shown banana count and counts it up to banana, reporting each value to
	/// updateBananaCollect in the same frame. For example, 10 to 13 reports 10, 11, 12 and 13. The
	/// shown text must be an integer, which Start ensures by writing "0".
	/// </summary>
	public virtual void setBananaText(){
		String txt = UIbanana.guiText.text;
		int number = int.Parse(txt);
		if(number < banana){//Add banana
			bananaIcon.SendMessage("yoyo");
			for(int i = number; i <= banana; i ++){
				UIbanana.guiText.text = "" + i;
				generatorScript.updateBananaCollect(i);
				foreach(Transform ombre in UIbanana.transform){
					ombre.guiText.text = "" + i;
				}
			}
		}else{
			UIbanana.guiText.text = "" + banana;
			foreach(Transform ombre in UIbanana.transform){
				ombre.guiText.text = "" + banana;
			}
			
		}
		bananaIcon.SendMessage("stopAnimation");
	}

	/// <summary>
	/// Writes the score to the main text and its shadow children at once.
	/// </summary>
	public virtual void setScore(){
		txtScore.guiText.text = "" + score;
		foreach(Transform ombre in txtScore.transform){
			ombre.guiText.text = "" + score;
		}
	}

	/// <summary>
	/// Adds the turn's score, saves it in PlayerPrefs under "score" and counts the display up in
	/// steps that grow with the amount, waiting 0.01 s per step. For example, 350 counts in steps
	/// of 60 up to 360, and then the exact total is written. A negative amount leaves the step at 0
	/// and skips the loop.
	/// </summary>
	public virtual IEnumerator EvaluateScore(int scoreThisTurn){
		int oldScore = score;
		int inc = 0;
		score += scoreThisTurn;
		PlayerPrefs.SetInt("score", score);
		
		txtScore.SendMessage("yoyo");
		int incMode = 0;
		
		if(scoreThisTurn >= 0 && scoreThisTurn < 200)
			incMode = 10;
		else if(scoreThisTurn >= 200 && scoreThisTurn < 1000)
			incMode = 60;
		else if(scoreThisTurn >= 1000 && scoreThisTurn < 5000)
			incMode = 100;
		else if(scoreThisTurn >= 5000 && scoreThisTurn < 10000)
			incMode = 500;
		else if(scoreThisTurn >= 10000 && scoreThisTurn < 50000)
			incMode = 2000;
		else if(scoreThisTurn >= 50000)
			incMode = 5000;
		
		while(inc < scoreThisTurn){
			inc += incMode;
			txtScore.guiText.text = "" + (oldScore + inc);
			foreach(Transform ombre in txtScore.transform){
				ombre.guiText.text = "" + (oldScore + inc);
			}
			
			
			yield return new WaitForSeconds(0.01f);
		}
		txtScore.guiText.text = "" + score;
		foreach(Transform ombre in txtScore.transform){
			ombre.guiText.text = "" + score;
		}
		txtScore.SendMessage("init");
	}

	/*
	 * Faire apparaitre le smoke + messageTo animate
	 *
	 */

	public virtual IEnumerator getAcheese(Vector2 v){
		GameObject cheeseG = Instantiate(cheeseGot, new Vector3(v.x,v.y,150), Quaternion.identity) as GameObject;
		GameObject smoke = Instantiate(cheeseSmoke, new Vector3(v.x,v.y,151), Quaternion.identity) as GameObject;
		cheeseG.SendMessage("move", GameObject.Find("cheeseTexture").transform.position);
		generatorScript.playSound("getCheese");
		yield return new WaitForSeconds(Time.deltaTime);
	}

	/*
	 * on donne le nombre de fromage necessaire au generatorSCript
	 * 
	 */

	public virtual IEnumerator giveCheeseFromGenerator(int nb, GameObject ob, int xx, int yy){
		slide = false;
		
		generatorScript.playSound("monkeyEat");
		ob.BroadcastMessage("setLoopMode", true);
		ob.BroadcastMessage("setAnimation", 2);
		
		generatorScript.move = false;
		for(int i = 0; i < nb; i++){
			Vector3 pos = generatorScript.txtNbCheese.transform.position;
			pos.z = 150;
			pos.y = pos.y + 0.11f;
			
			generatorScript.updateCheeseNumber(-1);
			
			if(i < 10){
				GameObject cheese = Instantiate(cheeseGiven, pos, Quaternion.identity) as GameObject;
				cheese.SendMessage("move", ob.transform.position);
				yield return new WaitForSeconds(Time.deltaTime);
			}
		}
		slideOrigine = new Vector2(-10,-10);
		generatorScript.monkeyToDestroy(new int[]{xx, yy});
	}

	/// <summary>
	/// Same payment as giveCheeseFromGenerator. When generatorScript.ivoryHere is set,
	/// Random.Range(0, 2) gives 0 or 1, so half the time the monkey is removed and otherwise the
	/// boss animation runs, the monkey refuses and destroyItem runs. The cheese is spent either
	/// way.
	/// </summary>
	public virtual IEnumerator giveCheese(int nb, GameObject ob, int xx, int yy){
		slide = false;
		
		generatorScript.playSound("monkeyEat");
		ob.BroadcastMessage("setLoopMode", true);
		ob.BroadcastMessage("setAnimation", 2);
		
		generatorScript.move = false;
		for(int i = 0; i < nb; i++){
			Vector3 pos = generatorScript.txtNbCheese.transform.position;
			pos.z = 150;
			pos.y = pos.y + 0.11f;
			
			generatorScript.updateCheeseNumber(-1);
			
			if(i < 10){
				GameObject cheese = Instantiate(cheeseGiven, pos, Quaternion.identity) as GameObject;
				cheese.SendMessage("move", ob.transform.position);
				yield return new WaitForSeconds(Time.deltaTime);
			}
		}
		slideOrigine = new Vector2(-10,-10);
		
		if(generatorScript.ivoryHere){
			int rand = UnityEngine.Random.Range(0, 2);
			if(rand == 0)
				generatorScript.monkeyToDestroy(new int[]{xx, yy});
			else{
				yield return StartCoroutine(generatorScript.bossFaceAnimation());
				ob.BroadcastMessage("init");
				ob.BroadcastMessage("setLoopMode", false);
				ob.BroadcastMessage("setAnimation", 5);
				
				this.StartCoroutine_Auto(generatorScript.destroyItem());
			}
		}else
			generatorScript.monkeyToDestroy(new int[]{xx, yy});
	}

}
