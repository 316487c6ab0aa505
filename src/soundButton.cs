/*
 * Toggles a sound or music setting stored in PlayerPrefs under the key in type, where 0 means on
 * and any other value off, and shows the matching texture. A click counts only when both press and
 * release land on the button. On each change it sends setSound to the main camera for sfx, or
 * otherwise to the music object of the current scene. On the options scene, clicks are ignored
 * while either popup sits below y 1.
 */
using UnityEngine;

public class soundButton : MonoBehaviour {
	public Texture2D textureOn = null;
	public Texture2D textureOff = null;
	public string type;
	bool onButton = false;
	/// <summary>
	/// Cached preference: 0 shows textureOn, any nonzero value textureOff.
	/// </summary>
	int sound = 0;
	GameObject help;
	GameObject credit;
	
	public void Start(){
		sound = PlayerPrefs.GetInt(type);
				
		if (sound == 0)
			guiTexture.texture = textureOn;
		else
			guiTexture.texture = textureOff;
		
		if (Application.loadedLevelName == "options") {
			help = GameObject.Find ("popup_help");
			credit = GameObject.Find ("popup_credit");
		}
	}
	
	/// <summary>
	/// Repeats Start's preference read and texture choice without the popup lookup.
	/// </summary>
	public void initSoundBT(){
		sound = PlayerPrefs.GetInt(type);
				
		if (sound == 0)
			guiTexture.texture = textureOn;
		else
			guiTexture.texture = textureOff;
	}
	
	public void Update () {
		if (Input.GetMouseButtonDown (0)) {
			
			if(Application.loadedLevelName == "options"){
				if(help.transform.position.y < 1)
					return;
				if(credit.transform.position.y < 1)
					return;
			}
						
			if (guiTexture.HitTest (Input.mousePosition) && !onButton) {
				onButton = true;
			}
			
		} else if (Input.GetMouseButtonUp (0)) {
			
			if(Application.loadedLevelName == "options"){
				if(help.transform.position.y < 1)
					return;
				if(credit.transform.position.y < 1)
					return;
			}
		
			if (guiTexture.HitTest (Input.mousePosition) && onButton ) {
				
				if(sound == 0){
					guiTexture.texture = textureOff;
					PlayerPrefs.SetInt(type,1);
					sound = 1;
					if(type == "sfx")
						Camera.main.SendMessage("setSound");
					else
						if(Application.loadedLevelName =="game")
							GameObject.Find("musicGame").SendMessage("setSound");
					else
						GameObject.Find("music").SendMessage("setSound");
						
				}else{
					guiTexture.texture = textureOn;
					PlayerPrefs.SetInt(type,0);
					sound = 0;
					// Only turning on sets the global listener volume to 1; turning off leaves it
					// as it is.
					AudioListener.volume = 1;
					if(type == "sfx")
						Camera.main.SendMessage("setSound");
					else
						if(Application.loadedLevelName =="game")
							GameObject.Find("musicGame").SendMessage("setSound");
					else 
						GameObject.Find("music").SendMessage("setSound");
				}
				
			}
			// Every release clears the press, so a release on the button after a press elsewhere does nothing.
			onButton = false;
		
		}
	}
	
	/// <summary>
	/// Sets the state without a click: false stores 1 and shows textureOff, true stores 0 and shows
	/// textureOn, notifying the same receiver a click would.
	/// </summary>
	public void setAutomatically(bool b){
		if(!b){
			guiTexture.texture = textureOff;
			PlayerPrefs.SetInt(type,1);
			sound = 1;
			if(type == "sfx")
				Camera.main.SendMessage("setSound");
			else
				if(Application.loadedLevelName =="game")
					GameObject.Find("musicGame").SendMessage("setSound");
				else
					GameObject.Find("music").SendMessage("setSound");
		}else{
			guiTexture.texture = textureOn;
			PlayerPrefs.SetInt(type,0);
			sound = 0;
			if(type == "sfx")
				Camera.main.SendMessage("setSound");
			else
				if(Application.loadedLevelName =="game")
					GameObject.Find("musicGame").SendMessage("setSound");
				else
					GameObject.Find("music").SendMessage("setSound");
		}
	}
}
