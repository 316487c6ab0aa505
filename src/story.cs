using UnityEngine;

/// <summary>
/// The story panels (scenes storyPanel and storyEnd): the story text, then one tap goes on to
/// nextScene.
/// </summary>
[System.Serializable]
public class story : MonoBehaviour{
	public GameObject fondu;
	public GUIText storyText;
	public GUIText tapText;
	public string textKey;
	public string nextScene;
	private bool leaving = false;

	void Start(){
		localizationManager locaManager = GameObject.Find("localizationManager").GetComponent<localizationManager>();
		storyText.text = locaManager.textSplitter((string)locaManager.getTextLocalized(textKey));
		tapText.text = (string)locaManager.getTextLocalized("localization_172");
		fondu.SendMessage("fadeOut");
	}

	void Update(){
		if(Input.GetMouseButtonUp(0) && !leaving){
			leaving = true;
			fondu.SendMessage("fadeIn", nextScene);
		}
	}
}
