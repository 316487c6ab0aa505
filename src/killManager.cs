/*
 * Destroys the three manager objects by name and waits half a second, so Unity's deferred
 * destruction finishes before the "initManager" scene is loaded again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class killManager : MonoBehaviour{
	IEnumerator Start(){
		Destroy(GameObject.Find("localizationManager"));
		Destroy(GameObject.Find("achievementManager"));
		Destroy(GameObject.Find("parameterManager"));
		yield return new WaitForSeconds(0.5f);
		Application.LoadLevel("initManager");
	}
}
