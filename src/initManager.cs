using UnityEngine;
using System.Collections;

[System.Serializable]
public class initManager : MonoBehaviour{
	/// <summary>
	/// Goes on to the title once the localization texts are loaded, the managers having been made
	/// with this scene.
	/// </summary>
	IEnumerator Start(){
		localizationManager locaManager = GameObject.Find("localizationManager").GetComponent(typeof(localizationManager)) as localizationManager;
		while(!locaManager.loaded){
			yield return null;
		}
		Application.LoadLevel("intro");
	}
}
