/*
 * Flies the ball in 0.4 s to local position (29, 70) while growing it to scale 1.5. It then spawns
 * a small explosion at a fixed position and removes the ball.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class canonBall : MonoBehaviour {

	public GameObject smallExplosion;

	public virtual IEnumerator Start (){
		iTween.MoveTo(gameObject,iTween.Hash("x",29,"y",70,"easeType","linear","islocal",true,"time",0.4f));
		iTween.ScaleTo(
			gameObject,
			iTween.Hash(
				"x",1.5f,
				"y",1.5f,
				"easeType","linear",
				"time",0.4f
			)
		);

		// The wait matches the tween time, so the explosion appears as the flight ends.
		yield return new WaitForSeconds(0.4f);

		var smallExplosionObject = Instantiate(
			smallExplosion, 
			new Vector3(0.75f, 0.84f, 10), 
			Quaternion.identity
		);

		Destroy(gameObject);
	}
}
