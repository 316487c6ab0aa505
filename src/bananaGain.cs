using UnityEngine;
using System.Collections;

[System.Serializable]
public class bananaGain : MonoBehaviour{
	/// <summary>
	/// Shows "+n", the bananas that a chain has just won, for one second.
	/// </summary>
	public IEnumerator go(int n){
		guiText.text = "+"+n;
		yield return new WaitForSeconds(1);
		guiText.text = "";
	}
}
