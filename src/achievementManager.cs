using UnityEngine;
using System.Collections;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

/// <summary>
/// Missions (achievements>@missions, shown by the achievement screen) count up in
/// PlayerPrefs[codeName] to their propertyValue, then hold -100 and pay their credit in doubloons.
/// One-shot achievements (achievements>@list, shown by the stats screen) hold 1 once earned.
/// </summary>
[System.Serializable]
public class achievementManager : MonoBehaviour{
	public ReportHF HFmanager;
	private Hashtable hashAchievement = new Hashtable();
	private Hashtable hashActive = new Hashtable();
	private XMLNode param;
	private XMLNode text;
	// names of what was done since the map was last shown
	private Array doneInGame = new Array();

	void Awake(){
		DontDestroyOnLoad(this.gameObject);
		if(HFmanager == null)
			HFmanager = gameObject.AddComponent<ReportHF>();
	}

	// parameterManager has set both texts in its Awake.
	void Start(){
		XMLParser parser = new XMLParser();
		param = parser.Parse(PlayerPrefs.GetString("gameParameter"));
		text = parser.Parse(PlayerPrefs.GetString("textData"));
		string[] missions = param.GetValue("allParameter>0>achievements>0>@missions").Split(',');
		for(int i=0;i<missions.Length;i++){
			string code = missions[i];
			Hashtable hashData = new Hashtable();
			hashData["codeName"] = code;
			hashData["name"] = text.GetValue("allText>0>achievements>0>"+code+">0>@name");
			hashData["texte"] = text.GetValue("allText>0>achievements>0>"+code+">0>_text");
			hashData["img"] = code;
			hashData["propertyValue"] = UnityBuiltins.parseInt(param.GetValue("allParameter>0>achievements>0>"+code+">0>@propertyValue"));
			hashData["credit"] = UnityBuiltins.parseInt(param.GetValue("allParameter>0>achievements>0>"+code+">0>@credit"));
			hashAchievement[i+""] = hashData;
		}
		selectAchievement();
	}

	public int getAchievementList_length(){
		return hashAchievement.Count;
	}

	public Hashtable getHashAchievement(){
		return hashAchievement;
	}

	/// <summary>
	/// The active missions are the first unfinished tier of each family: with
	/// explorer_1 done, explorer_2 is active and explorer_3 is not.
	/// </summary>
	public void selectAchievement(){
		hashActive = new Hashtable();
		Hashtable familyDone = new Hashtable();
		for(int i=0;i<hashAchievement.Count;i++){
			Hashtable hashData = (Hashtable)hashAchievement[i+""];
			string code = (string)hashData["codeName"];
			string family = code.Substring(0, code.LastIndexOf('_'));
			if(PlayerPrefs.GetInt(code) != -100 && !familyDone.Contains(family)){
				familyDone[family] = true;
				hashActive[hashActive.Count+""] = hashData;
			}
		}
	}

	public Hashtable getActiveAchievement(){
		return hashActive;
	}

	/// <summary>
	/// ar = [codeName, amount, Google id]. Every tier of a family counts at once.
	/// </summary>
	public void setAchievementProgressGoogle(Array ar){
		string code = (string)ar[0];
		int amount = System.Convert.ToInt32(ar[1]);
		int progress = PlayerPrefs.GetInt(code);
		if(progress == -100 || amount <= 0)
			return;
		for(int i=0;i<hashAchievement.Count;i++){
			Hashtable hashData = (Hashtable)hashAchievement[i+""];
			if((string)hashData["codeName"] != code)
				continue;
			int target = (int)hashData["propertyValue"];
			progress += amount;
			if(progress >= target){
				PlayerPrefs.SetInt(code, -100);
				PlayerPrefs.SetInt("doublon", PlayerPrefs.GetInt("doublon") + (int)hashData["credit"]);
				doneInGame.Push(hashData["name"]);
				HFmanager.ReportProgress(code, 100.0);
				selectAchievement();
			}else{
				PlayerPrefs.SetInt(code, progress);
				HFmanager.ReportProgress(code, 100.0 * progress / target);
			}
		}
	}

	/// <summary>
	/// ar = [codeName, amount in this game, Google id]: earned when the amount reaches its @value,
	/// which gives its @reward item.
	/// </summary>
	public void setAchievementOneShotGoogle(Array ar){
		string code = (string)ar[0];
		int amount = System.Convert.ToInt32(ar[1]);
		string value = param.GetValue("allParameter>0>achievements>0>"+code+">0>@value");
		if(PlayerPrefs.GetInt(code) == 1 || value == null || amount < UnityBuiltins.parseInt(value))
			return;
		PlayerPrefs.SetInt(code, 1);
		string reward = param.GetValue("allParameter>0>achievements>0>"+code+">0>@reward");
		if(reward != null && reward.Length > 1)
			PlayerPrefs.SetInt(reward, PlayerPrefs.GetInt(reward) + 1);
		doneInGame.Push(text.GetValue("allText>0>achievements>0>"+code+">0>@name"));
		HFmanager.ReportProgress(code, 100.0);
	}

	/// <summary>
	/// Shows, on the map, each achievement done in the last game; true while they show, and the
	/// map's endShowingAchievement is called when they are gone.
	/// </summary>
	public bool showAchievementDoneInPrevGame(){
		if(doneInGame.length == 0)
			return false;
		StartCoroutine(showDone());
		return true;
	}

	private IEnumerator showDone(){
		string title = text.GetValue("allText>0>achievementText>0>@done");
		while(doneInGame.length > 0){
			GameObject ob = new GameObject("achievementDone");
			ob.transform.position = new Vector3(0.5f, 0.6f, 500);
			GUIText txt = ob.AddComponent<GUIText>();
			txt.text = title+"\n"+doneInGame.Shift();
			yield return new WaitForSeconds(2);
			if(ob)
				Destroy(ob);
		}
		if(Camera.main)
			Camera.main.SendMessage("endShowingAchievement", SendMessageOptions.DontRequireReceiver);
	}
}
