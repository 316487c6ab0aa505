/*
 * Sets this object's horizontal scale from the main camera's aspect ratio, once in Awake or once
 * in Start depending on launchOnStart, and only when autoUpdate is set.
 */
using UnityEngine;

[System.Serializable]
public class GameObjectSize : MonoBehaviour
{
	public float baseAspect;
	public bool autoUpdate;
	public bool launchOnStart;
	public float aspect;
	public bool mirror;

	
	public GameObjectSize (){
		baseAspect = 1.5f;
		autoUpdate = true;
	}
	    
	public virtual void Awake (){
		if(autoUpdate && !launchOnStart)
			updateSize();
	}
	    
	public virtual void Start (){
		if(autoUpdate && launchOnStart)
			updateSize();
	}
	
	public virtual void updateSize (){
		aspect = Camera.main.aspect;
		
		// With baseAspect 1.5 and aspect 1.0, distance is 66.67 and scaleX is 1 - (-33.33)/100 =
		// 1.333; mirror gives -1.333, and an aspect of 1.5 gives 1.
		float distance = 100 / baseAspect * aspect;
		float scaleX;
		Vector3 lscale;
		
		if(!mirror)
		{
			scaleX = 1 - (distance-100) / 100;
			lscale = transform.localScale;
			lscale.x = scaleX;
			transform.localScale =  lscale;
		}
		else
		{
			scaleX = -1 + (distance-100) / 100;
			lscale = transform.localScale;
			lscale.x = scaleX;
			transform.localScale =  lscale;
		}
	}
}
