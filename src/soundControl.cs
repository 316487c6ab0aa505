/*
 * Switches both the sfx and music preferences, muting them when cutSound gets false and enabling
 * them when it gets true. It then tells this object and the current scene's music or menu objects
 * to reapply them, telling scenes apart by loaded level name.
 */
using UnityEngine;

[System.Serializable]
public class soundControl : MonoBehaviour{
	void cutSound(bool b){
		if(!b){	
			PlayerPrefs.SetInt("sfx",1);
			PlayerPrefs.SetInt("music",1);
			// DontRequireReceiver avoids an error when this object has no setSound handler.
			gameObject.SendMessage("setSound",SendMessageOptions.DontRequireReceiver);
			if(Application.loadedLevelName == "game" || Application.loadedLevelName == "storyPanel" || Application.loadedLevelName == "storyEnd" || Application.loadedLevelName == "options"){
				// In the game scene the pause panel, when present, gets setAutomatically with the
				// flag; otherwise the music object rereads the preference.
				if(Application.loadedLevelName == "game"){
					GameObject sPanel = GameObject.Find("scrollPause");
					if(sPanel != null){
						sPanel.BroadcastMessage("setAutomatically",b,SendMessageOptions.DontRequireReceiver);
					}else{
						// Requires an object named musicGame in the scene.
						GameObject.Find("musicGame").SendMessage("setSound",SendMessageOptions.DontRequireReceiver);
					}
				}else if(Application.loadedLevelName == "options"){
					// The options scene passes the flag to every component under menu2 through
					// setAutomatically.
					GameObject.Find("menu2").BroadcastMessage("setAutomatically",b,SendMessageOptions.DontRequireReceiver);
				}else if(Application.loadedLevelName == "storyPanel"){
					GameObject.Find("musicGame").SendMessage("setSound",SendMessageOptions.DontRequireReceiver);
				}else if(Application.loadedLevelName == "storyEnd"){
					GameObject.Find("musicGame").SendMessage("setSound",SendMessageOptions.DontRequireReceiver);
				}
			}else if(Application.loadedLevelName == "map"){
				GameObject.Find("musicPlayer").SendMessage("setSound",SendMessageOptions.DontRequireReceiver);
			}else{
				// Every other scene must have an object named music.
				GameObject.Find("music").SendMessage("setSound",SendMessageOptions.DontRequireReceiver);
			}
			print("CASQUE ENLEVE");
		}else{
			// Same dispatch as above, with both preferences set to 0, which sfxVolume reads as
			// sound on.
			PlayerPrefs.SetInt("sfx",0);
			PlayerPrefs.SetInt("music",0);
			print("CASQUE BRANCHE");
			
			gameObject.SendMessage("setSound",SendMessageOptions.DontRequireReceiver);
			if(Application.loadedLevelName == "game" || Application.loadedLevelName == "storyPanel" || Application.loadedLevelName == "storyEnd" || Application.loadedLevelName == "options"){
				if(Application.loadedLevelName == "game"){
					GameObject sPanel2 = GameObject.Find("scrollPause");
					if(sPanel2 != null){
						sPanel2.BroadcastMessage("setAutomatically",b,SendMessageOptions.DontRequireReceiver);
					}else{
						GameObject.Find("musicGame").SendMessage("setSound",SendMessageOptions.DontRequireReceiver);
					}
				}else if(Application.loadedLevelName == "options"){
					GameObject.Find("menu2").BroadcastMessage("setAutomatically",b,SendMessageOptions.DontRequireReceiver);
				}else if(Application.loadedLevelName == "storyPanel"){
					GameObject.Find("musicGame").SendMessage("setSound",SendMessageOptions.DontRequireReceiver);
				}else if(Application.loadedLevelName == "storyEnd"){
					GameObject.Find("musicGame").SendMessage("setSound",SendMessageOptions.DontRequireReceiver);
				}
			}else if(Application.loadedLevelName == "map"){
				GameObject.Find("musicPlayer").SendMessage("setSound",SendMessageOptions.DontRequireReceiver);
			}else{
				GameObject.Find("music").SendMessage("setSound",SendMessageOptions.DontRequireReceiver);
			}
		}
	}
}
