/*
 * Plays eight texture sequences as the same time-based flipbook and adds a mood, etat, that steers
 * which sequence follows. For objects not named boss, setAnimation remaps ids: 1 sets angry, 3 and
 * 4 set cool, and 5 becomes 1 when angry or 4 otherwise. On a sequence's last frame,
 * SetSpriteAnimation holds until a random timer set by setAnimation runs out. It then picks 3 or
 * 4, or repeats 1 after 1; the boss always goes to 1.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class chainImage : MonoBehaviour{
	//FPS
	public int fps = 10;
	
	//number of images of the animation
	public int totalCells;
	
	
	//Current Animated Texture
	private Array selectedAnimation;
	//Last Animated Time
	private float oldTime;
	//Current Index
	private int currentIndex = 0;
	
	//Boolean for repaet or not...
	public bool loopMode = true;
	
	//Play animation in Reverse
	public bool invert = false;
	
	private Vector3 scaleOrigine;
	
	/////////////////ANIMATION TABLE !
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
	private string etat = "cool";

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
				
	}
	
	public virtual void Update () {
		SetSpriteAnimation(selectedAnimation,fps);
	}
	
	public virtual void setFPS(int nb){
		fps = nb;
	}
	
	public virtual void setAnimation(int id){
		if((id == 1) && gameObject.name != "boss"){
			etat = "angry";
		}else if((id == 3 && gameObject.name != "boss") || (id == 4 && gameObject.name != "boss")){
			etat = "cool";
		}else if (id == 5 && gameObject.name != "boss"){
			if(etat == "angry"){
				id = 1;
			}else{
				etat = "cool";
				id = 4;
			}
		}

		lastId = id;
		selectedAnimation = (System.Array)listAnimation[id];
		totalCells = selectedAnimation.length;
		oldTime = Time.time;
		// Random.Range with int arguments excludes the upper bound, so the hold lasts a whole 4 to
		// 14 seconds.
		randTimer = Random.Range(4,15);
	}
	
	public virtual void setLoopMode(bool loop){
		loopMode = loop;
	}
	
	public virtual void setInvert(bool inverted){
		invert = inverted;
	}

	public virtual void SetSpriteAnimation(Array selectedAnimation, int fps){		 
		// Calculate index
		int index = (int)((Time.time - oldTime) * fps);
		
		// active Loop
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

		

		if(index == totalCells - 1 && lastId == 5 && gameObject.name != "boss"){
			var rand = Random.Range(0,2);
			print("etat = "+etat);
			if (etat == "cool") {
				if (rand == 0){
					setAnimation(3);
				}else{
					setAnimation(4);
				}
			}else{
				setAnimation(1);
			}
		}

		// Example: with randTimer 6, the last frame keeps reappearing until 6 s after
		// setAnimation. The switch happens the next time the last frame comes up after that.
		if((index == totalCells - 1) && (Time.time - oldTime <= randTimer)){
			//calme
		}else if(index == totalCells - 1){
			//nerveux
			if(gameObject.name != "boss"){
				// An angry object keeps replaying sequence 1; others pick 3 or 4 with equal odds.
				if(lastId != 1){
					var rand2 = Random.Range(0,2);
					if (rand2 == 0) {
						setAnimation(3);
					}else{
						setAnimation(4);
					}
				}else{
					setAnimation(1);
				}
			}else{
				setAnimation(1);
			}
		}
		 
		// selectedAnimation here is the parameter, so a switch made above shows only from the next
		// Update on.
		Texture texture = selectedAnimation[index] as Texture;
		guiTexture.texture = texture;
	}

}
