using UnityEngine;
using System.Collections;

/// <summary>
/// The price of a monkey shown over it when it is touched (prefab monkeyCost); enough tells
/// whether the cheese held pays it.
/// </summary>
[System.Serializable]
public class monkeyPrice : MonoBehaviour{
	public IEnumerator init(int price, bool enough){
		yield break;
	}
}
