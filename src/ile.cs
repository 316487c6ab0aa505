using UnityEngine;

[System.Serializable]
public class ile : MonoBehaviour{
	// The level number N of the island lvlN, set in the scene.
	public int id;

	public virtual int getID(){
		return id;
	}
}
