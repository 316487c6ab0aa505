/*
 * Shows this object's GUI texture when init is called and hides it again once 1.5 seconds have
 * passed, checked each physics step.
 */
using UnityEngine;

[System.Serializable]
public class cheeseNoWork : MonoBehaviour
{
	private float timeStay;
	private float initTime;
	private bool isVisible;
	
	public cheeseNoWork (){
		timeStay = 1.5f;
	}
	    
	public virtual void init (){
		isVisible = true;
		guiTexture.enabled = true;
		initTime = Time.time;
	}
	    
	public virtual void FixedUpdate (){
		if(isVisible) {		
			if((Time.time - initTime) >= timeStay){
				isVisible = false;
				guiTexture.enabled = false;
			}
		}
	}
}
