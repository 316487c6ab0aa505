/*
 * Keeps this object across scene loads if flagged, otherwise destroys it.
 */
using UnityEngine;

public class garlemexVers : MonoBehaviour {
	public bool garlemexVersion;

	public void Awake () {
		if(garlemexVersion)
			DontDestroyOnLoad(gameObject);
		else
			Destroy(gameObject);
	}
}
