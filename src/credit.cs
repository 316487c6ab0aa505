/// <summary>
/// Runs a ten-page swipeable credit panel. Awake caches the scene's localizer, fills tabTitle with
/// one title per page and calls init to show page 0. Update turns a press inside dragZone and its
/// release into a swipe that moves idHelpScreen between 0 and 9. Each page change updates the
/// picture, the text from locaManager.listCreditText, the title and the page dots together. A tap
/// on the close button or Escape runs buttonAnimation, which then starts closeHelp to slide the
/// panel away, reset it to page 0 and deactivate it.
/// </summary>
[System.Serializable]
public class credit : UnityEngine.MonoBehaviour {
	public  mainScript  main ;
	public  mapGenerator  generator ;
	private  localizationManager  locaManager ;
	public  UnityEngine.GameObject  finger ;
	public  UnityEngine.GUITexture  helpTexture ;
	public  UnityEngine.Texture2D[]  listHelpTexture ;
	public  UnityEngine.GUITexture  navHelpLeft ;
	public  UnityEngine.GUITexture  navHelpRight ;
	public  UnityEngine.GUITexture  navHelpClose ;
	/// <summary>
	/// Current page, from 0 to 9. It indexes listHelpTexture, listCreditText and tabTitle in step,
	/// so each needs at least ten entries.
	/// </summary>
	int  idHelpScreen ;
	UnityEngine.Vector3  initSizeBackHelp ;
	UnityEngine.Vector3  initSizeNextHelp ;
	UnityEngine.Vector3  initSizeCloseHelp ;
	/// <summary>
	/// True while a button pulse plays; it blocks new drags and repeated closes until the pulse
	/// ends.
	/// </summary>
	bool  inAnimation ;
	bool  killMe ;
	public  UnityEngine.AudioClip  clicSound ;
	public  UnityEngine.AudioClip  soundClosePopup ;
	public  UnityEngine.AudioClip  soundSwipe ;
	UnityScript.Lang.Array  listHelpText  = new UnityScript.Lang.Array ();
	public  UnityEngine.GUIText  textHelp ;
	public  UnityEngine.GUIText  title ;
	public  UnityEngine.GameObject  pastilleContainer ;
	public  UnityEngine.Texture2D  texturePastilleOff ;
	public  UnityEngine.Texture2D  texturePastilleOn ;
	public  UnityEngine.GUITexture[]  pastilleList ;
	public  UnityEngine.GUITexture  dragZone ;
	bool  onDrag ;
	UnityEngine.Vector2  startDrag ;
	/// <summary>
	/// Page titles, indexed by idHelpScreen; pages 1 to 3 and pages 4 to 6 reuse one key each, so
	/// ten entries come from six keys.
	/// </summary>
	UnityScript.Lang.Array  tabTitle  = new UnityScript.Lang.Array ();
	public virtual void  Awake (  ) {
		locaManager = (( localizationManager )UnityEngine.GameObject.Find ("localizationManager").GetComponent (typeof( localizationManager ))) ;
		tabTitle.Push (  (locaManager.getTextLocalized ("localization_160")));
		tabTitle.Push (  (locaManager.getTextLocalized ("localization_161")));
		tabTitle.Push (  (locaManager.getTextLocalized ("localization_161")));
		tabTitle.Push (  (locaManager.getTextLocalized ("localization_161")));
		tabTitle.Push (  (locaManager.getTextLocalized ("localization_162")));
		tabTitle.Push (  (locaManager.getTextLocalized ("localization_162")));
		tabTitle.Push (  (locaManager.getTextLocalized ("localization_162")));
		tabTitle.Push (  (locaManager.getTextLocalized ("localization_163")));
		tabTitle.Push (  (locaManager.getTextLocalized ("localization_164")));
		tabTitle.Push (  (locaManager.getTextLocalized ("localization_165")));
		init (  ) ;
	}
	/// <summary>
	/// Depends on locaManager and tabTitle, which Awake fills just before calling it.
	/// </summary>
	public virtual void  init (  ) {
		title.text =  tabTitle [0] . ToString (  ) ;
		textHelp.text =  (( string )locaManager.listCreditText [0]) ;
		setPastille (  ) ;
		finger.SetActive (  true ) ;
	}
	/// <summary>
	/// Turns '|' separators into line breaks, for example "a|b|c" becomes "a\nb\nc". res starts as
	/// null, and C# concatenation treats null as empty, so the first piece gets no prefix. A string
	/// without '|' splits into one piece and is returned unchanged.
	/// </summary>
	public virtual  string  textSplitter ( string t ) {
		UnityScript.Lang.Array  tab  = ( UnityScript.Lang.Array )t.Split ('|') ;
		string  res =  null ;
		if ((tab.length > 1)) {
			for ( int i = 0 ; (i < tab.length) ; i ++) {
				string  item =  (( string )tab [i]) ;
				if ((i > 0)) {
					res =  (res + ("\n" + item)) ;
				} else {
					res =  (res + item) ;
				}
			}
			return res ;
		} else {
			return t ;
		}
	}
	/// <summary>
	/// Lights every dot up to and including the current page: on page 2, dots 0, 1 and 2 are on and
	/// the rest are off. Leaving page 0 hides the hint finger, which only init shows again.
	/// </summary>
	public virtual void  setPastille (  ) {
		if (( idHelpScreen > 0 && finger.active)) {
			finger.SetActive (  false ) ;
		}
		for ( int i = 0 ; (i < UnityScript.Lang.Extensions.get_length ( pastilleList )) ; i ++) {
			if ((i <= idHelpScreen)) {
				pastilleList [i].texture =  texturePastilleOn ;
			} else {
				pastilleList [i].texture =  texturePastilleOff ;
			}
		}
	}
	public virtual void  Start (  ) {
		// Stores the close button's resting scale so buttonAnimation can restore it after the
		// pulse.
		initSizeCloseHelp =  navHelpClose.transform.localScale ;
	}
	public virtual void  Update (  ) {
		if (UnityEngine.Input.GetMouseButtonDown (0)) {
			if ((dragZone.HitTest (UnityEngine.Input.mousePosition) && ! inAnimation)) {
				startDrag = UnityEngine.Input.mousePosition ;
				onDrag = true ;
			}
		} else if (UnityEngine.Input.GetMouseButtonUp (0)) {
			UnityEngine.Vector2  finalDrag =  UnityEngine.Input.mousePosition ;
			// A release over the visible close button counts as a tap and takes priority over any
			// swipe in progress, which is dropped.
			if (( navHelpClose.enabled && navHelpClose.HitTest (finalDrag) && ! inAnimation)) {
				StartCoroutine ( buttonAnimation ( navHelpClose.gameObject ) ) ;
				onDrag = false ;
			} else if ( onDrag) {
				// Horizontal travel as a fraction of screen width, so the threshold works at any
				// resolution. On a 1000-pixel screen, pressing at 600 and releasing at 450 gives
				// -0.15, which is past -0.1, so the next page shows. A move under 100 pixels
				// changes nothing.
				float  diffX =  (((UnityEngine.Input.mousePosition.x / UnityEngine.Screen.width) - (startDrag.x / UnityEngine.Screen.width))) ;
				if ((diffX > 0.1f)) {
					if ((idHelpScreen > 0)) {
						// Sound plays only when the "sfx" preference is 0.
						if ((UnityEngine.PlayerPrefs.GetInt ("sfx") == 0)) {
							GetComponent<UnityEngine.AudioSource> ( ) .PlayOneShot (soundSwipe) ;
						}
						idHelpScreen --;
						helpTexture.texture =  listHelpTexture [idHelpScreen] ;
						textHelp.text =  ((string)(locaManager.listCreditText [idHelpScreen])) ;
						title.text =  tabTitle [idHelpScreen] . ToString () ;
						setPastille (  ) ;
					}
				} else if ((diffX < -0.1f && ((idHelpScreen < 9)))) {
					if ((UnityEngine.PlayerPrefs.GetInt ("sfx") == 0)) {
						GetComponent<UnityEngine.AudioSource> ( ) .PlayOneShot (soundSwipe) ;
					}
					idHelpScreen ++;
					helpTexture.texture =  listHelpTexture [idHelpScreen] ;
					textHelp.text =  ((string)(locaManager.listCreditText [idHelpScreen])) ;
					title.text =  tabTitle [idHelpScreen] . ToString () ;
					setPastille (  ) ;
				}
				onDrag = false ;
			}
		}
		// Escape acts like the close button, but only while that button is shown and no pulse is
		// running.
		if (( UnityEngine.Input.GetKeyDown (UnityEngine.KeyCode.Escape) && ! inAnimation && navHelpClose.enabled)) {
			StartCoroutine ( buttonAnimation ( navHelpClose.gameObject ) ) ;
		}
	}
	public virtual void  killMeAfter (  ) {
		killMe = true ;
		UnityEngine.Camera.main.SendMessage ("setMove", false);
	}
	/// <summary>
	/// Slides the panel to y = 1 over 0.4 s. Halfway through, it resets to page 0 and sends
	/// creditClose to the main camera. At 0.4 s it stops the tween and sets y to 1 itself, so the
	/// panel reaches its target even if the tween fell short, then it deactivates the panel and all
	/// its children.
	/// </summary>
	public virtual System.Collections.IEnumerator  closeHelp (  ) {
		iTween.MoveTo ( this.gameObject , iTween.Hash ( "y" ,  1 , "easeType" ,  "linear" , "time" ,  0.4f  )) ;
		yield return new UnityEngine.WaitForSeconds ( 0.2f ) ;
		idHelpScreen = 0 ;
		helpTexture.texture =  listHelpTexture [idHelpScreen] ;
		textHelp.text =  ((string)(locaManager.listCreditText [idHelpScreen])) ;
		title.text =  tabTitle [idHelpScreen] . ToString () ;
		setPastille (  ) ;
		UnityEngine.Camera.main.SendMessage ("creditClose") ;
		yield return new UnityEngine.WaitForSeconds ( 0.2f ) ;
		iTween.Stop ( this.gameObject ) ;
		UnityEngine.Vector3  pos =  this.transform.position;
		pos.y = 1;
		this.transform.position = pos;
		this.gameObject.SetActiveRecursively (  false ) ;
	}
	/// <summary>
	/// Plays the close sound for bt_close_popup and the click sound for any other button. It then
	/// pulses bt to 80% scale and back for 0.2 s while inAnimation is set. Because the pulse is
	/// stopped by hand, the scale is reset from a stored value chosen by name, and only the close
	/// button goes on to closeHelp.
	/// </summary>
	public virtual System.Collections.IEnumerator  buttonAnimation ( UnityEngine.GameObject bt ) {
		int  soundSFX =  UnityEngine.PlayerPrefs.GetInt ("sfx") ;
		if ((soundSFX == 0)) {
			if ((bt.name == "bt_close_popup")) {
				GetComponent<UnityEngine.AudioSource> ( ) .PlayOneShot (soundClosePopup) ;
			} else {
				GetComponent<UnityEngine.AudioSource> ( ) .PlayOneShot (clicSound) ;
			}
		}
		inAnimation = true ;
		iTween.ScaleTo ( bt , iTween.Hash ( "x" ,  ( bt.transform.localScale.x * 0.8f ) , "y" ,  ( bt.transform.localScale.y * 0.8f ) , "easeType" ,  "linear" , "loopType" ,  "pingPong" , "time" ,  0.1f  )) ;
		yield return new UnityEngine.WaitForSeconds ( 0.2f ) ;
		iTween.Stop ( bt ) ;
		if ((bt.name == "right_arrow")) {
			bt.transform.localScale =  initSizeNextHelp ;
		} else if ((bt.name == "left_arrow")) {
			bt.transform.localScale =  initSizeBackHelp ;
		} else if ((bt.name == "bt_close_popup")) {
			bt.transform.localScale =  initSizeCloseHelp ;
			StartCoroutine ( closeHelp (  ) ) ;
		}
		inAnimation = false ;
	}
	public virtual void  Main (  ) {}
}
