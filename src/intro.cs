/*
 * Runs a title menu screen. Awake finds the parameter and localization managers, makes sure one
 * music object exists, then starts the init coroutine, which instantiates one of two intro
 * prefabs, lays out and animates the title, background and buttons, and reads saved player values.
 * Update turns a mouse press into a per-control flag and, on release over the same control, starts
 * buttonAnimation. That coroutine plays a sound, pulses the button, then opens a popup or sends
 * fadeIn with a target name to the fondu object. The flags animationDone, inAnimation, inPopError,
 * inPopPartage and shopHere decide which input Update accepts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

[Serializable]
public class intro : MonoBehaviour
{
	
	public ReportHF HFmanager;
	
	/// <summary>
	/// Set in init from the saved comeFrom value; when false the intro tweens are skipped and
	/// everything is placed at its final spot at once.
	/// </summary>
	private bool animateIntro = true;
	
	private localizationManager locaManager;
	private parameterManager paramManager;
	private GameObject dataLoader;
	public GameObject rateFriend;
	public GameObject achiev;
	public GameObject optionPedia;
	public GameObject popError;
	public GameObject fadeError;
	/// <summary>
	/// True while the error popup is open; then only btOK accepts a press and the main menu buttons
	/// are ignored.
	/// </summary>
	private bool inPopError;
	public GameObject chartB; //chartboost interstitial
	public GameObject popPartage;
	/// <summary>
	/// True while the share popup is open; then only btClosePartage, btSMS, btMail and btFB accept
	/// a press.
	/// </summary>
	private bool inPopPartage;
	public GUITexture btChartboost;
	private bool onChartboost;
	/// <summary>
	/// Captured in init before chartB is pushed to x 1.2; interstitialDispo tweens chartB back to
	/// this x.
	/// </summary>
	private Vector3 initPosChartboost;
	public GameObject btMail;
	private bool onMail;
	public GameObject btSMS;
	private bool onSMS;
	public GameObject btFB;
	private bool onFB;
	public GameObject btClosePartage;
	private bool onClosePartage;
	public GameObject btOK;
	private bool onOK;
	
	public GameObject btNewGame;
	private bool onNewGame;
	
	public GUITexture btPedia;
	private bool onPedia;
	public GUITexture btRate;
	private bool onRate;
	public GUITexture btAchievement;
	private bool onAchievement;
	public GameObject allButtons;
	public GUITexture btFacebook;
	public GUITexture btStat;
	
	public GUITexture btFriend;
	private bool onFriend;
	
	public GUITexture btMoreGame;
	public GUITexture btOption;
	private bool onOption;
	public GUITexture btSpin;
	
	private GameObject title;
	public GUITexture facebookUI;
	
	private GameObject background;
	public GUIText texteInfo;
	
	/// <summary>
	/// The init* vectors hold values recorded in init before objects are moved or scaled, so they
	/// can be put back.
	/// </summary>
	private Vector3 initSizeBackground;
	private Vector3 initPosNewGame;
	private Vector3 initPosStore;
	private Vector3 initSizeMoreGame;
	private Vector3 initSizeShop;
	private Vector3 initSizeSpin;
	private Vector3 initSizeOption;
	private Vector3 initSizeNewGame;
	private UnityScript.Lang.Array listHelpText = new UnityScript.Lang.Array();
	/// <summary>
	/// Set only at the end of init; until then Update reads no clicks.
	/// </summary>
	private bool animationDone;
	private GameObject fondu;
	private bool clicked;
	public AudioClip clicSound;
	public AudioClip clicSoundNewGame;
	public AudioClip soundClosePopup;
	public AudioClip soundCloseShare;
	public GameObject UI;
	private bool inHelpMenu;
	private bool inHiddenMenu;
	private bool helpInPlace;
	/// <summary>
	/// While true, Update ignores both Escape and every click; buttonAnimation, buttonAnimationPlay
	/// and fbLink set it.
	/// </summary>
	private bool inAnimation;
	// money
	private int nbDoublon;
	/// <summary>
	/// While true, mouse presses are ignored; the shop branch of buttonAnimation sets it and
	/// setShopHere lets other code change it.
	/// </summary>
	private bool shopHere;
	public GUITexture btShop;
	private bool onShop;
	public myItem itemSelect;
	private int nbLifeSaver;
	//XP management
	public int playerXP;
	public int playerLevel = 1;
	public GameObject loading;
	public UnityScript.Lang.Array currentAchievementDone = new UnityScript.Lang.Array();
	//spin management
	public int nbSpin;
	public GUITexture badgeSpin;
	String prefixResolution;
	/// <summary>
	/// Copied from paramManager.doubloonAtStart in XMLdata and added to the saved doubloons in
	/// init.
	/// </summary>
	int freeDoubloon;
	
	//chartboost ad flag
	public bool interstitial;

	public virtual void Awake()
	{
		// Both managers are found by object name, so each must be in the scene before Awake, or
		// GetComponent is called on null.
		paramManager = GameObject.Find("parameterManager").GetComponent(typeof(parameterManager)) as parameterManager;
		locaManager = GameObject.Find("localizationManager").GetComponent(typeof(localizationManager)) as localizationManager;
		prefixResolution = GetPrefixResolution.getPrefix();
		//load music if not already present
		GameObject titleMusic = GameObject.Find("music");
		// Creating the music only when no object named "music" exists, and naming the new one that
		// way, keeps a single copy across later loads of this screen.
		if (!titleMusic)
		{
			GameObject music = (GameObject) Instantiate(Resources.Load("prefabs/music", typeof(GameObject)), Vector3.zero, Quaternion.identity);
			music.name = "music";
		}

		// Must run after paramManager is set, since XMLdata reads doubloonAtStart from it.
		XMLdata();
	}

	/// <summary>
	/// Outside code reports whether an ad is ready; on true chartB slides back from x 1.2 to its
	/// recorded x over 0.5 s, on false it is left where it is.
	/// </summary>
	public virtual void interstitialDispo(bool b)
	{
		interstitial = b;
		if(b)
		iTween.MoveTo(chartB, iTween.Hash("x", initPosChartboost.x, "easeType", "easeOutSine", "islocal", true, "time", 0.5f));//replace chartboost to center of screen
	}

	public virtual void XMLdata()
	{
		freeDoubloon = paramManager.doubloonAtStart;
		StartCoroutine(init());
	}
	
	/// <summary>
	/// Splits on '|' and joins the pieces with newlines, e.g. "Hello|World" becomes "Hello\nWorld"
	/// and "a||b" becomes "a\n\nb". A string without '|' comes back unchanged.
	/// </summary>
	public virtual string textSplitter(String t)
	{
		String[] currentSplitText = t.Split("|"[0]);
		if (currentSplitText.Length > 1)
		{
			// Starts as null; adding null to a string in C# yields the string, so the first piece
			// gets no prefix.
			String finalText = null;
			for (int tt = 0; tt < currentSplitText.Length; tt++)
			{
				String currentText = currentSplitText[tt];
				if (tt > 0)
				{
					finalText = finalText+"\n"+currentText;
				}
				else
				{
					finalText = finalText+currentText;
				}
			}
			return finalText;
		}
		return t;
	}

	public virtual IEnumerator init()
	{
		// Aspect is width over height. 10:16 (0.625) takes the first band below, 9:16 (0.5625) the
		// second, and 0.7 or more keeps the prefab's background.
		float aspect = Camera.main.aspect;
		GameObject intro = null;
		// A saved gameFinish above zero picks the intro2 prefab instead of intro1.
		if (PlayerPrefs.GetInt("gameFinish") > 0)
		{
			intro = (GameObject) Instantiate(Resources.Load("prefabs/intro2", typeof(GameObject)), Vector3.zero, Quaternion.identity);
		}
		else
		{
			intro = (GameObject) Instantiate(Resources.Load("prefabs/intro1", typeof(GameObject)), Vector3.zero, Quaternion.identity);
		}
		// Yielding a plain object resumes the coroutine on the next frame, before the objects
		// below are found by name.
		yield return intro;
		rateFriend.transform.localPosition = new Vector3(-100, rateFriend.transform.localPosition.y, rateFriend.transform.localPosition.z);
		title = GameObject.Find("TITLE3D");
		background = GameObject.Find("background");
		if (aspect >= 0.6f && aspect < 0.7f)
		{
			background.transform.localScale = new Vector3(0.9f,0.9f,0.9f);
			background.transform.localPosition = new Vector3(background.transform.localPosition.x, -2, background.transform.localPosition.z);
		}
		else if (aspect < 0.6f)
		{
			background.transform.localScale = new Vector3(0.885f,0.885f,0.885f);
			background.transform.localPosition = new Vector3(background.transform.localPosition.x, -4.9f, background.transform.localPosition.z);
		}
		// Parks the loading object at x 100; buttonAnimationPlay brings it back to x 0.
		loading.transform.position = new Vector3(100, loading.transform.position.y, loading.transform.position.z);
		fondu = GameObject.Find("fondu");
		fondu.SendMessage("fadeOut");
		// Recorded before the scale is doubled, so both branches below can shrink the background
		// back to this size.
		initSizeBackground = background.transform.localScale;
		background.transform.localScale *= 2;
		title.transform.position = new Vector3(title.transform.position.x, 130, title.transform.position.z);
		// initPosNewGame is taken before the button is moved to y -145, so the tween has its
		// resting spot.
		initPosNewGame = btNewGame.transform.localPosition;
		initSizeOption = btOption.transform.localScale;
		initSizeNewGame = btNewGame.transform.localScale;
		allButtons.transform.position = new Vector3(allButtons.transform.position.x, -0.3f, allButtons.transform.position.z);
		btNewGame.transform.position = new Vector3(btNewGame.transform.position.x, -145, btNewGame.transform.position.z);
		// Position is read before chartB is moved out to x 1.2.
		initPosChartboost = chartB.transform.position;
		chartB.transform.position = new Vector3(1.2f, chartB.transform.position.y, chartB.transform.position.z);//replace chartboost outside of screen

		int pirateKill = PlayerPrefs.GetInt("pirateKill");
		playerXP = PlayerPrefs.GetInt("playerXP");
		playerLevel = PlayerPrefs.GetInt("playerLevel");
		nbDoublon = PlayerPrefs.GetInt("doublon");
		// Top-up: whenever the saved count is below 100, freeDoubloon is added and saved again,
		// e.g. 40 saved plus 50 gives 90. This repeats on each run of init while the count stays
		// below 100.
		if (nbDoublon < 100) {
			nbDoublon = nbDoublon+freeDoubloon;
			PlayerPrefs.SetInt("doublon", nbDoublon);
		}
		
		// A positive comeFrom skips the intro tweens. It is reset to 0 right after, so the next
		// entry animates unless another screen sets it again.
		int comeFrom = PlayerPrefs.GetInt("comeFrom");
		print ("come from : "+comeFrom);
		if (comeFrom > 0)
		{
			animateIntro = false;
		}
		else
		{
			animateIntro = true;
		}
		PlayerPrefs.SetInt("comeFrom", 0);
		
		// Title and background take 1 s; the new-game button starts at 0.8 s and the button row at
		// 1.3 s. animationDone is set right after the last tween starts, so clicks are read while
		// the row is still sliding for 0.5 s.
		if (animateIntro)
		{
			iTween.MoveTo(title, iTween.Hash("y", 41.5f, "easeType", "easeOutSine", "islocal", true, "time", 1.0f));// move title
			iTween.ScaleTo(background.gameObject, iTween.Hash("x", initSizeBackground.x, "y", initSizeBackground.y, "easeType", "easeOutSine", "islocal", true, "time", 1.0f));//scale background
			yield return new WaitForSeconds(0.8f);
			iTween.MoveTo(btNewGame.gameObject, iTween.Hash("y", initPosNewGame.y, "easeType", "easeOutSine", "islocal", true, "time", 1.0f));// move new game btn
			yield return new WaitForSeconds(0.5f);
			iTween.MoveTo(allButtons, iTween.Hash("y", 0, "easeType", "easeOutSine", "islocal", true, "time", 0.5f));// move buttons
		}
		else
		{
			background.transform.localScale = new Vector3(initSizeBackground.x, background.transform.localScale.y, background.transform.localScale.z);//scale background
			background.transform.localScale = new Vector3(background.transform.localScale.x, initSizeBackground.y, background.transform.localScale.z);//scale background
			btNewGame.transform.localPosition = new Vector3(btNewGame.transform.localPosition.x,  initPosNewGame.y, btNewGame.transform.localPosition.z);// move new game btn
			allButtons.transform.position = new Vector3(allButtons.transform.position.x, 0,  allButtons.transform.position.z);// move buttons
			title.transform.position = new Vector3(title.transform.position.x, 41.5f, title.transform.position.z);// move title
		}
		animationDone = true;
	}
	
	
	public virtual void clearData()
	{
		// Removes every saved key, including doublon, playerXP, playerLevel and currentSavedLevel.
		PlayerPrefs.DeleteAll();
	}
	
	public virtual void setShopHere(bool b)
	{
		shopHere = b;
	}

	
	/// <summary>
	/// Called from Update on a release over the new-game target.
	/// </summary>
	public virtual void launchGame()
	{
		clicked = true;
		StartCoroutine(buttonAnimationPlay(btNewGame.gameObject));
	}

	
	public virtual void Update()
	{
		// Escape quits only when no button animation is running.
		if (Input.GetKeyDown(KeyCode.Escape) && !inAnimation)
		{
			Application.Quit();
		}
		else if (!inAnimation)
		{
			// Each click is two-phase: a press sets the on* flag of the first matching control in
			// the order below, and the action runs only on release if the pointer is still over
			// that control with its flag set. The flags are all cleared after every release, so
			// moving off a control before releasing cancels it.
			Ray ray =Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit= new RaycastHit();
			if(animationDone){
				// Presses are ignored while shopHere is true; releases are not, but without a
				// press flag no action follows.
				if(Input.GetMouseButtonDown(0) && !shopHere)
				{
					if(btPedia.HitTest(Input.mousePosition) && !onPedia && !inPopError && !inPopPartage ) onPedia = true;
					else if(btOption.HitTest(Input.mousePosition) && !onOption && !inPopError && !inPopPartage ) onOption = true;
					else if(btChartboost.HitTest(Input.mousePosition) && !onChartboost && !inPopError && !inPopPartage ) onChartboost = true;
					else if(btAchievement.HitTest(Input.mousePosition) && !onAchievement && !inPopError && !inPopPartage ) onAchievement = true;
					else if(btFriend.HitTest(Input.mousePosition) && !onFriend && !inPopError && !inPopPartage ) onFriend = true;
					else if(btRate.HitTest(Input.mousePosition) && !onRate && !inPopError && !inPopPartage ) onRate = true;
					else if (btOK.guiTexture.HitTest(Input.mousePosition) && !onOK && inPopError ) onOK = true;
					else if (btClosePartage.guiTexture.HitTest(Input.mousePosition) && !onClosePartage && inPopPartage ) onClosePartage = true;
					else if (btSMS.guiTexture.HitTest(Input.mousePosition) && !onSMS && inPopPartage ) onSMS = true;
					else if (btMail.guiTexture.HitTest(Input.mousePosition) && !onMail && inPopPartage ) onMail = true;
					else if (btFB.guiTexture.HitTest(Input.mousePosition) && !onFB && inPopPartage ) onFB = true;
					else if(btShop.HitTest(Input.mousePosition) && !onShop && !inPopError && !inPopPartage ) onShop = true;
					else if(Physics.Raycast(ray, out hit, 100) && !onNewGame && !inPopPartage && !inPopError)
					{
						onNewGame = true;
					}
				}			
				else if(Input.GetMouseButtonUp(0))
				{
					if(btOption.HitTest(Input.mousePosition) && onOption)
					{
						StartCoroutine(buttonAnimation(btOption.gameObject));
						onOption = false;
					}
					else if(btPedia.HitTest(Input.mousePosition) && onPedia)
					{
						StartCoroutine(buttonAnimation(btPedia.gameObject));
						onPedia = false;
					}
					else if(btChartboost.HitTest(Input.mousePosition) && onChartboost)
					{
						StartCoroutine(buttonAnimation(btChartboost.gameObject));
						onChartboost = false;
					}
					else if(btFriend.HitTest(Input.mousePosition) && onFriend)
					{
						StartCoroutine(buttonAnimation(btFriend.gameObject));
						onFriend = false;
					}
					else if(btAchievement.HitTest(Input.mousePosition) && onAchievement)
					{
						StartCoroutine(buttonAnimation(btAchievement.gameObject));
						onAchievement = false;
					}
					else if(btRate.HitTest(Input.mousePosition) && onRate)
					{
						StartCoroutine(buttonAnimation(btRate.gameObject));
						onRate = false;
					}
					else if (btOK.guiTexture.HitTest(Input.mousePosition) && onOK && inPopError )
					{
						StartCoroutine(buttonAnimation(btOK));
						onOK = false;
					}
					else if (btClosePartage.guiTexture.HitTest(Input.mousePosition) && onClosePartage && inPopPartage )
					{
						StartCoroutine(buttonAnimation(btClosePartage));
						onClosePartage = false;
					}
					else if (btSMS.guiTexture.HitTest(Input.mousePosition) && onSMS && inPopPartage )
					{
						StartCoroutine(buttonAnimation(btSMS));
						onSMS = false;
					}
					else if (btMail.guiTexture.HitTest(Input.mousePosition) && onMail && inPopPartage )
					{
						StartCoroutine(buttonAnimation(btMail));
						onMail = false;
					}
					else if (btFB.guiTexture.HitTest(Input.mousePosition) && onFB && inPopPartage )
					{
						StartCoroutine(buttonAnimation(btFB));
						onFB = false;
					}
					else if(btShop.HitTest(Input.mousePosition) && onShop)
					{
						StartCoroutine(buttonAnimation(btShop.gameObject));
						onShop = false;
					}
					else if(Physics.Raycast(ray, out hit, 100) && onNewGame && !inPopPartage && !inPopError)
					{
						launchGame();
						onNewGame = false;
					}
					// Cleared after any release, matched or not, so no press carries over to a
					// later click.
					onOK = false;
					onNewGame = false;
					onOption = false;
					onPedia = false;
					onAchievement = false;
					onRate = false;
					onFriend = false;
					onClosePartage = false;
					onFB = false;
					onMail = false;
					onSMS = false;
					onChartboost = false;
					onShop = false;
				}
			}
		}
	}

	
	public virtual IEnumerator buttonAnimation(GameObject bt)
	{
		// Scale is saved so it can be restored after the pulse.
		Vector3 s = bt.transform.localScale;
		inAnimation = true;
		playClicSound(bt.name);
		// Buttons shrink to 0.8 in a ping-pong, except the ad button, which grows to 1.1.
		if (bt.name != "bt_chartboost")
			iTween.ScaleTo(bt, iTween.Hash("x", bt.transform.localScale.x*0.8f, "y", bt.transform.localScale.y*0.8f, "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
		else
			iTween.ScaleTo(bt, iTween.Hash("x", bt.transform.localScale.x*1.1f, "y", bt.transform.localScale.y*1.1f, "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
		
		yield return new WaitForSeconds(0.2f);
		// After 0.2 s the loop is stopped and the saved scale restored, so the button never stays
		// mid-pulse.
		iTween.Stop(bt);//stop ping pong animation
		bt.transform.localScale = s;
		// Actions are chosen by GameObject name, so these strings must match the scene object
		// names exactly; a renamed object falls through and only pulses.
		if (bt.name == "bt_pedia")
		{
			if (GameObject.Find("garlemex"))
			{
			}
			fondu.SendMessage("fadeIn", "pedia");
		}
		else if (bt.name == "option")
		{
			if (GameObject.Find("garlemex"))
			{
			}
			fondu.SendMessage("fadeIn", "options");
		}
		else if (bt.name == "bt_achievement")
		{
			if (GameObject.Find("garlemex"))
			{
			}
			fondu.SendMessage("fadeIn", "achievement");
		}
		else if (bt.name == "bt_chartboost")
		{
			if (GameObject.Find("garlemex"))
			{
			}
		}
		else if (bt.name == "bt_ok")
		{
			// The popups sit at y 1 when closed and y 0 when open, and fadeError goes to alpha 0
			// when closed and 0.3 when open.
			iTween.MoveTo(popError, iTween.Hash("y", 1, "easeType", "easeOutSine", "time", 0.3f));//close popupError
			iTween.FadeTo(fadeError, iTween.Hash("alpha", 0, "easeType", "linear", "time", 0.3f));
			inPopError = false;
		}
		else if (bt.name == "bt_mail" || bt.name == "bt_sms" || bt.name == "bt_fb")
		{
			
		}
		else if (bt.name == "bt_close")
		{
			iTween.MoveTo(popPartage, iTween.Hash("y", 1, "easeType", "easeOutSine", "time", 0.3f));//close share popup
			iTween.FadeTo(fadeError, iTween.Hash("alpha", 0, "easeType", "linear", "time", 0.3f));
			inPopPartage = false;
		}
		else if (bt.name == "bt_friend")
		{
			// The button's alpha marks whether friends are available: above 0.4 opens the share
			// popup, otherwise the error popup shows localized text 202 split into lines.
			if (bt.guiTexture.color.a > 0.4f)// if friends
			{
				iTween.MoveTo(popPartage, iTween.Hash("y", 0, "easeType", "easeOutSine", "time", 0.3f));//open share popup
				iTween.FadeTo(fadeError, iTween.Hash("alpha", 0.3f, "easeType", "linear", "time", 0.3f));
				inPopPartage = true;
			}
			else
			{
				texteInfo.text = textSplitter((string)locaManager.getTextLocalized("localization_202"));
				iTween.MoveTo(popError, iTween.Hash("y", 0, "easeType", "easeOutSine", "time", 0.3f));//open popupError
				iTween.FadeTo(fadeError, iTween.Hash("alpha", 0.3f, "easeType", "linear", "time", 0.3f));
				inPopError = true;
			}
		}
		else if (bt.name == "bt_rate")
		{
			
		}
		else if (bt.name == "bt_shop")
		{
			// shopHere blocks further presses until setShopHere(false) is called.
			shopHere = true;
			itemSelect.init();
		}
		inAnimation = false;
	}

	
	public virtual IEnumerator buttonAnimationPlay(GameObject bt)
	{
		// No scale is saved here, since the screen fades away after the pulse.
		inAnimation = true;
		playClicSound(bt.name);
		iTween.ScaleTo(bt, iTween.Hash("x", bt.transform.localScale.x*0.8f, "y", bt.transform.localScale.y*0.8f, "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
		yield return new WaitForSeconds(0.2f);
		iTween.Stop(bt);//stop ping pong animation
		String currentSavedLevel = PlayerPrefs.GetString("currentSavedLevel");
		if (GameObject.Find("garlemex"))
		{
		}
		// An empty saved level string sends the player to storyPanel; any saved level goes to map,
		// and 0.2 s later the loading object slides to x 0.
		if (currentSavedLevel.Length < 1)
		{
			fondu.SendMessage("fadeIn", "storyPanel");
		}
		else
		{
			fondu.SendMessage("fadeIn", "map");
			yield return new WaitForSeconds(0.2f);
			loading.transform.position = new Vector3(0, loading.transform.position.y, loading.transform.position.z);
		}
		inAnimation = false;
	}

	
	public virtual void playClicSound(String type)
	{
		// Sounds are picked by button name; btPlay, bt_close_popup and bt_close have their own
		// clips, every other name plays clicSound. This needs an AudioSource on this object.
		if (type == "btPlay")
		{
			audio.PlayOneShot(clicSoundNewGame);
		}
		else if (type == "bt_close_popup")
		{
			audio.PlayOneShot(soundClosePopup);
		}
		else if (type == "bt_close")
		{
			audio.PlayOneShot(soundCloseShare);
		}
		else
		{
			audio.PlayOneShot(clicSound);
		}
	}

	
	public virtual void fbLink(UnityScript.Lang.Array id)
	{
		inAnimation = true;
		// Saves the array's ToString() under linkFB and sets inAnimation so Update ignores input
		// while fadeIn goes to stats.
		PlayerPrefs.SetString("linkFB", id.ToString());
		fondu.SendMessage("fadeIn", "stats");
	}
}
