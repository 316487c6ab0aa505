/*
 * Builds and scrolls the level list. Awake renames the object "SELECTLEVEL", which buyItemShop
 * looks up, and builds one row per "lvl"+i entry in parameterManager.hashLevel. Update drags
 * containerAchievement vertically in viewport units, smoothing with SmoothDamp and keeping its y
 * between 0 and lengthScroll. After release it coasts and bounces back at the edges, but only with
 * more than 5 rows. Buttons call scrollEnable(false) while pressed, and rows off screen are
 * deactivated.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class shopList : MonoBehaviour{

	private parameterManager paramManager;
	private int length = 0;
	private Hashtable listShop;

	public GameObject planche;
	public float heightPlanche = 0.2f;
	public GameObject myCamera;
	public GameObject containerAchievement;
	public Texture2D[] stars;
	private Vector3 scrollPositionText = Vector3.zero;
	private bool scrolling;
	private float scrollPositionTextDelta = 0;
	private float initScrollY = 0;
	/// <summary>
	/// Smoothed y of the container. It is the value actually written to the container's position.
	/// </summary>
	private float lissage = 0;
	private float zVelocity;
	private float inDragY;
	private float oldPosY;
	private bool inAnimation;
	private Vector3 initClicVector;
	/// <summary>
	/// Per-frame offset added to the coasting target after a release. It decays each frame, and
	/// scrollEnable resets it.
	/// </summary>
	private float magnitude;
	private float lengthScroll;
	private Vector3 posEnd;
	private int lengthScore;
	private bool scrollable = true;
	private GameObject endInView;

	private UnityScript.Lang.Array tabBtBuy = new UnityScript.Lang.Array();

	void Awake(){
		name = "SELECTLEVEL";
		paramManager = GameObject.Find("parameterManager").GetComponent<parameterManager>();
		show();
	}
	
	public void scrollEnable(bool b){
		magnitude = 0;
		scrollable = b;
	}

	public void show(){
		// The rows below look up keys "lvl0" to "lvl(n-1)" in this table, n being its entry count.
		listShop = paramManager.hashLevel;
		StartCoroutine(buildListShop(false));
	}	
	
	public void launchLevel(string str){
		PlayerPrefs.SetString("typeLevel", str);
		Application.LoadLevel("game");
	}

	void Update(){
		if(!myCamera.camera.enabled)return;
		if(!scrollable){
			magnitude = 0;
			scrolling = false;
		}else{
			if(Input.GetMouseButtonDown(0)){
				var compt = myCamera.camera.ScreenToViewportPoint(Input.mousePosition);
				// Presses outside the camera's viewport (0 to 1, exclusive) do not start a drag.
				if(compt.x <= 0 || compt.x >= 1 || compt.y <= 0 || compt.y>= 1){}else{
					var ctMouseClick = new Vector3(compt.x, compt.y, transform.position.z);
					initClicVector = ctMouseClick;
					// Offset between the finger and the container. Container y 0.3 pressed at 0.6
					// gives 0.3; dragging to 0.8 then targets 0.5.
					initScrollY = ctMouseClick.y - containerAchievement.transform.position.y;
					scrolling = true;
				}
			}else if(Input.GetMouseButtonUp(0)){
				if(lengthScore>5 && scrolling)scrolling = false;
				scrolling = false;
			}
			// Lists of 5 rows or fewer never move.
			if(scrolling && lengthScore>5){
				var dragCompt = myCamera.camera.ScreenToViewportPoint(Input.mousePosition);
				var ctMouseClickDrag = new Vector3(dragCompt.x, dragCompt.y, transform.position.z);
				lissage = Mathf.SmoothDamp(lissage, ctMouseClickDrag.y - initScrollY, ref zVelocity, 0.1f);
				//CheckBounds to not go too high or too low
				if(lissage > lengthScroll){
					lissage = lengthScroll;
					var positionTop = containerAchievement.transform.position;
					positionTop.y = lissage;
					containerAchievement.transform.position = positionTop;
				}else if(lissage < 0){
					lissage = 0;
					var positionLow = containerAchievement.transform.position;
					positionLow.y = lissage;
					containerAchievement.transform.position = positionLow;
				}
				//display
				var positionDisplay = containerAchievement.transform.position;
				positionDisplay.y = lissage;
				containerAchievement.transform.position = positionDisplay;

				inDragY = ctMouseClickDrag.y - initScrollY;
				//Calculate magnitude for inertia
				var vector = new Vector3(posEnd.x, posEnd.y, transform.position.z) - myCamera.camera.ScreenToViewportPoint(Input.mousePosition);
				// Squared drag distance times 10, positive when the finger moved up, gives the fling
				// speed for the release.
				if(vector.y <= 0)magnitude = vector.sqrMagnitude*10; else magnitude = -vector.sqrMagnitude*10;
				posEnd = myCamera.camera.ScreenToViewportPoint(Input.mousePosition);
			}else if(!scrolling && lengthScore>5){
				// Returning here also skips the row visibility pass at the end of Update.
				if(magnitude == 0)return;
				else if(containerAchievement.transform.position.y < lengthScroll && containerAchievement.transform.position.y > 0){
					// Inside the bounds the fling decays by 1.1 per frame: 0.5 becomes about
					// 0.455, then about 0.413.
					magnitude /= 1.1f;
				}else{
					//boderline reached
					if(containerAchievement.transform.position.y > lengthScroll){
						lissage = lengthScroll;
						var position = containerAchievement.transform.position;
						position.y = lissage;
						containerAchievement.transform.position = position;
					}else if(containerAchievement.transform.position.y < 0){
						lissage = 0;
						var positionBottom = containerAchievement.transform.position;
						positionBottom.y = lissage;
						containerAchievement.transform.position = positionBottom;
					}
					// At an edge the fling reverses at half strength, so 0.4 becomes -0.2,
					// producing the bounce.
					magnitude = (magnitude/2)*-1;
				}

				lissage = Mathf.SmoothDamp(lissage, containerAchievement.transform.position.y + magnitude, ref zVelocity, 0.02f);
				var positionInertia = containerAchievement.transform.position;
				positionInertia.y = lissage;
				containerAchievement.transform.position = positionInertia;
			}
			
			//display only around screen
			foreach(Transform container in containerAchievement.transform){
				// With heightPlanche 0.2, rows stay active between world y -0.2 and 1.2.
				if(container.position.y > 1+heightPlanche || container.position.y < 0-heightPlanche){
					container.gameObject.SetActiveRecursively(false);
				}else{
					container.gameObject.SetActiveRecursively(true);
				}
			}
		}
	}


	//build shop
	public IEnumerator buildListShop(bool @bool){
		//clear
		foreach(Transform ob in containerAchievement.transform){
			Destroy(ob.gameObject);
		}
		// Destroy takes effect at the end of the frame. Waiting keeps the GameObject.Find checks
		// below from finding rows that are about to be removed.
		yield return new WaitForFixedUpdate();
		
		var nb = listShop.Count;
		
		lengthScore = nb;
		// Highest container y. For 10 entries at 0.2 each, this is 2 - 1 = 1.0.
		lengthScroll = heightPlanche*nb-1;
		for(var i = 0; i<nb; i++){
			var hashData = listShop["lvl"+i] as Hashtable;
			// Rows step down from local y 0.9: row 0 at 0.9, row 1 at 0.7 with the default height.
			var pos = new Vector3(0.5f, 0.9f-heightPlanche*(i), 0);
			GameObject newPlanche;
			if(!GameObject.Find("plancheShop"+i)){
				newPlanche = (GameObject)Instantiate(planche, new Vector3(100,100,10), Quaternion.identity);
				newPlanche.name = "plancheShop"+i;
				newPlanche.transform.parent = containerAchievement.transform;
				newPlanche.transform.localPosition = pos;
			}else{
				newPlanche = GameObject.Find("plancheShop"+i);
			}
			foreach(Transform picture in newPlanche.transform){
				//NAME
				if(picture.name=="nom"){
					picture.guiText.text = "level "+i + " - "+hashData["typeLevel"];
				}
				//BUTTON
				if(picture.name=="btGo"){
					// The button child is renamed "lvl"+i. buyItemShop sends its object's name to
					// launchLevel, so that name becomes the saved "typeLevel".
					picture.name = "lvl"+i;
				}
	
				//Updating score 
				if(picture.name=="stars"){
					// Unsaved levels read 0, and their stars image is hidden. Any other saved
					// value is used as an index into stars.
					var idStar = PlayerPrefs.GetInt("star_lvl"+i);
					if(idStar > 0){
						picture.guiTexture.texture = stars[idStar];
					}else{
						picture.guiTexture.enabled = false;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Same 1.1x pulse as buyItemShop, but inAnimation is cleared only when the object is named
	/// "btBuy".
	/// </summary>
	public IEnumerator buttonAnimation(GameObject ob){
		var scale = ob.transform.localScale;
		inAnimation = true;
		iTween.ScaleTo(ob, iTween.Hash("x", ob.transform.localScale.x*1.1f,"y", ob.transform.localScale.y*1.1f, "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
		yield return new WaitForSeconds(0.2f);
		iTween.Stop(ob);
		ob.transform.localScale = scale;
		if(ob.name == "btBuy")inAnimation = false;
	}
	
	/// <summary>
	/// Adds thousands separators to digit strings of 4 to 7 characters. "1234" gives "1,234",
	/// "123456" gives "123,456", and "1234567" gives "1,234567" and then "1,234,567". Other lengths
	/// are returned unchanged.
	/// </summary>
	public string arrangeNumber(string str){
		if(str.Length==4){
			str = str.Insert(1, ",");
		}else if(str.Length==5){
			str = str.Insert(2, ",");
		}else if(str.Length==6){
			str = str.Insert(3, ",");
		}else if(str.Length==7){
			str = str.Insert(1, ",");
			str = str.Insert(5, ",");
		}
		return str;
	}
}
