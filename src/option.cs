/*
 * Runs the options screen: back, help and credit buttons, plus a draggable language flag that is
 * confirmed through a yes/no popup. A button acts only when it is pressed and then released over
 * it. The release starts buttonAnimation, which plays a sound, pulses the button and dispatches by
 * GameObject name. When a flag drag is released, the popup opens if the chosen language differs
 * from the saved one; Yes saves it and No returns the flag to lastId. Open panels, the popup and
 * running animations block the main buttons through shared flags.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class option : MonoBehaviour{
	private localizationManager locaManager;
	//VARIABLES PUBLIQUES
	public GameObject fondu;
	public GameObject btBack;
	public GameObject btHelp;
	public GameObject btCredit;
	private Vector3 initSizeBtSocial;
	private Vector3 initSizeBtHelp;
	private Vector3 initSizeBtPedia;
	private Vector3 initSizeBtCredit;
	
	//affichage textes dans popup infos
	private UnityScript.Lang.Array listHelpText = new UnityScript.Lang.Array();
	
	/// <summary>
	/// True while buttonAnimation runs, which blocks new presses on the main buttons and Escape.
	/// </summary>
	private bool animationDone = false;
	private bool onPedia = false;
	private bool onHelp = false;
	private bool onBack = false;
	private bool onCredit = false;
	
	//sons
	public AudioClip clicSound;
	public AudioClip backSound;
	public AudioClip soundClosePopup;
	public AudioClip slideSound;
	public AudioClip openSound;
	public AudioClip confirmSound;
	public AudioClip cancelSound;
	
	public GameObject help;
	private bool helpHere = false;
	
	public GameObject credit;
	private bool creditHere = false;
	
	public GameObject alphaHelp;
	
	public Texture2D[] flagLangue;
	public string[] nomLangue;
	public string[] nomTraduitLangue;
	public GUITexture btLangue;
	public GameObject popupConfirm;
	public GameObject fonduConfirm;
	public GUIText txtConfirm;
	public GameObject btYes;
	
	public GameObject btNo;
	private bool onYes = false;
	private bool onNo = false;
	/// <summary>
	/// While true, Update handles only the Yes and No buttons.
	/// </summary>
	private bool confirmOpen = false;
	private bool onLangue = false;
	/// <summary>
	/// Horizontal distance between two language slots, in the units of the flag's x position.
	/// </summary>
	private float Xcran;
	private bool scrolling = false;
	private int currentIdLangue;
	private float currentPosLangue;
	/// <summary>
	/// Language id read when the screen starts; the flag returns to it when the confirmation is
	/// refused.
	/// </summary>
	private int lastId;
	
	
	//FONCTION COUPANT	
	string textSplitter(string t){
		// Splits on '|' and rejoins the pieces with newlines, so "a|b|c" becomes three lines and
		// "a||b" keeps an empty middle line; a string with no '|' is returned unchanged.
		string[] tabMap = t.Split("|"[0]);
		string txt = null;
		if(tabMap.Length >1){
			for(int i=0; i<tabMap.Length; i++){
				string s=tabMap[i];
				if(i>0){
					txt=txt+"\n"+s;
				}else{
					txt=txt+s;
				}
			}
			return txt;
		}else{
			return t;
		}
	}
	
	void Start(){
		locaManager = GameObject.Find("localizationManager").GetComponent<localizationManager>();
		
		PlayerPrefs.SetInt("comeFrom",2);
		initSizeBtCredit = btCredit.transform.localScale;
		initSizeBtHelp = btHelp.transform.localScale;
		
		//BTN Langue
		Xcran = 0.6f / (flagLangue.Length - 1);
		currentIdLangue = PlayerPrefs.GetInt("id_langue");
		
		// When the stored id is 0 and the saved language is not English, the id is looked up by
		// name. If several entries match, the last one wins; with no match the id stays 0.
		string currentLangue = PlayerPrefs.GetString("langueSelected");
		if(currentIdLangue == 0 && currentLangue != "English"){
			for(int i = 0; i < nomLangue.Length ; i++){
				if(currentLangue == nomLangue[i]){
					currentIdLangue = i;
					PlayerPrefs.SetInt("id_langue",currentIdLangue);

				}
			}			
		}
		lastId = currentIdLangue;
		Vector3 posBtLangue = btLangue.transform.localPosition;
		posBtLangue.x = Xcran * currentIdLangue;
		btLangue.transform.localPosition = posBtLangue;
		btLangue.guiTexture.texture = flagLangue[currentIdLangue];
		fondu.SendMessage("fadeOut");
	}

	/// <summary>
	/// Clears only the flag and the dimming, so that Update takes main-screen input again.
	/// </summary>
	void helpClose(){
		helpHere = false;
		iTween.FadeTo(alphaHelp,iTween.Hash("alpha",0,"easeType","linear","time",0.2f));
	}

	/// <summary>
	/// Same as helpClose, for the credit panel; both panels share the alphaHelp dimming layer.
	/// </summary>
	void creditClose(){
		creditHere = false;
		iTween.FadeTo(alphaHelp,iTween.Hash("alpha",0,"easeType","linear","time",0.2f));
	}
	

	void playClicSound(string type){
		if(type == "bt_close_popup"){
			audio.PlayOneShot(soundClosePopup);
		}else if(type == "btBack"){
			audio.PlayOneShot(backSound);
		}else{
			audio.PlayOneShot(clicSound);
		}
	}
	
	/// <summary>
	/// Dims the screen to 0.4 alpha, activates the help panel and bounces it to y 0; while helpHere
	/// is set, Update ignores the main buttons.
	/// </summary>
	void helpScreen(){
		audio.PlayOneShot(openSound);
		iTween.FadeTo(alphaHelp,iTween.Hash("alpha",0.4f,"easeType","linear","time",0.4f));
		helpHere = true;
		help.SetActiveRecursively(true);
		iTween.MoveTo(help,iTween.Hash("y",0,"easeType","easeOutBounce","time",0.8f));
	}
	void creditScreen(){
		audio.PlayOneShot(openSound);
		iTween.FadeTo(alphaHelp,iTween.Hash("alpha",0.4f,"easeType","linear","time",0.4f));
		creditHere = true;
		credit.SetActiveRecursively(true);
		iTween.MoveTo(credit,iTween.Hash("y",0,"easeType","easeOutBounce","time",0.8f));
	}
	
	void Update(){
		
		if(confirmOpen){
			if(Input.GetMouseButtonDown(0)){
				// A press only arms a button; the action waits for a release over that button.
				if(btYes.guiTexture.HitTest(Input.mousePosition) && !onYes){
					onYes = true;
				}else if(btNo.guiTexture.HitTest(Input.mousePosition) && !onNo){
					onNo = true;
				}
			}else if(Input.GetMouseButtonUp(0)){
				if(btYes.guiTexture.HitTest(Input.mousePosition) && onYes){
					StartCoroutine(buttonAnimation(btYes));
					onYes = false;
				}else if(btNo.guiTexture.HitTest(Input.mousePosition) && onNo){
					StartCoroutine(buttonAnimation(btNo));
					onNo = false;
				}
			}
		}else{
			// Because of the else-if order, the first button hit wins. Presses are ignored while
			// an animation runs or a panel is open.
			if(!animationDone && Input.GetMouseButtonDown(0) && !helpHere && !creditHere){
				if(btBack.guiTexture.HitTest(Input.mousePosition) && !onBack){
					onBack = true;
				}else if(btHelp.guiTexture.HitTest(Input.mousePosition) && !onHelp){
					onHelp = true;
				}else if(btCredit.guiTexture.HitTest(Input.mousePosition) && !onCredit){
					onCredit = true;
				}else if(btLangue.guiTexture.HitTest(Input.mousePosition) && !onLangue){
					scrolling = true;
					onLangue = true;
				}
			}else if(Input.GetMouseButtonUp(0) && !helpHere && !creditHere){
				if(btHelp.guiTexture.HitTest(Input.mousePosition) && onHelp){
					StartCoroutine(buttonAnimation(btHelp));
					onHelp = false;
				}else if(btBack.guiTexture.HitTest(Input.mousePosition) && onBack){
					StartCoroutine(buttonAnimation(btBack));
					onBack = false;
				}else if(btCredit.guiTexture.HitTest(Input.mousePosition) && onCredit){
					StartCoroutine(buttonAnimation(btCredit));
					onCredit = false;
				}
				// Releasing anywhere after a flag drag opens the popup, even off the flag.
				if(onLangue && scrolling){
					openPopupConfirm();
					onLangue = false;
				}
				// Every release clears all press flags, so a press that slides off its button is
				// dropped.
				onBack = false;
				onHelp = false;
				scrolling = false;
				onCredit = false;
			}
			if(scrolling){
				// The flag moves at most one slot per frame, once the cursor is a full slot away
				// from it. With 0.2 spacing, the flag at 0.2 and the cursor at 0.45, the gap of
				// 0.25 moves the flag to slot 2 at 0.4.
				Vector3 XY = Camera.main.ScreenToViewportPoint(Input.mousePosition);
				currentPosLangue = btLangue.transform.position.x;
				if(currentIdLangue < flagLangue.Length - 1 && (XY.x - currentPosLangue) >= Xcran){
					currentIdLangue++;
					Vector3 posBtLangue = btLangue.transform.localPosition;
					posBtLangue.x = Xcran * currentIdLangue;
					btLangue.transform.localPosition = posBtLangue;
					btLangue.guiTexture.texture = flagLangue[currentIdLangue];
					audio.PlayOneShot(slideSound);
				}else if(currentIdLangue > 0 && (XY.x - currentPosLangue) <= -Xcran){
					currentIdLangue--;
					Vector3 posBtLangue = btLangue.transform.localPosition;
					posBtLangue.x = Xcran * currentIdLangue;
					btLangue.transform.localPosition = posBtLangue;
					btLangue.guiTexture.texture = flagLangue[currentIdLangue];
					audio.PlayOneShot(slideSound);
				}
			}
			
			// Escape acts like the back button, under the same guards as a press.
			if(Input.GetKeyDown(KeyCode.Escape) && !animationDone && !helpHere && !creditHere){
				StartCoroutine(buttonAnimation(btBack));
			}
			
		}
	}
	
	void validLanguage(){
		PlayerPrefs.SetString("langueSelected",nomLangue[currentIdLangue]);
		PlayerPrefs.SetInt("id_langue",currentIdLangue);
		// The fader opens the "kill" scene, which drops the managers so that initManager loads them
		// again in the new language.
		fondu.SendMessage("fadeIn","kill");
	}
	
	/// <summary>
	/// Slides the popup back up to y 1, clears the dimming and returns the flag to lastId,
	/// discarding the dragged choice.
	/// </summary>
	void closePopupConfirm(){
		confirmOpen = false;
		iTween.MoveTo(popupConfirm,iTween.Hash("y",1,"easeType","easeOutSine","time",0.3f));
		iTween.FadeTo(fonduConfirm,iTween.Hash("alpha",0.0f,"easeType","linear","time",0.3f));
		currentIdLangue = lastId;
		Vector3 posBtLangue = btLangue.transform.localPosition;
		posBtLangue.x = Xcran * currentIdLangue;
		btLangue.transform.localPosition = posBtLangue;
		btLangue.guiTexture.texture = flagLangue[currentIdLangue];
	}
	
	void openPopupConfirm(){
		// When the dragged language equals the saved one, no popup opens and the flag stays where
		// it is.
		if(currentIdLangue != PlayerPrefs.GetInt("id_langue")){
			audio.PlayOneShot(openSound);
			// Builds two lines, the localized prompt and then the localized name of the chosen
			// language, joined through textSplitter.
			txtConfirm.text = textSplitter(locaManager.getTextLocalized("localization_118")+"|"+locaManager.getTextLocalized(nomTraduitLangue[currentIdLangue]));
			confirmOpen = true;
			iTween.MoveTo(popupConfirm,iTween.Hash("y",0,"easeType","easeOutSine","time",0.3f));
			iTween.FadeTo(fonduConfirm,iTween.Hash("alpha",0.3f,"easeType","linear","time",0.3f));
		}
	}

	/// <summary>
	/// The sound follows the name: bt_no and bt_yes get the cancel and confirm sounds, and the
	/// other buttons go through playClicSound.
	/// </summary>
	IEnumerator buttonAnimation(GameObject bt){
		animationDone = true;
		Vector3 initSize = bt.transform.localScale;
		if(bt.name != "bt_no" && bt.name != "bt_yes"){
			playClicSound(bt.name);
		}else if(bt.name == "bt_no"){
			audio.PlayOneShot(cancelSound);
		}else{
			audio.PlayOneShot(confirmSound);
		}
		// Pulses the scale to 80% and back, each half taking 0.1 s. After 0.2 s the tween is
		// stopped and the saved scale is restored, since stopping leaves the button mid-pulse.
		iTween.ScaleTo(bt,iTween.Hash("x",bt.transform.localScale.x*0.8f, "y",bt.transform.localScale.y*0.8f,
		"easeType","linear","loopType","pingPong","time",0.1f));
		
		yield return new WaitForSeconds(0.2f);
		iTween.Stop(bt);
		bt.transform.localScale = initSize;
		// Dispatch depends on exact GameObject names; a button with any other name gets only the
		// sound and the pulse.
		if(bt.name == "bt_help"){
			helpScreen();
		}else if(bt.name == "bt_credit"){
			creditScreen();
		}else if(bt.name == "btBack"){
			fondu.SendMessage("fadeIn","intro");
		}else if(bt.name == "bt_yes"){
			validLanguage();
		}else if(bt.name == "bt_no"){
			closePopupConfirm();
		}
		
		animationDone = false;
	}
}
