/*
 * Makes this object blink by ping-pong fading its alpha to 0.3 every 0.4 seconds.
 */
using UnityEngine;

[System.Serializable]
public class blinkFX : MonoBehaviour
{
	public virtual void init (){
		iTween.FadeTo(gameObject, iTween.Hash(  
			"alpha",0.3f,"easeType","linear","loopType", "pingPong", 
			"time", 0.4f));
	}
}
