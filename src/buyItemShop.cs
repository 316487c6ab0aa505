/*
 * Turns a GUITexture into a press-and-release button for the level list found under the object
 * named "SELECTLEVEL". A press on the texture stops list scrolling and marks the press as started.
 * A release over the same texture plays a short pulse and passes this object's name to
 * launchLevel. A release elsewhere only cancels the press. Scrolling is turned back on in both
 * release cases.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class buyItemShop : MonoBehaviour{
	
	private GameObject cam;
	private bool activate = true;
	/// <summary>
	/// True only between a press that began on this texture and the next release, so a drag that
	/// starts elsewhere cannot trigger a launch.
	/// </summary>
	private bool onBt;
	private bool inAnimation;
	private string myName;
	private shopList SHOP;

	void Awake(){
		cam = GameObject.Find("CameraAchievement");
		SHOP = GameObject.Find("SELECTLEVEL").GetComponent<shopList>();
	}
	public void setActive(string n){
		activate = true;
		myName = n;
	}
	void Update(){
		if(!activate || inAnimation)return;
		if(Input.GetMouseButtonDown(0)){
			var compt = cam.camera.ScreenToViewportPoint(Input.mousePosition);
			// The viewport point is scaled back to pixels because GUITexture.HitTest takes screen
			// coordinates.
			var xPos = compt.x * Screen.width;
			var yPos = compt.y * Screen.height;
			var ctMouseClick = new Vector3(xPos, yPos, transform.position.z);
			if(guiTexture.HitTest(ctMouseClick) && !onBt){
				SHOP.scrollEnable(false);
				onBt = true;
			}
		}else if(Input.GetMouseButtonUp(0)){
			var comptUp = cam.camera.ScreenToViewportPoint(Input.mousePosition);
			var xPosUp = comptUp.x * Screen.width;
			var yPosUp = comptUp.y * Screen.height;
			var ctMouseClickUp = new Vector3(xPosUp, yPosUp, transform.position.z);
			if(guiTexture.HitTest(ctMouseClickUp) && onBt){
				onBt = false;
				StartCoroutine(buttonAnimation(this.gameObject));
				// launchLevel saves this object's name under "typeLevel", so the name itself acts
				// as the level key.
				SHOP.launchLevel(this.gameObject.name);
				SHOP.scrollEnable(true);
			}else if(onBt){
				SHOP.scrollEnable(true);
				onBt = false;
			}
		}
	}
	/// <summary>
	/// Pulses the object to 1.1 times its size, ping-ponging every 0.1 s, then after 0.2 s stops
	/// the tween and restores the saved scale. inAnimation blocks input in Update for that time.
	/// </summary>
	public IEnumerator buttonAnimation(GameObject ob){
		var scale = ob.transform.localScale;
		inAnimation = true;
		iTween.ScaleTo(ob, iTween.Hash("x", ob.transform.localScale.x*1.1f,"y", ob.transform.localScale.y*1.1f, "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
		yield return new WaitForSeconds(0.2f);
		iTween.Stop(ob);
		ob.transform.localScale = scale;
		inAnimation = false;
	}
}
