using UnityEngine;
using System.Collections;

[System.Serializable]
public class scoreboard : MonoBehaviour{
	public GUIText txtList;

	/// <summary>
	/// The scores kept on this device for the level: its best score.
	/// </summary>
	public virtual void buildLocalLeaderBoard(string level){
		txtList.text = "1. " + PlayerPrefs.GetInt("score_" + level);
	}

	/// <summary>
	/// The friends' scores of the level, in the order given; each entry holds "name" and "score".
	/// </summary>
	public virtual void GCfriends(ArrayList ar, string level){
		string list = null;
		for(int i=0;i<ar.Count;i++){
			Hashtable friend = (Hashtable)ar[i];
			if(i > 0)
				list += "\n";
			list += (i+1) + ". " + friend["name"] + " " + friend["score"];
		}
		txtList.text = list;
	}
}
