using UnityEngine;
using System.Collections;

[System.Serializable]
public class fondu : MonoBehaviour{
	public float time = 0.5f;
	
	/// <summary>
	/// Uncovers the scene that has just opened.
	/// </summary>
	public void fadeOut(){
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0, "easeType", "linear", "time", time));
	}
	
	/// <summary>
	/// Covers the screen, then opens the scene named by the caller.
	/// </summary>
	public IEnumerator fadeIn(string scene){
		iTween.FadeTo(gameObject, iTween.Hash("alpha", 0.5f, "easeType", "linear", "time", time));
		yield return new WaitForSeconds(time);
		Application.LoadLevel(scene);
	}
}
