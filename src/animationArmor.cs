/*
 * Plays a one-shot armor pickup effect. The GUI texture starts at zero size, just below its anchor
 * and at full white. It springs up and grows while dimming to half brightness, then shrinks
 * downward. Once that move ends, it tells the main camera to run armorBlast and destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class animationArmor : MonoBehaviour {

	public virtual void Awake () {
		// Zeroing both scale axes in Awake hides the texture before the first frame, so the tweens
		// in Start grow it from nothing.
		Vector3 localScale = transform.localScale;
		localScale.y = 0;
		transform.localScale = localScale;
		localScale = transform.localScale;
	    localScale.x = 0;
	    transform.localScale = localScale;
	    Vector3 localPosition = transform.localPosition;
	    localPosition.y = -0.06f;
    	transform.localPosition = localPosition;
	
		// Red, green and blue are set to 1 one at a time, leaving alpha as it was, so the fade
		// toward 0.5 always starts from full brightness.
		Color color = guiTexture.color;
	    color.b = 1;
	    guiTexture.color = color;
	    color = guiTexture.color;
	    color.g = 1;
	    guiTexture.color = color;
	    color = guiTexture.color;
	    color.r = 1;
	    guiTexture.color = color;
	}

	public virtual IEnumerator Start (){
		iTween.MoveTo (gameObject,iTween.Hash ("y", 0.1f, "easeType", "spring", "islocal",true, "time", 0.4f));
		iTween.ScaleTo (gameObject,iTween.Hash ("x", 0.7f, "y", 0.45f, "easeType", "spring", "islocal",true, "time", 0.4f));
		iTween.ColorTo (gameObject,iTween.Hash ("r", 0.5f, "g", 0.5f,"b",0.5f, "easeType", "EaseOutSine", "time", 0.3f));

		// Holds the grown state for one second; the 0.4 s tweens are finished by then.
		yield return new WaitForSeconds (1);

		iTween.MoveTo (gameObject,iTween.Hash ("y", -0.379f, "easeType", "EaseOutSine", "islocal",true, "time", 0.3f));
		iTween.ScaleTo (gameObject,iTween.Hash ("x", 0.25f, "y", 0.16f, "easeType", "EaseOutSine", "islocal",true, "time", 0.3f));

		// Waits out the 0.3 s shrink so the message goes out once the armor has reached its target
		// spot.
		yield return new WaitForSeconds (0.3f);

		//GENERATE ARMOR
		Camera.main.SendMessage("armorBlast");

		//destroy
		Destroy(gameObject);
	}
}
