/*
 * init plays one cannon shot. The cannon rises, an explosion spawns just above it, and the cannon
 * jitters for 0.2 s. Then the gameContainer shakes, the explosion sound plays and a ball is
 * spawned. One second later the cannon lowers again.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class canon : MonoBehaviour {

	public AudioClip soundExplosion; 
	public GameObject ball;
	public GameObject explosion;
	private Vector3 canonScale;

	public virtual IEnumerator init (){
		var gameContainer = GameObject.Find("gameContainer");
		this.canonScale = transform.localScale;
		iTween.MoveTo(gameObject , iTween.Hash("y",0.185f,"easeType","linear","time",0.5f));
		// Waits until the 0.5 s rise has finished before firing.
		yield return new WaitForSeconds(0.6f);

		var explosionObj = Instantiate(
			explosion , 
			new Vector3(
				transform.position.x , 
				transform.position.y + 0.07f , 
				-2
			) , 
			Quaternion.identity
		);

		iTween.MoveTo(
			gameObject , 
			iTween.Hash(
				"y",0.08f,
				"easeType","linear",
				"loopType","pingPong",
				"time",0.1f
			)
		);
		// iTween.Stop ends the endless ping-pong after two 0.1 s legs; without it the cannon would
		// keep bobbing.
		yield return new WaitForSeconds(0.2f);
		iTween.Stop(gameObject);

		iTween.ShakePosition(
			gameContainer, 
			iTween.Hash(
				"x",0.02f,
				"y",0.02f,
				"easeType","linear",
				"islocal",true,
				"time",0.5f
			)
		);

		audio.PlayOneShot (soundExplosion);


		// The ball spawns at a fixed world position that does not depend on where the cannon is.
		var canonBallObj = Instantiate(ball,new Vector3(0,-57,0),Quaternion.identity);

		yield return new WaitForSeconds(1);

		iTween.MoveTo(gameObject , iTween.Hash("y",-0.1f,"easeType","linear","time",0.3f));
	}

}
