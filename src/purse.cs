using UnityEngine;

/// <summary>
/// The purse on a carousel item: myItem gives it the item's index, and a tap on it while it shows
/// opens the shop on that item (myItem.goToShop on the item select, the root of the carousel).
/// </summary>
[System.Serializable]
public class purse : MonoBehaviour{
	private int id;

	public void setId(int i){
		id = i;
	}

	void Update(){
		if(Input.GetMouseButtonDown(0) && guiTexture.color.a > 0 && guiTexture.HitTest(Input.mousePosition)){
			transform.root.SendMessage("goToShop", id);
		}
	}
}
