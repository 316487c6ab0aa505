/*
 * Animates a banana GUI texture as a flipbook of eight frames, 0.05 s each. A coroutine restarts
 * itself after every cycle until stopAnimation sets the stop flag and shows frame 0. yoyo2 is a
 * separate effect: a 4-second ping-pong pulse to 110% scale, after which init stops the tweens and
 * restores the scale saved in Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class bananaUI : MonoBehaviour{
	public Texture2D[] listAnimation;
	private bool boolAnimation;
	private bool running;
	
	/// <summary>
	/// Clearing the stop flag before starting lets a stopped banana animate again; a loop still
	/// running goes on, so there is never a second one.
	/// </summary>
	public virtual void yoyo(){
		boolAnimation = false;
		if(!running)
			StartCoroutine(animation());
	}
	
	public virtual IEnumerator animation(){
		// running stays true while the loop keeps relaunching itself. It turns false on the first
		// pass after the stop flag is set, which is what lets yoyo start a fresh loop.
		running = boolAnimation == false;
		if(boolAnimation == false){

			// listAnimation must hold at least eight textures, since indices 0 to 7 are read
			// directly.
			GetComponent<GUITexture>().texture = listAnimation[0];
			yield return new WaitForSeconds(0.05f);
			GetComponent<GUITexture>().texture = listAnimation[1];
			yield return new WaitForSeconds(0.05f);
			GetComponent<GUITexture>().texture = listAnimation[2];
			yield return new WaitForSeconds(0.05f);
			GetComponent<GUITexture>().texture = listAnimation[3];
			yield return new WaitForSeconds(0.05f);
			GetComponent<GUITexture>().texture = listAnimation[4];
			yield return new WaitForSeconds(0.05f);
			GetComponent<GUITexture>().texture = listAnimation[5];
			yield return new WaitForSeconds(0.05f);
			GetComponent<GUITexture>().texture = listAnimation[6];
			yield return new WaitForSeconds(0.05f);
			GetComponent<GUITexture>().texture = listAnimation[7];
			yield return new WaitForSeconds(0.05f);
			// Starting a new coroutine for each cycle puts the stop check at the top of every
			// cycle.
			relaunch();
		
		}
	}
	
	public virtual void relaunch(){
		launchYoyo();
	}
	
	public virtual void launchYoyo(){
		
		StartCoroutine(animation());
	}
	public virtual void stopAnimation(){
		boolAnimation = true;
		GetComponent<GUITexture>().texture = listAnimation[0];
	}
	
	private Vector3 initSize;
	
	public virtual void Start (){
		initSize = transform.localScale;
	}
	
	public virtual IEnumerator yoyo2(){
		// The targets come from the scale at the moment of the call, not from initSize.
		iTween.ScaleTo(gameObject,iTween.Hash("x",(transform.localScale.x * 1.1f),"y",transform.localScale.y * 1.1f, 
		"easeType", "linear", "loopType", "pingPong", "time",0.3f));
		yield return new WaitForSeconds(4);
		
		init();
	}
	
	public virtual void init(){
		// Stopping the ping-pong tween first keeps it from overwriting the restored scale on the
		// next frame.
		iTween.Stop(gameObject);
		transform.localScale = initSize;
	}
}
