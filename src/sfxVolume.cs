/*
 * Sets the audio volume in Awake from the sfx preference (0 plays at the set volume, anything else
 * mutes), then Start optionally plays the clip.
 */
using UnityEngine;

[System.Serializable]
public class sfxVolume : MonoBehaviour{
	public float volume = 0.5f;
	public bool playAtStart = false;
	
	void Awake(){
		setSound();
	}
	void Start(){
		if(playAtStart){
			audio.Play();
		}
	}
	
	void setSound(){
		if(PlayerPrefs.GetInt("sfx") == 0){
			audio.volume = volume;
		}else{
			audio.volume = 0;
		}
	}
}
