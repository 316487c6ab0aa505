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
	

	/// <summary>
	/// The message appears at viewport (0.5, 0.7) at double size, shrinks back in 0.1 s, then is
	/// moved off screen after 1.5 s.
	/// </summary>
	public IEnumerator init(string t){
		txt.text = t;
		txt_ombre.text = txt.text;
		//init place
		var initY = 0.7f;
		var myPosition = transform.position;
		myPosition.y = initY;
		transform.position = myPosition;
		var initX = 0.5f;
		myPosition = transform.position;
		myPosition.x = initX;
		transform.position = myPosition;
		
		initSize = transform.localScale;
		var newScaleX = transform.localScale.x*2;
		var newScale = transform.localScale;
		newScale.x = newScaleX;
		transform.localScale = newScale;
		var newScaleY = transform.localScale.y*2;
		newScale = transform.localScale;
		newScale.y = newScaleY;
		transform.localScale = newScale;
		
		iTween.ScaleTo(this.gameObject, iTween.Hash("x", initSize.x,"y", initSize.y, "easeType", "EaseOutSine", "time", 0.1f));
		yield return new WaitForSeconds(1.5f);
		// The size is restored explicitly in case the tween did not finish.
		transform.localScale = initSize;
		// y = 10 is far above the 0..1 viewport, hiding the message without disabling it.
		var initY2 = 10;
		var myPosition2 = transform.position;
		myPosition2.y = initY2;
		transform.position = myPosition2;
	}
}
