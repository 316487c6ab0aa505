using UnityEngine;

/// <summary>
/// On the achievement list's camera: forceSize, sent before the list is built, makes the camera
/// cover the whole screen.
/// </summary>
[System.Serializable]
public class forceCameraSize : MonoBehaviour{
	public void forceSize(){
		camera.rect = new Rect(0, 0, 1, 1);
	}
}
