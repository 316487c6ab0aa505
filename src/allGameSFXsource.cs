/*
 * Forwards setSound to each non-null object in listSFX; objects lacking a receiver raise no error.
 */
using UnityEngine;

[System.Serializable]
public class allGameSFXsource : MonoBehaviour
{
	public GameObject[] listSFX;
	
	public virtual void setSound (){
		for(int i=0;i < listSFX.Length;i++){
			if(listSFX[i] != null)
				listSFX[i].SendMessage("setSound",SendMessageOptions.DontRequireReceiver);
		}
	}
}
