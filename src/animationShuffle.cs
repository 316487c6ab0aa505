/*
 * Springs the object to x 0.5, rests, springs it to x -0.5, then destroys it about 1.9 seconds
 * after Start.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class animationShuffle : MonoBehaviour {

	public virtual IEnumerator Start (){
		iTween.MoveTo (gameObject,iTween.Hash ("x", 0.5f, "easeType", "spring", "time",0.5f));
		// The 1.2 s covers the 0.5 s spring plus 0.7 s of rest.
		yield return new WaitForSeconds (1.2f);
		iTween.MoveTo (gameObject,iTween.Hash ("x", -0.5f, "easeType", "spring", "time",0.5f));
		yield return new WaitForSeconds (0.7f);
		Destroy(gameObject);
	}

}
