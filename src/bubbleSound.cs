/*
 * Plays the clip at index id of sound through this object's AudioSource.
 */
using UnityEngine;

[System.Serializable]
public class bubbleSound : MonoBehaviour{
	public AudioClip[] sound;

	public virtual void playSound(int id){
		audio.PlayOneShot(sound[id]);
	}
}
