/*
 * Builds a vertically scrolling list of achievement panels and moves it by drag and by an inertial
 * glide. Start calls show, which reads the achievement data from the scene object named
 * "achievementManager", turns on the camera and starts the build coroutine. The coroutine clears
 * the container, puts finished achievements first, fills one panel per achievement and then
 * re-enables scrolling. Update does nothing until the camera is on, and it stops scrolling while a
 * popup is flagged. It shares lissage, zVelocity and magnitude between dragging and gliding, keeps
 * the container Y between 0 and lengthScroll, and hides panels that are out of view.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class achievementList : MonoBehaviour
{

	private achievementManager achievManager;
	private int length;
	/// <summary>
	/// Keyed by the string index "0" to "n-1"; each entry is a Hashtable read for codeName,
	/// propertyValue, img, name, credit and texte.
	/// </summary>
	private Hashtable listAchievement;
	
	public GameObject planche;
	/// <summary>
	/// Vertical spacing of the panels in viewport units, also used as the margin when hiding panels
	/// that are out of view.
	/// </summary>
	public float heightPlanche = 0.2f;
	
	public GameObject myCamera;
	public GameObject containerAchievement;
	
	public Texture2D doneIcon;
	public Texture2D fondDone;
	public Texture2D fondNone;
	public Texture2D medalDone;
	
	private Vector3 scrollPositionText = Vector3.zero;
	
	private bool scrolling = false;
	private float scrollPositionTextDelta = 0;
	private float initScrollY = 0;
	/// <summary>
	/// Smoothed container Y; SmoothDamp moves it toward the finger while dragging and toward the
	/// glide target after release, carrying its speed in zVelocity.
	/// </summary>
	private float lissage = 0;
	
	
	private float zVelocity = 0.0f;
	private float inDragY = 0;
	private float oldPosY = 0;
	private bool inAnimation = false;
	private Vector3 initClicVector;
	/// <summary>
	/// Signed glide speed taken from the last drag frame and decayed each frame once the finger is
	/// lifted.
	/// </summary>
	private float magnitude = 0;
	/// <summary>
	/// Highest container Y, set by the build as heightPlanche * count - 1; for example, 10 panels
	/// of 0.2 give 1.
	/// </summary>
	private float lengthScroll = 0;
	
	private Vector3 posEnd;
	
	/// <summary>
	/// Number of panels; drag and glide only run when it is above 5.
	/// </summary>
	private int lengthScore = 0;
	
	private bool scrollable = true;
	
	
	private GameObject endInView;
	public bool popupHere = false;
	
	
	
	
	private string currentAchievementSelected;
	
	public void Awake()
	{
		gameObject.name = "achievement";
	}
	/// <summary>
	/// Zeroing magnitude stops any glide in progress whichever way the flag is set.
	/// </summary>
	public void scrollEnable(bool b){//n'active plus le mode scrollable
		magnitude = 0;
		scrollable = b;
	}
	
	public void Start(){
		show();
	}
	public void show(){
		GameObject go = GameObject.Find("achievementManager");	
		achievManager = go.GetComponent<achievementManager>();
		length = achievManager.getAchievementList_length();
		listAchievement = achievManager.getHashAchievement();
		myCamera.camera.enabled = true;
		myCamera.SendMessage("forceSize");
		StartCoroutine(buildListAchievement(false));
	}


	public void Update(){
		
		if(!myCamera.camera.enabled){//on n'execute rien tant que la caméra n'est pas visible
			return;
		}
		
		
		
		if(!scrollable || popupHere){//n'active plus le mode scrollable
			magnitude = 0;
			scrolling = false;
			return;
		}		
			
		if (Input.GetMouseButtonDown(0)){			
			Vector3 viewClic = myCamera.camera.ScreenToViewportPoint(Input.mousePosition);
			// Only a press strictly inside the camera's viewport starts a drag.
			if(viewClic.x > 0 && viewClic.x < 1 && viewClic.y > 0 && viewClic.y < 1){
			initClicVector = new Vector3(viewClic.x, viewClic.y, transform.position.z);
			// Stores the offset between the finger and the container, so the list keeps that
			// offset instead of jumping under the finger.
			initScrollY = initClicVector.y - containerAchievement.transform.position.y;
			scrolling = true;
			}
			
		}else if(Input.GetMouseButtonUp(0)){
				// Whatever the panel count, a release only ends the drag; the glide then runs on
				// the magnitude left by the last drag frame.
				if(lengthScore > 5){
					if(scrolling){//glissement inertiel
						scrolling = false;
					}
				}				
				scrolling = false;
		}
		
		if(scrolling){
			if(lengthScore > 5){
				Vector3 viewDelta = myCamera.camera.ScreenToViewportPoint(Input.mousePosition);		
				// Target is the finger Y minus the stored offset, reached with a 0.1 s smooth
				// time.
				lissage = Mathf.SmoothDamp(lissage, (viewDelta.y - initScrollY), ref zVelocity, 0.1f);
				
				// Clamped to [0, lengthScroll]; with lengthScroll 1, a value of 1.2 becomes 1.
				if (lissage > lengthScroll){
					lissage = lengthScroll;
					setContainerY(lissage);
				}else if (lissage < 0){
					lissage = 0;
					setContainerY(lissage);
				}
				
					
				
				setContainerY(lissage);
				
				
				inDragY = viewDelta.y - initScrollY;			
				// The finger's movement since last frame becomes a signed, squared and scaled
				// speed that is kept after release for the inertial glide. Going up gives a
				// positive value, going down a negative one, as the list follows the finger.
				Vector3 v = new Vector3(posEnd.x, posEnd.y, transform.position.z) - myCamera.camera.ScreenToViewportPoint(Input.mousePosition);
			
				if(v.y <= 0){
					magnitude = v.sqrMagnitude * 10;
				}else{
					magnitude = -v.sqrMagnitude * 10;
				}				
								
				posEnd = myCamera.camera.ScreenToViewportPoint(Input.mousePosition);
			}
		}else if(!scrolling){
		
			if(lengthScore > 5){
				if (Mathf.Abs(magnitude) > 0.0001f){
										
					// At or past a bound the speed is also divided by 1.1, and the position is
					// snapped back inside.
					if(containerAchievement.transform.position.y >= lengthScroll || containerAchievement.transform.position.y <= 0){
						magnitude /= 1.1f;
					}
					//on recentre la liste si on est hors des bornes;
					if(containerAchievement.transform.position.y > lengthScroll){
						setContainerY(lengthScroll);
					}else if(containerAchievement.transform.position.y < 0){
						setContainerY(0);
					}
					//fin du recentre
					magnitude = magnitude / 2;
						
					
					// The glide aims at the current Y plus magnitude, which is halved just above
					// each frame: 0.08, 0.04, 0.02, and so on, until it falls under 0.0001.
					lissage = Mathf.SmoothDamp(lissage, (containerAchievement.transform.position.y + magnitude), ref zVelocity, 0.02f);				
					setContainerY(lissage);
				}
			}
		}
		
		
		
		
		
		
		foreach (Transform achievementPlanche in containerAchievement.transform){//optimisation les planches achievement
			// With heightPlanche 0.2, panels outside world Y -0.2 to 1.2 are deactivated along
			// with their children.
			if(achievementPlanche.position.y > 1 + heightPlanche || achievementPlanche.position.y < 0 - heightPlanche){
				achievementPlanche.gameObject.SetActiveRecursively(false);
			}else{
				achievementPlanche.gameObject.SetActiveRecursively(true);
			}		
		}
		
	}//fin update
	
	
	/// <summary>
	/// Changes only Y and keeps the container's X and Z.
	/// </summary>
	private void setContainerY(float y){
		Vector3 containerPos = containerAchievement.transform.position;
		containerPos.y = y;
		containerAchievement.transform.position = containerPos;
	}
	
	
	public IEnumerator buildListAchievement(bool @bool){
		//destroy des planches
		foreach (Transform ob in containerAchievement.transform){
			// Unity defers Destroy to the end of the frame; the coroutine yields once before
			// rebuilding.
			Destroy(ob.gameObject);
		}//fin destroy
		yield return new WaitForFixedUpdate();
		
					
		
		int nb = length;
		bool exist = false;
		Vector3 posCurrentMission = new Vector3(-1, -1, -1);
		lengthScore = nb;
		lengthScroll = heightPlanche * lengthScore - 1;
		
		List<int> orderArray = new List<int>();
		
		// selectAchievement runs before the active set is read; that set is keyed by string index
		// like the full list.
		achievManager.selectAchievement();
		Hashtable hashActive = achievManager.getActiveAchievement();
		
		
		for (int r = 0; r < nb; r++){
			Hashtable hashDataOrder = (Hashtable)listAchievement[r + ""];
			int isDoneOrder = PlayerPrefs.GetInt(hashDataOrder["codeName"] + "");
			
			// A stored -100 marks a finished achievement, and any other value is a progress count;
			// finished ones go to the front in reverse order, so with done entries 2 and 5 among 6
			// the order is 5, 2, 0, 1, 3, 4.
			if(isDoneOrder == -100){
				orderArray.Insert(0, r);
			}else{
				orderArray.Add(r);
			}		
		}

		
		
		
		
		for (int i = 0; i < nb; i++){
			
			int idOrder = orderArray[i];
			Hashtable hashData = (Hashtable)listAchievement[idOrder + ""];
			int isDone = PlayerPrefs.GetInt(hashData["codeName"] + "");
			
			float progress;
			
			
			int propertyValue = Convert.ToInt32(hashData["propertyValue"]);
			
			
				
			
			//est il actif ?----------
			bool isActive = false; 
			// Linear search of the active entries, comparing codeName through object.Equals.
			for(int j = 0; j < hashActive.Count; j++){
				Hashtable tempH = (Hashtable)hashActive[j + ""];
				string n = (string)tempH["codeName"];
				if(Equals(n, hashData["codeName"])){
					isActive = true;
					break;
				}
			}
			//fin est il utilisé
			
			if(isDone != -100){
				// Percent done, capped at 100; propertyValue 20 and isDone 5 give 25, which sets
				// the bar's X scale to 0.25.
				progress = 100f / propertyValue * isDone;
				if(progress > 100){
					progress = 100;
				}
			}else{
				progress = 100;
			}
			
			
			
			// Panel i sits at local Y 0.9 - heightPlanche * i; with 0.2 that gives 0.9, 0.7, 0.5
			// and so on.
			Vector3 pos = new Vector3(0.5f, 0.9f + (-heightPlanche * i), 0);
			
			GameObject inst;
			if(!GameObject.Find("plancheAchievement" + i)){
				// Spawned away from the view, then parented and placed by local position.
				inst = (GameObject)Instantiate(planche, new Vector3(100, 100, 10), Quaternion.identity);//on sort la planche de la scene
				inst.name = "plancheAchievement" + i;
				inst.transform.parent = containerAchievement.transform;
				inst.transform.localPosition = pos;
			}else{//si elle existe déja
				// A panel already in the scene under this name is reused, and its position is left
				// as it is.
				inst = GameObject.Find("plancheAchievement" + i);
				exist = true;
			}
			 
			
			foreach (Transform child in inst.transform){
					if(child.name == "progressBar"){
						foreach (Transform barre in child){
							if(barre.name == "barre"){
								Vector3 barreScale = barre.localScale;
								barreScale.x = progress / 100;
								barre.localScale = barreScale;
							}
							}
						}
					if(child.name == "fondPlanche"){
						if(isDone == -100){
							child.guiTexture.texture = fondDone;
						}else{
							// The first unfinished panel sets posCurrentMission with Y forced to
							// 0; if every achievement is finished it stays (-1,-1,-1), and the
							// container is moved to Y -1 below.
							if(isActive || isDone != -100){
								if(posCurrentMission == new Vector3(-1, -1, -1)){
									posCurrentMission = pos;
									posCurrentMission.y = 0;
									
									
									lissage = posCurrentMission.y;
								
								}
								
							}
						}
							
					}
						
					if(child.name == "img"){
						child.guiTexture.texture = Resources.Load("new_element_ingame_UI/achievements_export/" + hashData["img"], typeof(Texture2D)) as Texture2D;
					}
					
					if(child.name == "nom"){
						child.guiText.text = (string)hashData["name"];
					}
					
					if(child.name == "gain"){
						child.guiText.text = "" + hashData["credit"];
						// The reward text is hidden on finished achievements.
						if(isDone == -100){
							child.guiText.enabled = false;
						}
					}
					
					if(child.name == "descr"){
						child.guiText.text = (string)hashData["texte"];
					}
							
						
			}//fin for planche
			exist = false;
		}//fin for general
		
		
		
		
		
		
		
		
		print(posCurrentMission);
		
		setContainerY(posCurrentMission.y);


		
		// Scrolling comes back only after every panel is filled.
		scrollEnable(true);
	}//fin function build
	
	
	
	
	
	
	
	
	
	
	
	
	
	
		
	/// <summary>
	/// True when money plus n stays at 0 or above; a cost is passed as a negative n, so money 50
	/// and n -80 give false.
	/// </summary>
	public bool checkMoney(int n){
		int s = PlayerPrefs.GetInt("money");
		if(s + n < 0){	
			return false;
		}else{
			return true;
		}		
	}//fin checkMoney
	
	/// <summary>
	/// Pulses the object to 1.1 times its scale in a 0.1 s ping-pong, stops it after 0.2 s and
	/// restores the saved scale; inAnimation is set but not cleared here.
	/// </summary>
	public IEnumerator buttonAnimation(GameObject ob){
		Vector3 obScale = ob.transform.localScale;
		inAnimation = true;	
		iTween.ScaleTo(ob, iTween.Hash("x", (ob.transform.localScale.x * 1.1f), "y", (ob.transform.localScale.y * 1.1f), "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
		yield return new WaitForSeconds(0.2f);
		iTween.Stop(ob);
		ob.transform.localScale = obScale;
	}//fin animation
	
	/// <summary>
	/// Adds thousands commas only to strings of 4 to 7 characters, so "1234" becomes "1,234" and
	/// "123456" becomes "123,456"; other lengths are returned unchanged.
	/// </summary>
	public string arrangeNumber(string str){
		
		if(str.Length == 4)
		{
			str = str.Insert(1, ",");
		}
		else
		{
			if(str.Length == 5)
			{
				str = str.Insert(2, ",");
			}else{
				if(str.Length == 6)
				{
					str = str.Insert(3, ",");
				}else{
					if(str.Length == 7)
					{
						str = str.Insert(1, ",");
						// After the first insert the string has 8 characters, so index 5 turns
						// "1,234567" into "1,234,567".
						str = str.Insert(5, ",");
					}			
				}
			}
		}
		return str;
	}//fin inser vigule dans montant
}
