/*
 * Plays one of two clips on this object's AudioSource by name: "arrive" uses soundList[0], "leave"
 * soundList[1], and any other name plays nothing.
 */
using System;
using UnityEngine;

[System.Serializable]
public class shipSound : MonoBehaviour
{
    public AudioClip[] soundList;
    public void playSound(string sound)
    {
        if (sound == "arrive")
        {
            audio.PlayOneShot(this.soundList[0]);
        }
        else
        {
            if (sound == "leave")
            {
                audio.PlayOneShot(this.soundList[1]);
            }
        }
    }
}
