/*
 * Destroys this GUI element once its rectangle covers a screen point: the ship's x position times
 * the screen width, at 80% of the screen height.
 */
using UnityEngine;

[System.Serializable]
public class boatHit : MonoBehaviour {

	private GameObject hitBoat;
	
	public virtual void Awake (){
		hitBoat = GameObject.Find("ship");
	}
	
	public virtual void Update (){
		if(this.guiTexture.HitTest(new Vector3(hitBoat.transform.position.x*Screen.width,Screen.height*0.8f))){
			Destroy(gameObject);
		}
	}
}
