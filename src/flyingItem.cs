using UnityEngine;
using System.Collections;

[System.Serializable]
public class flyingItem : MonoBehaviour{
	/// <summary>
	/// A cheese or banana flies to the given point in 0.5 s and is gone.
	/// </summary>
	public IEnumerator move(Vector3 to){
		iTween.MoveTo(gameObject, iTween.Hash("x", to.x, "y", to.y, "easeType", "easeInBack", "time", 0.5f));
		yield return new WaitForSeconds(0.5f);
		Destroy(gameObject);
	}
}
