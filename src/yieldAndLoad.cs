/*
 * Waits half a second, then starts loading the scene named by where asynchronously.
 */
using UnityEngine;
using System.Collections;

public class yieldAndLoad : MonoBehaviour {
	AsyncOperation async;
	public string where;
	
	public IEnumerator Start () {
    	yield return new WaitForSeconds(0.5f);
		
		async = Application.LoadLevelAsync(where);
    }
}
