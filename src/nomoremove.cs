/*
 * Displays a message in a GUIText and its shadow copy, fades the object in while it bounces down
 * from an enlarged size, then destroys it three seconds later.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class nomoremove : MonoBehaviour{
	
	public GUIText ombre;
	IEnumerator init(string t){
		Color textColor = guiText.material.color;	
		textColor.a = 0;
		guiText.material.color = textColor;
		Color shadowColor = ombre.material.color;	
		shadowColor.a = 0;
		ombre.material.color = shadowColor;
		
		transform.localScale = new Vector3(transform.localScale.x*3,transform.localScale.y*3,0);
		guiText.text = t;
		ombre.text = t;
		iTween.FadeTo(gameObject,iTween.Hash("alpha",1,"easeType","linear","time",0.2f));
		// Reads the already tripled scale, so a scale of 1 becomes 3 and settles at 0.6.
		iTween.ScaleTo(gameObject,iTween.Hash("x",transform.localScale.x/5 ,"y",transform.localScale.y/5,"easeType","easeOutBounce","time",0.8f));
		
		yield return new WaitForSeconds(3);
		Destroy(gameObject);
	}

}
