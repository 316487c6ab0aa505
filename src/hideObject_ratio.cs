/*
 * Hides this GUI texture at startup when the main camera's width-to-height aspect is below 0.6.
 */
using UnityEngine;

[System.Serializable]
public class hideObject_ratio : MonoBehaviour
{
	public virtual void Awake (){
		float aspect = Camera.main.aspect;
		
		if(aspect < 0.6f) {
			gameObject.guiTexture.enabled = false;
		}
	}
}
