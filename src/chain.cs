/*
 * Pops the object to 1.3 times its current scale with an elastic ease, then destroys it 1.4 s
 * after Start, well after the 0.6 s tween ends.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class chain : MonoBehaviour {

	public virtual IEnumerator Start (){
		iTween.ScaleTo(
			gameObject,
			iTween.Hash(
				"x",(transform.localScale.x * 1.3f),
				"y",transform.localScale.y * 1.3f, 
				"easeType", "easeOutElastic",
				"time",0.6f
			)
		);
		yield return new WaitForSeconds(1.4f);
		Destroy(gameObject);
	}
}
