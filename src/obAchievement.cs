using UnityEngine;
using UnityScript.Lang;

/// <summary>
/// One achievement of the stats grid (prefabs/obAchievement): setID gives its index in myStats'
/// list, and a tap on it asks myStats, on the main camera, for its description.
/// </summary>
[System.Serializable]
public class obAchievement : MonoBehaviour{
	private int id;
	private bool onAchievement = false;

	public void setID(int i){
		id = i;
	}

	void Update(){
		if(Input.GetMouseButtonDown(0)){
			onAchievement = guiTexture.HitTest(Input.mousePosition);
		}else if(Input.GetMouseButtonUp(0) && onAchievement){
			onAchievement = false;
			if(guiTexture.HitTest(Input.mousePosition))
				Camera.main.SendMessage("setDescription", new Array(id, guiTexture.texture));
		}
	}
}
