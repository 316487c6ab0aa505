using UnityEngine;
using System.Collections;

/// <summary>
/// The price of a monkey shown over it when it is touched (prefab monkeyCost); enough tells
/// whether the cheese held pays it.
/// </summary>
[System.Serializable]
public class monkeyPrice : MonoBehaviour{
	// The price rises and is gone after a second; red when the cheese held is not enough.
	public IEnumerator init(int price, bool enough){
		guiText.text = ""+price;
		if(!enough)
			guiText.material.color = Color.red;
		iTween.MoveTo(gameObject, iTween.Hash("y", transform.position.y+0.05f, "easeType", "easeOutSine", "time", 0.8f));
		yield return new WaitForSeconds(1);
		Destroy(gameObject);
	}
}
