using UnityEngine;

[System.Serializable]
public class infoPanel : MonoBehaviour{
	public GUITexture btPlay;
	public Texture2D texPlay;
	public Texture2D texStop;

	/// <summary>
	/// A used altar shows its play button stopped.
	/// </summary>
	public virtual void setStop(bool stop){
		btPlay.texture = stop ? texStop : texPlay;
	}
}
