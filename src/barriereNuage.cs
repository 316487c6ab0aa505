using UnityEngine;
using System.Collections;

[System.Serializable]
public class barriereNuage : MonoBehaviour{
	/// <summary>
	/// The clouds rise out of sight; 3 s later, when the map has moved the barrier to its next
	/// separator, they are back in place there.
	/// </summary>
	public virtual IEnumerator initLeave(){
		Vector3 home = transform.localPosition;
		iTween.MoveTo(gameObject, iTween.Hash("y", home.y + 8, "easeType", "easeInSine", "time", 2.5f));
		yield return new WaitForSeconds(3f);
		iTween.Stop(gameObject);
		Vector3 back = transform.localPosition;
		back.y = home.y;
		transform.localPosition = back;
	}
}
