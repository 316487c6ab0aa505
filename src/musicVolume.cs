/*
 * Starts this object's AudioSource at volume, unless the "music" preference is nonzero, in which
 * case the clip still plays but at 0. fadeSound tweens the volume down to 0 over 3 s.
 */
using UnityEngine;

[System.Serializable]
public class musicVolume : MonoBehaviour{
	public float volume = 0.5f;
	void Awake(){
		setSound();
	}
	
	public void setSound(){
		if(PlayerPrefs.GetInt("music")==0){
			audio.volume = volume;
			audio.Play();
		}else{
			audio.volume = 0;
			audio.Play();
		}
	}
	
	public void fadeSound(){
		iTween.AudioTo(this.gameObject, iTween.Hash("audiosource", gameObject.GetComponent<AudioSource>(), "volume", 0, "easeType", "linear", "time", 3));
	}
}
