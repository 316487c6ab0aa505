/*
 * Runs a help carousel. Swiping across the drag zone moves an index through the help images and
 * localized texts, and the page dots are lit up to the current page. The close button or Escape
 * plays a press animation, then slides the panel up and switches it off. Awake sets the title and
 * the first text, Update turns each mouse press and release into a page change, and
 * buttonAnimation starts closeHelp. While a button animates, inAnimation blocks new drags and
 * presses.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class helpInGame : MonoBehaviour{
	
	public mainScript main;
	public mapGenerator generator;
	private localizationManager locaManager;
	
	public GameObject finger;
	
	public GUITexture helpTexture;
	public Texture2D[] listHelpTexture;
	
	public GUITexture navHelpLeft;
	public GUITexture navHelpRight;
	public GUITexture navHelpClose;
	
	private int idHelpScreen = 0;
	
	private Vector3 initSizeBackHelp;
	private Vector3 initSizeNextHelp;
	private Vector3 initSizeCloseHelp;
	
	private bool inAnimation = false;
	private bool killMe = false;
	
	public AudioClip clicSound;
	public AudioClip soundClosePopup;
	public AudioClip soundSwipe;
	
	private UnityScript.Lang.Array listHelpText= new UnityScript.Lang.Array();
	
	public GUIText textHelp;
	public GUIText title;
	
	public GameObject pastilleContainer;
	public Texture2D texturePastilleOff;
	public Texture2D texturePastilleOn;
	
	public GUITexture[] pastilleList;
	
	public GUITexture dragZone;
	private bool onDrag = false;
	private Vector2 startDrag;
	
	public virtual void  Awake (){
		locaManager = (localizationManager)GameObject.Find("localizationManager").GetComponent(typeof(localizationManager));
		
		init();
	}
	
	public virtual void  init (){
		title.text = (string)locaManager.getTextLocalized("localization_4");
		textHelp.text = (string)locaManager.listHelpText[0];
		this.setPastille();
		finger.SetActive(true);
	}
	
	
	/// <summary>
	/// Splits on '|' and joins the pieces with newlines, so "a|b|c" becomes "a\nb\nc". A string
	/// with no '|' comes back unchanged.
	/// </summary>
	public virtual string textSplitter ( string t   ){
		string[] explode = t.Split("|"[0]);
		string text = null;
		if(explode.Length > 1){
			for(int i = 0; i < explode.Length; i++){
				string temp = explode[i];
				if(i > 0) text += "\n" + temp;
				else text += temp;
			}
			return text;
		}
		else return t;
	}
	
	/// <summary>
	/// Lights every dot whose index is at most idHelpScreen, so page 2 lights the first three. The
	/// finger hint is hidden once the user leaves page 0.
	/// </summary>
	public virtual void  setPastille (){
		if(idHelpScreen > 0 && finger.active) finger.SetActive(false);
		
		for(int i = 0; i < pastilleList.Length; i++){
			if(i <= idHelpScreen) pastilleList[i].texture = texturePastilleOn;
			else pastilleList[i].texture = texturePastilleOff;
		}
	}
	
	/// <summary>
	/// The reset to page 0 happens halfway through the 0.4 s slide, so the panel reopens on the
	/// first page. After both waits the tween is stopped and y is pinned at 1 before the object is
	/// deactivated, so it always rests in the same place.
	/// </summary>
	public virtual IEnumerator  closeHelp (){
		iTween.MoveTo(gameObject,iTween.Hash("y",1,"easeType","linear","time",0.4f));
		
		yield return new WaitForSeconds(0.2f);
		idHelpScreen = 0;
		
		helpTexture.texture = listHelpTexture[idHelpScreen];
		textHelp.text = (string)locaManager.listHelpText[idHelpScreen];
		this.setPastille();
		
		// In the "game" scene the pause popup returns and main.onHelp is cleared. In any other
		// scene the main camera is told through a "helpClose" message.
		if(Application.loadedLevelName == "game") {
			generator.showPopupPause();
			main.onHelp = false;
		}
		else Camera.main.SendMessage("helpClose");
		
		yield return new WaitForSeconds(0.2f);
		iTween.Stop(gameObject);
		Vector3 tempPos = transform.position;
		tempPos.y = 1;
		transform.position = tempPos;
		gameObject.SetActiveRecursively(false);
	}
	
	
	public virtual void  Start (){
		// Stores the close button's resting scale, which buttonAnimation restores after shrinking
		// it.
		initSizeCloseHelp = navHelpClose.transform.localScale;				
	}
	
	public virtual void  Update (){
		if(Input.GetMouseButtonDown(0)){
			// A drag starts only inside the drag zone. The start point is compared on release.
			if(dragZone.HitTest(Input.mousePosition) && !inAnimation){
				startDrag = Input.mousePosition;
				onDrag = true;
			}
		}
		else if(Input.GetMouseButtonUp(0)){
			Vector2 touchPos = Input.mousePosition;
			
			if(navHelpClose.enabled && navHelpClose.HitTest(touchPos) && !inAnimation) {
				StartCoroutine(buttonAnimation(navHelpClose.gameObject));
				onDrag = false;
			}
			else if(onDrag){
				Vector2 currentDrag = Input.mousePosition;
				// Gives the horizontal drag as a fraction of screen width. On an 800-wide screen,
				// a drag from x=100 to x=300 gives 0.25, which is past 0.1 and goes back one page.
				float distCoveredX = (currentDrag.x / Screen.width) - (startDrag.x / Screen.width);
				
				if(distCoveredX > 0.1f){
					if(idHelpScreen > 0){
						if(PlayerPrefs.GetInt("sfx") == 0) audio.PlayOneShot(soundSwipe);
						idHelpScreen--;
						helpTexture.texture = listHelpTexture[idHelpScreen];
						textHelp.text = (string)locaManager.listHelpText[idHelpScreen];
						this.setPastille();
					}
				}
				//left
				else if(distCoveredX < -0.1f){
					// Index 6 is the last page, so both help lists need at least seven entries.
					if(idHelpScreen < 6){
						if(PlayerPrefs.GetInt("sfx") == 0) audio.PlayOneShot(soundSwipe);
						idHelpScreen++;
						helpTexture.texture = listHelpTexture[idHelpScreen];
						textHelp.text = (string)locaManager.listHelpText[idHelpScreen];
						this.setPastille();
					}
				} 
				// Every release ends the drag, even one too short to turn the page.
				onDrag = false;
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Escape) && !inAnimation && navHelpClose.enabled) StartCoroutine(buttonAnimation(navHelpClose.gameObject));
	}
	
	
	public virtual void  killMeAfter (){
		killMe = true;
		Camera.main.SendMessage("setMove",false);
	}
	
	/// <summary>
	/// Plays a sound when the "sfx" pref is 0, then pulses the button to 80% scale for 0.2 s. After
	/// that it snaps the scale back, and for the close button it starts closeHelp.
	/// </summary>
	public virtual IEnumerator  buttonAnimation ( GameObject bt   ){
		int soundSFX = PlayerPrefs.GetInt("sfx");
		if(soundSFX == 0){
			if(bt.name == "bt_close_popup") audio.PlayOneShot(soundClosePopup);
			else audio.PlayOneShot(clicSound);
		}
		
		inAnimation = true;
		iTween.ScaleTo(bt,iTween.Hash("x",bt.transform.localScale.x*0.8f,"y",bt.transform.localScale.y*0.8f,"easeType","linear","loopType","pingPong","time",0.1f));
		
		yield return new WaitForSeconds(0.2f);
		iTween.Stop(bt);
		
		
		if(bt.name == "right_arrow") bt.transform.localScale = initSizeNextHelp;
		else if(bt.name == "left_arrow") bt.transform.localScale = initSizeBackHelp;
		else if(bt.name == "bt_close_popup"){
			bt.transform.localScale = initSizeCloseHelp;
			StartCoroutine(this.closeHelp());
		}
		
		inAnimation = false;
	}
}
