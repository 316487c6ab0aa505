/*
 * An empty behaviour: Start and Update do nothing, so attaching it has no effect.
 */
using UnityEngine;

[System.Serializable]
public class animationPaint : MonoBehaviour {

	public virtual void Start (){
		
	}

	public virtual void Update (){
		
	}
}
