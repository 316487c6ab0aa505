using UnityEngine;

/// <summary>
/// Start is empty, so this component adds no behaviour.
/// </summary>
public class water : MonoBehaviour {
	
	// Use this for initialization
	public void Start () {
	
	}
}
