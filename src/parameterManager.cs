using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class parameterManager : MonoBehaviour{
	public string data;
	public Hashtable hashLevel = new Hashtable();
	public Hashtable hashTutorialMap = new Hashtable();
	public Hashtable hashBossFruit = new Hashtable();
	public Hashtable hashLocaFruit = new Hashtable();
	public bool canPlayLockedLevel;
	public int doubloonAtStart;
	public float goBackTime;
	public string blastCoolDownLinked;
	public Array tabPaintCoolDown;
	public Array tabShuffleCoolDown;
	public Array tabArmorCoolDown;
	public Array tabArmorDuration;
	public Array tabMessage;
	public int nbStepDifficulty;
	public int minChainLength;
	public Array tabBanana;
	public int monkeyPoint;
	public int monkeyXP;
	public int matchXP;
	public int doubloonWin;
	private Array tabColorDifficulty;
	private Array tabTypeDifficulty;

	/// <summary>
	/// Everything is read here and not in Start: the title and the map read these in their own
	/// Awake or Start, and shopList even in Awake.
	/// </summary>
	void Awake(){
		DontDestroyOnLoad(this.gameObject);
		TextAsset assetParam = Resources.Load("XML/gameParameter", typeof(TextAsset)) as TextAsset;
		TextAsset assetText = Resources.Load("XML/textData", typeof(TextAsset)) as TextAsset;
		data = assetParam.text;
		// myStats, spin and achievementManager parse these two.
		PlayerPrefs.SetString("gameParameter", data);
		PlayerPrefs.SetString("textData", assetText.text);

		XMLParser parser = new XMLParser();
		XMLNode param = parser.Parse(data);
		XMLNode text = parser.Parse(assetText.text);

		//parameters
		string p = "allParameter>0>parameter>0>@";
		canPlayLockedLevel = param.GetValue(p+"canPlayLockedLevel") == "true";
		doubloonAtStart = UnityBuiltins.parseInt(param.GetValue(p+"doubloonAtStart"));
		goBackTime = UnityBuiltins.parseFloat(param.GetValue(p+"goBackTime"));
		blastCoolDownLinked = param.GetValue(p+"blastCoolDownLinked");
		// Indexed by the power's level: 0 to 2 from the altar, up to 4 in the debug scene.
		tabPaintCoolDown = intList(param.GetValue(p+"paintCoolDown"));
		tabShuffleCoolDown = intList(param.GetValue(p+"shuffleCoolDown"));
		tabArmorCoolDown = intList(param.GetValue(p+"armorCoolDown"));
		tabArmorDuration = intList(param.GetValue(p+"armorDuration"));
		// Localization keys of the good, excellent, amazing and ahoy chain messages.
		tabMessage = param.GetValue(p+"message").Split(',');
		// The game's chains: shortest chain, bananas by chain length (index = length - 1), points
		// and XP of a fed monkey, XP of a chain longer than 3, doubloons of a won level.
		minChainLength = UnityBuiltins.parseInt(param.GetValue(p+"minChainLength"));
		tabBanana = intList(param.GetValue(p+"tabBanana"));
		monkeyPoint = UnityBuiltins.parseInt(param.GetValue(p+"monkeyPoint"));
		monkeyXP = UnityBuiltins.parseInt(param.GetValue(p+"monkeyXP"));
		matchXP = UnityBuiltins.parseInt(param.GetValue(p+"matchXP"));
		doubloonWin = UnityBuiltins.parseInt(param.GetValue(p+"doubloonWin"));

		//difficulty steps: number of colours and of shapes on a random board
		tabColorDifficulty = param.GetValue("allParameter>0>difficulty>0>@color").Split(',');
		tabTypeDifficulty = param.GetValue("allParameter>0>difficulty>0>@type").Split(',');
		nbStepDifficulty = tabColorDifficulty.length;

		//bosses and their fruit
		int nbBoss = UnityBuiltins.parseInt(param.GetValue("allParameter>0>bosses>0>@nb"));
		for(int i=0;i<nbBoss;i++){
			string idBoss = param.GetValue("allParameter>0>bosses>0>boss>"+i+">@id");
			string fruit = param.GetValue("allParameter>0>bosses>0>boss>"+i+">@fruit");
			hashBossFruit[idBoss] = fruit;
			hashLocaFruit[fruit] = text.GetValue("allText>0>fruits>0>@"+fruit);
		}

		//levels: each attribute of @keys, from the level or else from the default line
		string[] keys = param.GetValue("allParameter>0>levels>0>@keys").Split(',');
		int nbLevel = UnityBuiltins.parseInt(param.GetValue("allParameter>0>levels>0>@nb"));
		for(int i=0;i<nbLevel;i++){
			Hashtable level = new Hashtable();
			for(int k=0;k<keys.Length;k++){
				string value = param.GetValue("allParameter>0>levels>0>lvl"+i+">0>@"+keys[k]);
				if(value == null)
					value = param.GetValue("allParameter>0>levels>0>default>0>@"+keys[k]);
				level[keys[k]] = value;
			}
			hashLevel["lvl"+i] = level;
		}

		//map tutorial bubbles, "phase0" onwards
		int phase = 0;
		string bubble = text.GetValue("allText>0>tutorialMap>0>phase0>0>_text");
		while(bubble != null){
			hashTutorialMap["phase"+phase] = bubble;
			phase++;
			bubble = text.GetValue("allText>0>tutorialMap>0>phase"+phase+">0>_text");
		}
	}

	public object getColorDifficulty(int step){
		return tabColorDifficulty[step];
	}

	public object getTypeDifficulty(int step){
		return tabTypeDifficulty[step];
	}

	/// <summary>
	/// "6,5,4" gives an Array of the ints 6, 5 and 4.
	/// </summary>
	private Array intList(string str){
		Array tab = new Array();
		string[] parts = str.Split(',');
		for(int i=0;i<parts.Length;i++){
			tab.Push(UnityBuiltins.parseInt(parts[i]));
		}
		return tab;
	}
}
