/*
 * Shows a GUIText message and its shadow copy at viewport point (0.5, 0.7). The message appears at
 * double size and tweens back to its normal scale over 0.1 s. After 1.5 s the scale is restored
 * and the object is moved to y 10, far outside the 0–1 viewport range.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class messageInfo : MonoBehaviour{
	
	public GUIText txt;
	public GUIText txt_ombre;
	private Vector3 initSize;

	void Awake(){
	}
	
	void Start(){
	}
	

	public IEnumerator init(string t){
		txt.text = t;
		txt_ombre.text = txt.text;
		//init place
		var myPosition = transform.position;
		myPosition.y = 0.7f;
		transform.position = myPosition;
		myPosition = transform.position;
		myPosition.x = 0.5f;
		transform.position = myPosition;
		
		// The scale is captured before doubling, so both the tween target and the final reset use
		// the original size.
		initSize = transform.localScale;
		var newScale = transform.localScale;
		newScale.x = transform.localScale.x*2;
		transform.localScale = newScale;
		newScale = transform.localScale;
		newScale.y = transform.localScale.y*2;
		transform.localScale = newScale;
		
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", initSize.x,"y", initSize.y, "easeType", "EaseOutSine", "time", 0.1f));
		yield return new WaitForSeconds(1.5f);
		transform.localScale = initSize;
		var myPosition2 = transform.position;
		myPosition2.y = 10;
		transform.position = myPosition2;
	}
}
