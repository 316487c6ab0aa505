/*
 * Loads localized strings for the saved language and keeps them for later scenes. Awake reads the
 * language and marks the object to survive scene loads. Start loads "XML/localization_<language>",
 * falling back to English, and saves whichever language it used. It parses the XML into a hash of
 * "localization_N" strings and five parallel boss arrays, then builds the help and credit arrays.
 * It sets loaded only after all of these are filled.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class localizationManager : MonoBehaviour{
	/// <summary>
	/// Awake sets this to the saved "langueSelected" (English when none is saved) before Start
	/// reads it.
	/// </summary>
	private string language = "French";
	public string url;
	public string localizationData;
	private XMLParser parser;
	private Hashtable localizationHash = new Hashtable();
	public bool getDataOnline;
	public bool loaded;
	public UnityScript.Lang.Array listHelpText = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array listCreditText = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array monkeyBossName = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array monkeyBossNameSplitted = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array monkeyBossAbility = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array monkeyBossDescr = new UnityScript.Lang.Array();
	public UnityScript.Lang.Array monkeyBossID = new UnityScript.Lang.Array();
	private GameObject facebook;

	void Awake(){
		language = PlayerPrefs.GetString("langueSelected", "English");
		DontDestroyOnLoad(this.gameObject);
	}

	void Start(){
		var asset = Resources.Load("XML/localization_"+language, typeof(TextAsset)) as TextAsset;
		// A missing resource for the saved language resets the saved choice to English, so later
		// runs skip the failed lookup.
		if(asset == null){
			asset = Resources.Load("XML/localization_English", typeof(TextAsset)) as TextAsset;
			PlayerPrefs.SetString("langueSelected", "English");
		}else{
			PlayerPrefs.SetString("langueSelected", language);
		}
		localizationData = asset.text;
		
		parser = new XMLParser();
		XMLNode myData = parser.Parse(localizationData);

		//localization
		var maxChildren = myData.GetValue("localization>0>@nb");
		// int.Parse throws on a count that is not numeric, and then none of the data below is
		// built.
		var maxChildrenInt = int.Parse(maxChildren);
		for(var i=0;i<maxChildrenInt;i++){
			var myText = myData.GetValue("localization>0>localization_"+(i+1)+">0>_text");
			// Keys are 1-based: a count of 3 adds localization_1, localization_2 and
			// localization_3.
			localizationHash.Add("localization_"+(i+1), myText);
		}
		
		//bossText
		var maxBoss = myData.GetValue("bossText>0>@nb");
		var maxBossInt = int.Parse(maxBoss);
		for(var j=0;j<maxBossInt;j++){
			var nameBoss = myData.GetValue("bossText>0>boss>"+j+">@name");
			var idBoss = myData.GetValue("bossText>0>boss>"+j+">@id");
			var splittedName = textSplitter(myData.GetValue("bossText>0>boss>"+j+">nameSplitted>0>_text"));
			var ability = textSplitter(myData.GetValue("bossText>0>boss>"+j+">text>0>_text"));
			var description = textSplitter(myData.GetValue("bossText>0>boss>"+j+">description>0>_text"));
			
			// The five boss arrays share index j, so entry j in each array describes the same
			// boss.
			monkeyBossName.Push(nameBoss);
			monkeyBossID.Push(idBoss);
			monkeyBossNameSplitted.Push(splittedName);
			monkeyBossAbility.Push(ability);
			monkeyBossDescr.Push(textSplitter(description));
		}
		
		//help
		listHelpText = getTextLocalizedTab("localization_3");
		
		//credits
		listCreditText = getTextLocalizedTab("localization_159");
		
		loaded = true;
	}
	
	/// <summary>
	/// Hashtable returns null for a key that was never added.
	/// </summary>
	public object getTextLocalized(string type){
		return localizationHash[type];
	}	

	/// <summary>
	/// Splits an entry on '_' into items, then turns each '|' into a line break. For example,
	/// "a|b_c" becomes ["a\nb", "c"]. type must name a loaded entry.
	/// </summary>
	public UnityScript.Lang.Array getTextLocalizedTab(string type){
		var t = localizationHash[type] as string;
		UnityScript.Lang.Array tb = t.Split('_');
		for(var i=0;i<tb.length;i++){
			var text = tb[i] as string;
			tb[i] = textSplitter(text);
		}
		return tb;
	}
	
	/// <summary>
	/// Replaces each '|' with a newline, so "a|b|c" gives "a\nb\nc". Text without '|' is returned
	/// unchanged. finalText starts null, and concatenating null with a string in C# just gives the
	/// string.
	/// </summary>
	public string textSplitter(string t){
		UnityScript.Lang.Array parts = t.Split('|');
		string finalText = null;
		if(parts.length > 1){
			for(var i=0;i<parts.length;i++){
				var part = parts[i] as string;
				if(i > 0)finalText += "\n"+part;
				else finalText += part;
			}
		}else{
			finalText = t;
		}
		return finalText;
	}
}
