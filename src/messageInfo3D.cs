/*
 * Plays a text pop-up inside containerTxtInfo, with particles for some ids. Id 1 sets emission to
 * 10–20 and id 2 to 20–40; only these two ids turn emission on. The container is placed at local y
 * 46, tripled in size and bounced back to its normal scale over 0.6 s. After 1.5 s the scale is
 * reset, the container moves to world y 250 and emission stops.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class messageInfo3D : MonoBehaviour{
	
	public TextMesh txt;
	public TextMesh txt_ombre;
	public GameObject containerTxtInfo;
	public ParticleEmitter particle;
	private Vector3 initSize;

	
	public IEnumerator init(string t, int id){
		if(id == 1){
			particle.minEmission = 10;
			particle.maxEmission = 20;
		}else if(id == 2){
			particle.minEmission = 20;
			particle.maxEmission = 40;
		}else if(id == 3){
		}
		txt.text = t;
		txt_ombre.text = txt.text;
		//init place
		var myPosition = containerTxtInfo.transform.localPosition;
		myPosition.y = 46;
		containerTxtInfo.transform.localPosition = myPosition;
		
		// Saved before tripling so the bounce tween and the later reset both return to the
		// original scale.
		initSize = containerTxtInfo.transform.localScale;
		var newScale = containerTxtInfo.transform.localScale;
		newScale.x = containerTxtInfo.transform.localScale.x*3;
		containerTxtInfo.transform.localScale = newScale;
		newScale = containerTxtInfo.transform.localScale;
		newScale.y = containerTxtInfo.transform.localScale.y*3;
		containerTxtInfo.transform.localScale = newScale;
		
		iTween.ScaleTo(containerTxtInfo, iTween.Hash("x", initSize.x,"y", initSize.y, "easeType", "EaseOutBounce", "time", 0.6f));
		// Ids outside 1–2 leave emission untouched, so id 3 shows text with no burst.
		if(id>0 && id<3){
			particle.emit =true;
		}
		yield return new WaitForSeconds(1.5f);
		containerTxtInfo.transform.localScale = initSize;
		var myPosition2 = containerTxtInfo.transform.position;
		myPosition2.y = 250;
		containerTxtInfo.transform.position = myPosition2;
		if(id>0 && id<3){
			particle.emit =false;
		}
	}
}
