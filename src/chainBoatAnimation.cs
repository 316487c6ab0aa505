/*
 * Plays one of eight texture sequences on the GUI texture as a flipbook. Awake collects the
 * sequences into listAnimation in order, so setAnimation takes ids 0 to 7. Each Update derives the
 * frame from the time since the last setAnimation, so every switch restarts at frame 0.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class chainBoatAnimation : MonoBehaviour{
	public int fps = 10;
	public int totalCells;
	private Array selectedAnimation;
	private float oldTime;
	private int currentIndex = 0;
	public bool loopMode = true;
	public bool invert = false;
	private Vector3 scaleOrigine;
	public Texture[] animation1;
	public Texture[] animation2;
	public Texture[] animation3;
	public Texture[] animation4;
	public Texture[] animation5;
	public Texture[] animation6;
	public Texture[] animation7;
	public Texture[] animation8;
	public Array listAnimation = new Array();
	private int lastId;
	private float randTimer;

	public virtual void Awake(){
		listAnimation.Push(animation1);
		listAnimation.Push(animation2);
		listAnimation.Push(animation3);
		listAnimation.Push(animation4);
		listAnimation.Push(animation5);
		listAnimation.Push(animation6);
		listAnimation.Push(animation7);
		listAnimation.Push(animation8);

		selectedAnimation = animation1;
		totalCells = selectedAnimation.length;
		setAnimation(0);	
	}
	
	public virtual void Update () {
		SetSpriteAnimation(selectedAnimation,fps);
	}

	public virtual void setFPS(int nb){
		fps = nb;
	}

	public virtual void setAnimation(int id){
		lastId = id;
		// Ids index listAnimation directly, in the order pushed in Awake.
		selectedAnimation = (System.Array)listAnimation[id];
		totalCells = selectedAnimation.length;
		// Resetting oldTime restarts the frame count from this moment.
		oldTime = Time.time;
	}
	
	public virtual void setLoopMode(bool loop){
		loopMode = loop;
	}
	
	public virtual void setInvert(bool inverted){
		invert = inverted;
	}
	
	/// <summary>
	/// Update passes the selectedAnimation and fps fields, so these parameters mirror the current
	/// state.
	/// </summary>
	public virtual void SetSpriteAnimation(Array selectedAnimation, int fps){		 
		// Calculate index
		int index = (int)((Time.time - oldTime) * fps);
		if(loopMode){
			// repeat when exhausting all cells
			index = index % totalCells;
		}else{
			// Otherwise, just set to last cell (Pause on last cell)
			if (index < totalCells) {
                index = index % totalCells;	  
            }else {
                index = totalCells - 1;
            }
			 
		}
		 
		Texture texture = selectedAnimation[index] as Texture;
		guiTexture.texture = texture;
	}
	
}
