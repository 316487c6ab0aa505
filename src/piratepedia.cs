/*
 * Runs a collection screen with three views: a grid of boss buttons, a detail sheet for one boss,
 * and a fruit page. Saved PlayerPrefs progress decides which views are filled in. Awake blacks out
 * every boss button, and Start then unlocks as many as there are beaten boss levels and lights up
 * each collected fruit. Update pairs each mouse press with its release on the same button, or
 * reads Escape, and starts buttonAnimation. That coroutine chooses what to do from the clicked
 * object's name. The flags inAnimation, onSheetBoss and onSmoothiePage hold which view is showing
 * and whether a transition is still running.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class piratepedia : MonoBehaviour
{
	/// <summary>
	/// Both managers are found by GameObject name in Start, so objects named parameterManager and
	/// localizationManager must exist in the scene before Start runs.
	/// </summary>
	private localizationManager locaManager;
	private parameterManager paramManager;
	
	private ArrayList monkeyBossNameSplitted = new ArrayList(); 
	private ArrayList monkeyBossName = new ArrayList(); 
	private ArrayList monkeyBossDescr = new ArrayList(); 
	public GameObject decoPage1; 
	public GameObject decoPage2;
	/// <summary>
	/// These store the editor positions of the decor pieces. Start then moves each piece to x = 0,
	/// and showDecoPage and showDecoPageFruit tween between 0 and these stored values.
	/// </summary>
	private Vector3 initPosDecoPage1;
	private Vector3 initPosDecoPage2; 
	public GameObject decoFruitPage1; 
	public GameObject decoFruitPage2; 
	public GameObject decoFruitPage3; 
	public GameObject decoFruitPage4; 
	private Vector3 initPosDecoFruitPage1; 
	private Vector3 initPosDecoFruitPage2; 
	private Vector3 initPosDecoFruitPage3; 
	private Vector3 initPosDecoFruitPage4; 
	public GUIText titleText; 
	public GUIText[] textNameList; 
	public GUITexture[] bossButtonList; 
	public Texture2D[] bossPedia; 
	public Texture2D[] islandPedia; 
	public GUITexture banana; 
	public GUITexture dragonfruit;
	public GUITexture grapefruit;
	public GUITexture grapes;
	public GUITexture mango;
	public GUITexture pineapple;
	public GUITexture pomegranate;
	public GUITexture watermelon;
	public GUITexture smoothieOff; 
	public GUITexture smoothieOn; 
	private Vector3 sizeBtBoss; 
	private Vector3 sizeBtBack; 
	private Vector3 sizeBtClose; 
	private Vector3 sizeBtSmoothie; 
	/// <summary>
	/// True while buttonAnimation runs. Update ignores new presses and Escape until it is cleared.
	/// </summary>
	private bool inAnimation = false; 
	/// <summary>
	/// One slot per boss button, indexed like bossButtonList. A 1 means the mouse went down on that
	/// unlocked button and is waiting for its release. There are eight slots, so an index past 7
	/// throws.
	/// </summary>
	private ArrayList onBossButton = new ArrayList(new int[] {0,0,0,0,0,0,0,0}); 
	public GUITexture sheetBossHead; 
	public GUITexture sheetBossIsland; 
	public GUIText sheetBossName; 
	public GUIText sheetBossDescr; 
	public GUIText sheetBossAbility; 
	public GUITexture sheetBossFruit; 
	public GUIText sheetBossNomFruit; 
	private int currentId; 
	private Texture2D currentPortrait; 
	public GameObject allBtBoss; 
	public GameObject sheet; 
	public GameObject smoothie; 
	public GameObject btBack; 
	public GameObject btSmoothie; 
	public GameObject btClose; 
	private bool onSmoothie = false; 
	private bool onBack = false; 
	private bool onClose = false; 
	private bool onSheetBoss = false; 
	private bool onSmoothiePage = false; 
	public Texture2D texBtSmoothie; 
	public Texture2D texBtBoss; 
	public GameObject fondu; 
	public AudioClip clickSound;
	public AudioClip clickBack;
	public AudioClip clickSwitch;
	public AudioClip[] crySound;
	private Vector3 sizePortrait; 
	
	public virtual void  Awake()
	{
		// Black (r = g = b = 0) is the locked look. Update only accepts a boss button whose red is
		// above 0.2, so these buttons stay unclickable until checkAndSetBoss raises them.
		for (int i=0; i<bossButtonList.Length; i++)
		{
			Color myColor = bossButtonList[i].color;
			myColor.b = 0;
			bossButtonList[i].color = myColor;
			
			Color myColor2 = bossButtonList[i].color;
			myColor2.g = 0;
			bossButtonList[i].color = myColor2;
			
			Color myColor3 = bossButtonList[i].color;
			myColor3.r = 0;
			bossButtonList[i].color = myColor3;

			textNameList[i].text = "???";
		}//end for
	}
	
	public virtual void  Start()
	{
		smoothieOn.enabled = false;
		paramManager = (parameterManager)GameObject.Find("parameterManager").GetComponent(typeof(parameterManager));
		locaManager = (localizationManager)GameObject.Find("localizationManager").GetComponent(typeof(localizationManager));
		
		PlayerPrefs.SetInt("comeFrom", 3);
		
		Vector3 myPosition3 = btBack.transform.position;
		// GUITexture positions are in viewport units, so y = 1.5 puts the back button above the
		// screen. Opening a boss sheet brings it down to 0.94.
		myPosition3.y = 1.5f;
		btBack.transform.position = myPosition3;
		
		// Scales are cached before any tween runs. buttonAnimation stops its pulse partway and
		// then sets these sizes back directly.
		sizeBtBack = btBack.transform.localScale;
		sizeBtClose = btClose.transform.localScale;
		sizePortrait = sheetBossHead.transform.localScale;
		sizeBtSmoothie = btSmoothie.transform.localScale;
		
		titleText.text = (string)locaManager.getTextLocalized("localization_61");
		
		// The positions must be read before the next lines set x to 0, or showDecoPage(true) would
		// have nothing to return to.
		initPosDecoPage1 = decoPage1.transform.localPosition;
		initPosDecoPage2 = decoPage2.transform.localPosition;
		
		//move away "pirates" and "ennemy" text 
		Vector3 newPosition = decoPage2.transform.localPosition;
		newPosition.x = 0;
		decoPage2.transform.localPosition = newPosition;
		
		Vector3 newPosition2 = decoPage1.transform.localPosition;
		newPosition2.x = 0;
		decoPage1.transform.localPosition = newPosition2;
		
		initPosDecoFruitPage1 = decoFruitPage1.transform.localPosition;
		initPosDecoFruitPage2 = decoFruitPage2.transform.localPosition;
		initPosDecoFruitPage3 = decoFruitPage3.transform.localPosition;
		initPosDecoFruitPage4 = decoFruitPage4.transform.localPosition;

		Vector3 newPosition3 = decoFruitPage4.transform.localPosition;
		newPosition3.x = 0;
		decoFruitPage4.transform.localPosition = newPosition3;
		
		Vector3 newPosition4 = decoFruitPage3.transform.localPosition;
		newPosition4.x = 0;
		decoFruitPage3.transform.localPosition = newPosition4;
		
		Vector3 newPosition5 = decoFruitPage2.transform.localPosition;
		newPosition5.x = 0;
		decoFruitPage2.transform.localPosition = newPosition5;
		
		Vector3 newPosition6 = decoFruitPage1.transform.localPosition;
		newPosition6.x = 0;
		decoFruitPage1.transform.localPosition = newPosition6;
		
		// Both calls use locaManager or Resources, so they have to come after the manager lookups
		// above.
		checkAndSetBoss();
		setReceipt();
		
		fondu.SendMessage("fadeOut");
		// This slides the boss-page decor in from x = 0 and keeps the fruit decor at 0.
		showDecoPage(true);
		showDecoPageFruit(false);
	}
	
	/// <summary>
	/// Tweens both boss-page decor objects in local space over 0.3 s, either to their saved x
	/// (true) or to 0 (false).
	/// </summary>
	public  virtual void  showDecoPage(bool b)
	{
		if (b)
		{
			iTween.MoveTo(decoPage1, iTween.Hash("x", initPosDecoPage1.x, "easeType", "EaseOutSine", "islocal", true, "time", 0.3f));
			iTween.MoveTo(decoPage2, iTween.Hash("x", initPosDecoPage2.x, "easeType", "EaseOutSine", "islocal", true, "time", 0.3f));
		}
		else
		{
			iTween.MoveTo(decoPage1, iTween.Hash("x", 0, "easeType", "EaseOutSine", "islocal", true, "time", 0.3f));
			iTween.MoveTo(decoPage2, iTween.Hash("x", 0, "easeType", "EaseOutSine", "islocal", true, "time", 0.3f));
		}
	}
	
	/// <summary>
	/// Works like showDecoPage, but for the four fruit-page decor objects.
	/// </summary>
	public  virtual void  showDecoPageFruit(bool b)
	{
		if (b)
		{
			iTween.MoveTo(decoFruitPage1, iTween.Hash("x", initPosDecoFruitPage1.x, "easeType", "EaseOutSine", "islocal", true, "time", 0.3f));
			iTween.MoveTo(decoFruitPage2, iTween.Hash("x", initPosDecoFruitPage2.x, "easeType", "EaseOutSine", "islocal", true, "time", 0.3f));
			iTween.MoveTo(decoFruitPage3, iTween.Hash("x", initPosDecoFruitPage3.x, "easeType", "EaseOutSine", "islocal", true, "time", 0.3f));
			iTween.MoveTo(decoFruitPage4, iTween.Hash("x", initPosDecoFruitPage4.x, "easeType", "EaseOutSine", "islocal", true, "time", 0.3f));
		}
		else
		{
			iTween.MoveTo(decoFruitPage1, iTween.Hash("x", 0, "easeType", "EaseOutSine", "islocal", true, "time", 0.3f));
			iTween.MoveTo(decoFruitPage2, iTween.Hash("x", 0, "easeType", "EaseOutSine", "islocal", true, "time", 0.3f));
			iTween.MoveTo(decoFruitPage3, iTween.Hash("x", 0, "easeType", "EaseOutSine", "islocal", true, "time", 0.3f));
			iTween.MoveTo(decoFruitPage4, iTween.Hash("x", 0, "easeType", "EaseOutSine", "islocal", true, "time", 0.3f));
		}
	}
	
	/// <summary>
	/// Counts how many of the eight level keys have a star, then unlocks that many buttons from the
	/// start of the list. It counts them without matching buttons to levels. For example, stars
	/// only on lvl24 and lvl57 give id = 2, which unlocks buttons 0 and 1.
	/// </summary>
	public  virtual void  checkAndSetBoss()
	{
		//to get how many boss has been defeated
		int id = 0;
		if (PlayerPrefs.GetInt("star_lvl12") > 0)
		{
			id++;
		}
		
		if (PlayerPrefs.GetInt("star_lvl24") > 0)
		{
			id++;
		}
		
		if (PlayerPrefs.GetInt("star_lvl35") > 0)
		{
			id++;
		}
		
		if (PlayerPrefs.GetInt("star_lvl46") > 0)
		{
			id++;
		}
		
		if (PlayerPrefs.GetInt("star_lvl57") > 0)
		{
			id++;
		}
		
		if (PlayerPrefs.GetInt("star_lvl68") > 0)
		{
			id++;
		}
		
		if (PlayerPrefs.GetInt("star_lvl79") > 0)
		{
			id++;
		}
		
		if (PlayerPrefs.GetInt("star_lvl89") > 0)
		{
			id++;
		}
		
		for (int i=0; i<id; i++)
		{
			Color myColor = bossButtonList[i].color;
			// Setting red to 0.5 passes Update's 0.2 threshold. The unlocked button also shows its
			// name from the localization manager.
			myColor.b = 0.5f;
			bossButtonList[i].color = myColor;
			
			Color myColor2 = bossButtonList[i].color;
			myColor2.g = 0.5f;
			bossButtonList[i].color = myColor2;
			
			Color myColor3 = bossButtonList[i].color;
			myColor3.r = 0.5f;
			bossButtonList[i].color = myColor3;

			textNameList[i].text = (string)locaManager.monkeyBossNameSplitted[i];
		}//end for
	}
	
	/// <summary>
	/// Each fruit key above 0 swaps that fruit's image for its "_on" version and adds one to the
	/// count.
	/// </summary>
	public  virtual void  setReceipt()
	{
		//to get how many fruits has been got
		int i = 0;
		if (PlayerPrefs.GetInt("banana") > 0)
		{
			i++;
			banana.texture=(Texture2D)Resources.Load("pedia_fruit/assets_smoothie/banana_on", typeof(Texture2D));
		}
		
		if (PlayerPrefs.GetInt("dragonfruit") > 0)
		{
			i++;
			dragonfruit.texture=(Texture2D)Resources.Load("pedia_fruit/assets_smoothie/dragonfruit_on", typeof(Texture2D));
		}
		
		if (PlayerPrefs.GetInt("grapefruit") > 0)
		{
			i++;
			grapefruit.texture=(Texture2D)Resources.Load("pedia_fruit/assets_smoothie/grapefruit_on", typeof(Texture2D));
		}
		
		if (PlayerPrefs.GetInt("grapes") > 0)
		{
			i++;
			grapes.texture=(Texture2D)Resources.Load("pedia_fruit/assets_smoothie/grapes_on", typeof(Texture2D));
		}
		
		if (PlayerPrefs.GetInt("mango") > 0)
		{
			i++;
			mango.texture=(Texture2D)Resources.Load("pedia_fruit/assets_smoothie/mango_on", typeof(Texture2D));
		}
		
		if (PlayerPrefs.GetInt("pineapple") > 0)
		{
			i++;
			pineapple.texture=(Texture2D)Resources.Load("pedia_fruit/assets_smoothie/pineapple_on", typeof(Texture2D));
		}
		
		if (PlayerPrefs.GetInt("pomegranate") > 0)
		{
			i++;
			pomegranate.texture=(Texture2D)Resources.Load("pedia_fruit/assets_smoothie/pomegranate_on", typeof(Texture2D));
		}
		
		if (PlayerPrefs.GetInt("watermelon") > 0)
		{
			i++;
			watermelon.texture=(Texture2D)Resources.Load("pedia_fruit/assets_smoothie/watermelon_on", typeof(Texture2D));
		}
		
		// The smoothie image only switches on when all eight fruit keys are set.
		if (i == 8)
		{
			smoothieOn.enabled = true;
			smoothieOff.enabled = false;
		}
	}
	
	public virtual void  Update()
	{
		// This is the press phase. It only marks buttons, and the action starts on release. Back,
		// close and smoothie are tested with else-if, so one press marks at most one of them.
		if (Input.GetMouseButtonDown(0) && !inAnimation)
		{
			for (int i=0; i<bossButtonList.Length; i++)
			{
				GUITexture bossButton = bossButtonList[i];
				if (bossButton.HitTest(Input.mousePosition))
				{
					// Red at or below 0.2 marks a locked button, so pressing it does nothing.
					if (bossButtonList[i].color.r > 0.2f)
					{
						onBossButton[i] = 1;
					}
				}
			}
			
			if (btBack.guiTexture.HitTest(Input.mousePosition) && !onBack)
			{
				onBack = true;
			}
			else if (btClose.guiTexture.HitTest(Input.mousePosition) && !onClose)
			{
				onClose = true;
			}
			else if (btSmoothie.guiTexture.HitTest(Input.mousePosition) && !onSmoothie)
			{
				onSmoothie = true;
			}
		}
		else if (Input.GetMouseButtonUp(0))
		{
			for (int i=0; i<bossButtonList.Length; i++)
			{
				GUITexture bossButton = bossButtonList[i];
				if (bossButton.HitTest(Input.mousePosition) && (int)onBossButton[i] == 1)
				{
					// The scale is recorded before the pulse tween starts, so buttonAnimation can
					// restore it.
					sizeBtBoss = bossButtonList[i].transform.localScale;
					
					onBossButton[i] = 0;
					StartCoroutine(buttonAnimation(bossButton.gameObject, i));
					
					Vector3 myPosition3 = btBack.transform.position;
					// Brings the back button on screen for the boss sheet.
					myPosition3.y = 0.94f;
					btBack.transform.position = myPosition3;
				}
			}
			
			// An action fires only if the release lands on the same button that set its flag at
			// press time.
			if (btBack.guiTexture.HitTest(Input.mousePosition) && onBack)
			{
				StartCoroutine(buttonAnimation(btBack, 0));
				onBack = false;
			}
			else if (btClose.guiTexture.HitTest(Input.mousePosition) && onClose)
			{
				StartCoroutine(buttonAnimation(btClose, 0));
				onClose = false;
			}
			else if (btSmoothie.guiTexture.HitTest(Input.mousePosition) && onSmoothie)
			{
				StartCoroutine(buttonAnimation(btSmoothie, 0));
				onSmoothie = false;
			}
		}
		
		// Escape acts on the current view. From the grid it acts like Close, and from the fruit
		// page or a boss sheet it returns to the grid.
		if (Input.GetKeyDown(KeyCode.Escape) && !inAnimation && !onSmoothiePage && !onSheetBoss)
		{
			StartCoroutine(buttonAnimation(btClose, 0));
		}
		else if (Input.GetKeyDown(KeyCode.Escape) && !inAnimation && onSmoothiePage)
		{
			StartCoroutine(gotoMainPageFromSmoothie(btSmoothie));
		}
		else if (Input.GetKeyDown(KeyCode.Escape) && !inAnimation && onSheetBoss)
		{
			StartCoroutine(gotoMainPageFromBoss(btBack));
		}
	}
	
	/// <summary>
	/// Chooses its action from bt.name. "btBack" goes back to the grid, "btClose" fades out,
	/// "fruit" toggles the fruit page, and any other name counts as boss button id. The smoothie
	/// toggle is handled by the "fruit" branch, so the btSmoothie object must have that name.
	/// </summary>
	public  virtual IEnumerator  buttonAnimation(GameObject bt, int id)
	{
		inAnimation = true;

		int sfxAudio = PlayerPrefs.GetInt("sfx");

		// Sound effects play only when the sfx preference is 0.
		if (sfxAudio == 0)
		{
			if (bt.name != "btBack" && bt.name != "fruit" && bt.name != "btClose")
			{
				playSound("click");
			}
			else if (bt.name == "fruit")
			{
				audio.PlayOneShot(clickSwitch);
			}
			else if (bt.name == "btClose")
			{
				audio.PlayOneShot(clickBack);
			}
			else
			{
				playSound("back");
			}
		}

		// Clears every pending boss press, so a press made before this animation can't open a
		// sheet on a later release.
		for (int i=0; i<bossButtonList.Length; i++)
		{
			onBossButton[i] = 0;
		}

		// With pingPong and 0.1 s, the button shrinks to 80% and grows back once in 0.2 s. Stop
		// can leave it at an in-between size, so each branch below sets the cached scale back.
		iTween.ScaleTo(bt, iTween.Hash("x", bt.transform.localScale.x * 0.8f, "y", bt.transform.localScale.y  *0.8f, "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
		yield return new WaitForSeconds(0.2f);
		iTween.Stop(bt);
		
		if (bt.name != "btBack")
		{
			//back button isn't the same
			if (bt.name != "btClose" && bt.name != "fruit")
			{
				bt.transform.localScale = sizeBtBoss;
				
				currentId = id;
				
				// id indexes bossPedia, islandPedia, crySound and the localization lists, so each
				// of them needs an entry for every boss button.
				currentPortrait = bossPedia[id];
				sheetBossHead.texture = currentPortrait;
				sheetBossIsland.texture = islandPedia[id];
				
				sheetBossName.text = (string)locaManager.monkeyBossNameSplitted[id];
				
				sheetBossDescr.text = (string)locaManager.monkeyBossDescr[id];
				sheetBossAbility.text = (string)locaManager.monkeyBossAbility[id];

				// The lookup goes boss ID, then fruit key through hashBossFruit, then localized
				// fruit name through hashLocaFruit. The fruit key also names the texture under
				// pedia_fruit/.
				String currentBossId = (string)locaManager.monkeyBossID[id];
				String currentFruit = (string)paramManager.hashBossFruit[currentBossId];
				String currentFruitName = (string)paramManager.hashLocaFruit[currentFruit];

				sheetBossNomFruit.text = currentFruitName;
				sheetBossFruit.texture = (Texture2D)Resources.Load("pedia_fruit/" + currentFruit, typeof(Texture2D));

				// The grid slides off to the left (x = -1.5) while the sheet moves to screen
				// centre (0.5).
				iTween.MoveTo(allBtBoss, iTween.Hash("x", -1.5f, "easeType", "EaseOutSine", "time", 0.3f));
				iTween.MoveTo(sheet, iTween.Hash("x", 0.5f, "easeType", "EaseOutSine", "time", 0.3f));
				
				showDecoPage(false);
				
				// The cry plays only after the 0.3 s slide has finished.
				yield return new WaitForSeconds(0.3f);
				audio.PlayOneShot(crySound[id]);
				
				onSheetBoss = true;
			}
			else if (bt.name == "btClose")
			{
				bt.transform.localScale = sizeBtClose;
				// Only starts the fade object's fadeIn with the argument "intro". Nothing else on
				// this screen changes.
				fondu.SendMessage("fadeIn", "intro");
			}
			else if (bt.name == "fruit")
			{
				bt.transform.localScale = sizeBtSmoothie;
				
				if (!onSmoothiePage)
				{
					if (!onSheetBoss)
					{
						// Coming from the grid, the grid leaves to the right (x = 2) and the fruit
						// page slides to the centre.
						iTween.MoveTo(allBtBoss, iTween.Hash("x", 2, "easeType", "EaseOutSine", "time", 0.3f));
						iTween.MoveTo(smoothie, iTween.Hash("x", 0.5f, "easeType", "EaseOutSine", "time", 0.3f));
					}
					else
					{
						// Coming from a boss sheet, the back button is hidden again, and the sheet
						// leaves twice as fast (0.15 s) as the grid does.
						Vector3 myPosition4 = btBack.transform.position;
						myPosition4.y = 1.5f;
						btBack.transform.position = myPosition4;

						iTween.MoveTo(sheet, iTween.Hash("x", 2, "easeType", "EaseOutSine", "time", 0.15f));
						iTween.MoveTo(allBtBoss, iTween.Hash("x", 2, "easeType", "EaseOutSine", "time", 0.3f));
						iTween.MoveTo(smoothie, iTween.Hash("x", 0.5f, "easeType", "EaseOutSine", "time", 0.3f));
						onSheetBoss = false;
					}
					
					showDecoPage(false);
					
					yield return new WaitForSeconds(0.3f);
					showDecoPageFruit(true);
					titleText.text = (string)locaManager.getTextLocalized("localization_62");
					// The toggle button now shows the boss texture, since its next click returns
					// to the grid.
					bt.guiTexture.texture = texBtBoss;
					this.onSmoothiePage = true;
				}
				else
				{
					// Reverses the opening: the fruit page leaves left (x = -2), the grid comes
					// back to the centre, and the title and button texture are set back.
					showDecoPageFruit(false);
					iTween.MoveTo(allBtBoss, iTween.Hash("x", 0.5f, "easeType", "EaseOutSine", "time", 0.3f));
					iTween.MoveTo(smoothie, iTween.Hash("x", -2, "easeType", "EaseOutSine", "time", 0.3f));
					
					yield return new WaitForSeconds(0.3f);
					showDecoPage(true);
					titleText.text = (string)locaManager.getTextLocalized("localization_61");
					bt.guiTexture.texture = texBtSmoothie;
					this.onSmoothiePage = false;
				}
			}
		}//end if
		else
		{
			// This is the back branch. It hides the button at y = 1.5, sends the sheet right and
			// brings the grid back.
			bt.transform.localScale = sizeBtBack;
			
			Vector3 myPosition4 = bt.transform.position;
			myPosition4.y = 1.5f;
			bt.transform.position = myPosition4;

			showDecoPageFruit(false);
			iTween.MoveTo(sheet, iTween.Hash("x", 2, "easeType", "EaseOutSine", "time", 0.3f));
			iTween.MoveTo(allBtBoss, iTween.Hash("x", 0.5f, "easeType", "EaseOutSine", "time", 0.3f));
			
			yield return new WaitForSeconds(0.3f);
			showDecoPage(true);
			this.onSheetBoss = false;
		}//end else
		
		inAnimation = false;
	}
	
	/// <summary>
	/// Does the same steps as the back branch of buttonAnimation, but with no sound, no pulse and
	/// without setting inAnimation. Escape uses it.
	/// </summary>
	public  virtual IEnumerator  gotoMainPageFromBoss(GameObject bt)
	{
		bt.transform.localScale = sizeBtBack;
		
		Vector3 myPosition4 = bt.transform.position;
		myPosition4.y = 1.5f;
		bt.transform.position = myPosition4;

		showDecoPageFruit(false);
		iTween.MoveTo(sheet, iTween.Hash("x", 2, "easeType", "EaseOutSine", "time", 0.3f));
		iTween.MoveTo(allBtBoss, iTween.Hash("x", 0.5f, "easeType", "EaseOutSine", "time", 0.3f));
		
		yield return new WaitForSeconds(0.3f);
		showDecoPage(true);
		this.onSheetBoss = false;
	}
	
	/// <summary>
	/// Does the same steps as the fruit-page closing branch of buttonAnimation, for Escape.
	/// </summary>
	public  virtual IEnumerator  gotoMainPageFromSmoothie(GameObject bt)
	{
		showDecoPageFruit(false);
		iTween.MoveTo(allBtBoss, iTween.Hash("x", 0.5f, "easeType", "EaseOutSine", "time", 0.3f));
		iTween.MoveTo(smoothie, iTween.Hash("x", -2, "easeType", "EaseOutSine", "time", 0.3f));
		
		yield return new WaitForSeconds(0.3f);
		showDecoPage(true);
		titleText.text = (string)locaManager.getTextLocalized("localization_61");
		bt.guiTexture.texture = texBtSmoothie;
		this.onSmoothiePage = false;
	}
	
	public  virtual void  setName()
	{	
		// Fills the label of each entry in the manager's name list, so textNameList needs at least
		// that many elements.
		for (int i=0; i<locaManager.monkeyBossNameSplitted.length; i++)
		{
			this.textNameList[i].text = (string)locaManager.monkeyBossNameSplitted[i];
		}
	}
	
	/// <summary>
	/// Turns each "|" into a line break. For example, "Big|Red|Ape" splits into three parts and
	/// gives "Big\nRed\nApe". t2 starts as null, which C# concatenation treats as empty. Text with
	/// no "|" is returned unchanged.
	/// </summary>
	public virtual string  textSplitter(string t)
	{
		ArrayList splitted = new ArrayList(t.Split("|"[0]));
		string t2 = null;
		
		if (splitted.Count > 1)
		{
			for (int i=0; i<splitted.Count; i++)
			{
				string txt = (string)splitted[i];
				if (i > 0)
				{
					t2 = t2 + "\n" + txt;
				}
				else
				{
					t2 = t2 + txt;
				}
			}//end for
			
			return t2;
		}
		else
		{
			return t;
		}
	}
	
	public virtual void  playSound(String id)
	{
		// Only "click" plays clickSound. Any other id plays clickBack.
		if (id == "click")
		{
			audio.PlayOneShot(clickSound);
		}
		else
		{
			audio.PlayOneShot(clickBack);
		}
	}
}
