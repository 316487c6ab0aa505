using UnityEngine;
using System.Collections;

[System.Serializable]
public class bateau : MonoBehaviour{
	public float timeByNode = 0.3f;
	private bool canMove = true;
	private int idPath;
	private parameterManager paramManager;

	public virtual void Awake(){
		paramManager = (parameterManager)GameObject.Find("parameterManager").GetComponent(typeof(parameterManager));
	}

	public virtual void enableMove(){
		canMove = true;
	}

	public virtual void disableMove(){
		canMove = false;
	}

	/// <summary>
	/// Sails from node to node (the "lvlN" pastilles, in level order) from the node nearest the
	/// boat to the one at target. A new path replaces the one being sailed.
	/// </summary>
	public virtual IEnumerator FindPath(Vector3 target){
		if(!canMove)
			yield break;
		int id = ++idPath;
		int from = nearestNode(transform.position);
		int to = nearestNode(target);
		int step = to > from ? 1 : -1;
		if(from != to)
			SendMessage("playSound", "leave");
		for(int i = from; i != to && id == idPath; ){
			i += step;
			Vector3 pos = GameObject.Find("lvl" + i).transform.position;
			iTween.MoveTo(gameObject, iTween.Hash("x", pos.x, "y", pos.y, "easeType", "linear", "time", timeByNode));
			yield return new WaitForSeconds(timeByNode);
		}
		if(from != to && id == idPath)
			SendMessage("playSound", "arrive");
	}

	private int nearestNode(Vector3 pos){
		int best = 0;
		float bestDist = Mathf.Infinity;
		for(int i=0;i<paramManager.hashLevel.Count;i++){
			Vector3 node = GameObject.Find("lvl" + i).transform.position;
			float dist = (node.x - pos.x) * (node.x - pos.x) + (node.y - pos.y) * (node.y - pos.y);
			if(dist < bestDist){
				bestDist = dist;
				best = i;
			}
		}
		return best;
	}
}
