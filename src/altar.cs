/*
 * Runs an upgrade panel for three items, paint, armor and shuffle, whose levels persist in
 * PlayerPrefs under keys of those names. init must be called first: it loads localized
 * descriptions, reads each level and sets star textures. Update turns a press and release on one
 * button into buttonAnimation, which after a short pulse acts on the button's name: an item button
 * selects it and shows its description, the action button raises the selected level and runs
 * setLevel, and the close button runs closeAltar. Both closing paths slide the panel up, message
 * the main camera and destroy the panel.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class altar : MonoBehaviour
{
	/// <summary>
	/// Item buttons in the order paint, armor, shuffle; unselectAll and buttonAnimation index it 0
	/// to 2.
	/// </summary>
	public GUITexture[] listBt;
	public GameObject btClose;
	private bool onClose = false;
	public GameObject btPaint;
	public GameObject outPaint;
	public GameObject btArmor;
	public GameObject outArmor;
	public GameObject btShuffle;
	public GameObject outShuffle;
	public GameObject starPaint;
	public GameObject starArmor;
	public GameObject starShuffle;
	public GUIText description;
	public GameObject btAction;
	public GUIText txtAction;
	private string typeAction;
	
	
	/// <summary>
	/// Indexed by level, so it needs textures for levels 0, 1 and 2.
	/// </summary>
	public Texture2D[] starTab;
	public Texture2D starLock;
	
	
	public Texture2D unselected;
	public Texture2D selected;
	private string itemSelected;
	
	/// <summary>
	/// Each level is -1 while its PlayerPrefs key is missing, else the stored value; at 2 the
	/// item's button stops responding and its out object is shown.
	/// </summary>
	private int levelPaint;
	private int levelArmor;
	private int levelShuffle;
	
	private bool onPaint = false;
	private bool onArmor = false;
	private bool onShuffle = false;
	private bool onAction = false;
	private bool inAnimation = false;
	
	/// <summary>
	/// Each table holds three texts: index 0 for a locked item and index level+1 for the next
	/// upgrade, so level 1 reads index 2.
	/// </summary>
	private UnityScript.Lang.Array tabLocaPaint = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array tabLocaShuffle = new UnityScript.Lang.Array();
	private UnityScript.Lang.Array tabLocaArmor = new UnityScript.Lang.Array();
		
	private localizationManager locaManager;
	
	// Audio FX
	public AudioClip soundSelection;
	public AudioClip soundUnlock;
	public AudioClip soundUpgrade;
	public AudioClip soundClose;
	
	/// <summary>
	/// Must run before any click is handled, since buttonAnimation reads locaManager and these
	/// tables.
	/// </summary>
	public virtual void init (bool tuto){
		
		locaManager = (localizationManager)GameObject.Find("localizationManager").GetComponent(typeof(localizationManager));
		
		
		tabLocaPaint.Push(textSplitter((string)locaManager.getTextLocalized("localization_9")));
		tabLocaPaint.Push(textSplitter((string)locaManager.getTextLocalized("localization_10")));
		tabLocaPaint.Push(textSplitter((string)locaManager.getTextLocalized("localization_11")));
		
		tabLocaShuffle.Push(textSplitter((string)locaManager.getTextLocalized("localization_12")));
		tabLocaShuffle.Push(textSplitter((string)locaManager.getTextLocalized("localization_13")));
		tabLocaShuffle.Push(textSplitter((string)locaManager.getTextLocalized("localization_14")));
		
		tabLocaArmor.Push(textSplitter((string)locaManager.getTextLocalized("localization_15")));
		tabLocaArmor.Push(textSplitter((string)locaManager.getTextLocalized("localization_16")));
		tabLocaArmor.Push(textSplitter((string)locaManager.getTextLocalized("localization_17")));
		
		description.text = textSplitter((string)locaManager.getTextLocalized("localization_18"));
		
		outPaint.active = false;
		outArmor.active = false;
		outShuffle.active = false;
		btAction.active = false;
		
		if(tuto){
			Vector3 closePosition = btClose.transform.localPosition;
			closePosition.y = 10;
			btClose.transform.localPosition = closePosition;
		}
		
		
		// A missing key means locked: level -1 and the lock star; otherwise the star for the
		// stored level, and at level 2 the out object appears. Shuffle and armor repeat this
		// pattern.
		if(!PlayerPrefs.HasKey("paint")){
			levelPaint = -1;
			starPaint.guiTexture.texture = starLock;
		}
		else{
			levelPaint = PlayerPrefs.GetInt("paint");
			starPaint.guiTexture.texture = starTab[levelPaint];
			if(levelPaint == 2)
				outPaint.active = true;
		}
		
		
		
		if(!PlayerPrefs.HasKey("shuffle")){
			levelShuffle = -1;
			starShuffle.guiTexture.texture = starLock;
		}
		else{	
			levelShuffle = PlayerPrefs.GetInt("shuffle");
			starShuffle.guiTexture.texture = starTab[levelShuffle];
			if(levelShuffle == 2)
				outShuffle.active = true;
			
		}
		
		
		
		if(!PlayerPrefs.HasKey("armor")){
			levelArmor = -1;
			starArmor.guiTexture.texture = starLock;
		}
		else{	
			levelArmor = PlayerPrefs.GetInt("armor");
			starArmor.guiTexture.texture = starTab[levelArmor];	
			if(levelArmor == 2)
				outArmor.active = true;
		}
		
	}
	
	/// <summary>
	/// Refreshes all three items after an upgrade, playing the unlock sound for each missing key
	/// and the upgrade sound for each present one, so up to three sounds overlap; the one-second
	/// wait lets them play before the panel slides away.
	/// </summary>
	public virtual IEnumerator setLevel (){
		btAction.active = false;
		
		if(!PlayerPrefs.HasKey("paint")){
			levelPaint = -1;
			audio.PlayOneShot(soundUnlock);
			starPaint.guiTexture.texture = starLock;
		}
		else{
			levelPaint = PlayerPrefs.GetInt("paint");
			audio.PlayOneShot(soundUpgrade);
			starPaint.guiTexture.texture = starTab[levelPaint];
			if(levelPaint == 2)
				outPaint.active = true;
		}
		
		
		
		if(!PlayerPrefs.HasKey("shuffle")){
			levelShuffle = -1;
			audio.PlayOneShot(soundUnlock);
			starShuffle.guiTexture.texture = starLock;
		}
		else{	
			levelShuffle = PlayerPrefs.GetInt("shuffle");
			audio.PlayOneShot(soundUpgrade);
			starShuffle.guiTexture.texture = starTab[levelShuffle];
			if(levelShuffle == 2)
				outShuffle.active = true;
		}
		
		
		
		if(!PlayerPrefs.HasKey("armor")){
			levelArmor = -1;
			audio.PlayOneShot(soundUnlock);
			starArmor.guiTexture.texture = starLock;
		}
		else{	
			levelArmor = PlayerPrefs.GetInt("armor");
			audio.PlayOneShot(soundUpgrade);
			starArmor.guiTexture.texture = starTab[levelArmor];	
			if(levelArmor == 2){
				outArmor.active = true;
			}
		}
		
		
		
		
		
		yield return new WaitForSeconds(1);
		
		iTween.MoveTo(gameObject,
				iTween.Hash(
					"y",1.5f,
					"easeType", "easeOutSine", 
					"time", 0.5f
					)
		);
		// 0.6 s outlasts the 0.5 s slide, so the move has finished before the camera is told and
		// the panel is destroyed.
		yield return new WaitForSeconds(0.6f);
		
		Camera.main.SendMessage("altarClosedAndLock");
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Same slide and teardown as the end of setLevel, but reports altarClosed and changes no
	/// level.
	/// </summary>
	public virtual IEnumerator closeAltar (){
		
		iTween.MoveTo(gameObject,
				iTween.Hash(
					"y",1.5f,
					"easeType", "easeOutSine", 
					"time", 0.5f
					)
		);
		yield return new WaitForSeconds(0.6f);
		
		Camera.main.SendMessage("altarClosed");
		
		Destroy(gameObject);
	}
	
	
	public virtual void Update (){
		
		
		// inAnimation blocks all clicks while a pulse runs. Only the item branches of
		// buttonAnimation clear it, so after the action or close button the panel stays
		// unresponsive until it is destroyed.
		if(!inAnimation){	
			// bouton clic
			if (Input.GetMouseButtonDown(0)) { 
				// Items at level 2 ignore presses, which also keeps level+1 within the three-entry
				// description tables.
				if(btPaint.guiTexture.HitTest(Input.mousePosition) && !onPaint && levelPaint < 2){
					onPaint = true;
				}
				else if (btArmor.guiTexture.HitTest(Input.mousePosition) && !onArmor && levelArmor < 2) {
					onArmor = true;
				}
				else if (btShuffle.guiTexture.HitTest(Input.mousePosition) && !onShuffle  && levelShuffle < 2) {
					onShuffle = true;
				}
				else if (btAction.guiTexture.HitTest(Input.mousePosition) && !onAction && btAction.active) {
					onAction = true;
				}
				else if (btClose.guiTexture.HitTest(Input.mousePosition) && !onClose) {
					onClose = true;
				}
		    
			}
			else if (Input.GetMouseButtonUp(0)){
				// A release acts only when the press was also on this button.
				if(btPaint.guiTexture.HitTest(Input.mousePosition) && onPaint){
					
					audio.PlayOneShot(soundSelection);
					StartCoroutine(buttonAnimation(btPaint));
					onPaint = false;
				}
				else if (btArmor.guiTexture.HitTest(Input.mousePosition) && onArmor) {
					
					audio.PlayOneShot(soundSelection);
					StartCoroutine(buttonAnimation(btArmor));
					onArmor = false;
				}
				else if (btShuffle.guiTexture.HitTest(Input.mousePosition) && onShuffle) {
					
					audio.PlayOneShot(soundSelection);
					StartCoroutine(buttonAnimation(btShuffle));
					onShuffle = false;
				}
				else if (btAction.guiTexture.HitTest(Input.mousePosition) && onAction) {
					
					StartCoroutine(buttonAnimation(btAction));
					onAction = false;
				}
				else if (btClose.guiTexture.HitTest(Input.mousePosition) && onClose) {
					
					audio.PlayOneShot(soundClose);
					StartCoroutine(buttonAnimation(btClose));
					onClose = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Clears the highlight on all three items and reveals the action button, so choosing any item
	/// enables upgrading it.
	/// </summary>
	public virtual void unselectAll (){
		listBt[0].texture = unselected;
		listBt[1].texture = unselected;
		listBt[2].texture = unselected;
		
		btAction.active = true;
		
	}
	
	
	public virtual IEnumerator buttonAnimation (GameObject ob){
		
		// Saved before the pulse and restored after Stop, so the button returns to its exact size.
		Vector3 obScale = ob.transform.localScale;
		
		inAnimation = true;
		iTween.ScaleTo(
			ob, 
			iTween.Hash(
				"x", ob.transform.localScale.x * 1.05f, 
				"y", ob.transform.localScale.y * 1.05f, 
				"easeType", "linear", 
				"loopType", "pingPong", 
				"time", 0.08f
			)
		); 
		
		// 0.16 s covers one 0.08 s swell to 105% and the return leg of the ping-pong.
		yield return new WaitForSeconds(0.16f);
		
		iTween.Stop(ob);
		
		ob.transform.localScale = obScale;
		
		if(ob.name == "itemPaint")
		{
			unselectAll();
					
			listBt[0].texture = selected;
			itemSelected = "paint";
			
			// Locked item: unlock label and entry 0; otherwise upgrade label and entry level+1, so
			// level 0 shows entry 1.
			if(levelPaint < 0){
				
				txtAction.text = (string)locaManager.getTextLocalized("localization_143");
				
				description.text = (string)tabLocaPaint[0];
				
			}
			else{
				txtAction.text = (string)locaManager.getTextLocalized("localization_142");
				
				description.text = (string)tabLocaPaint[levelPaint+1];
			}
			
			inAnimation = false;
		}
		else if(ob.name == "itemArmor")
		{
			unselectAll();
					
			listBt[1].texture = selected;
			itemSelected = "armor";
			
			if(levelArmor < 0){
				
				txtAction.text = (string)locaManager.getTextLocalized("localization_143");
				description.text = (string)tabLocaArmor[0];
				
			}
			else{
				txtAction.text = (string)locaManager.getTextLocalized("localization_142");
				description.text = (string)tabLocaArmor[levelArmor+1];
			}
			
			inAnimation = false;
		}
		else if(ob.name == "itemShuffle")
		{
			unselectAll();
					
			listBt[2].texture = selected;
			itemSelected = "shuffle";
			
			if(levelShuffle < 0){
								
				txtAction.text = (string)locaManager.getTextLocalized("localization_143");
				
				description.text = (string)tabLocaShuffle[0];
				
			}
			else{
				txtAction.text = (string)locaManager.getTextLocalized("localization_142");
				
				description.text = (string)tabLocaShuffle[levelShuffle+1];
			}
			
			
			inAnimation = false;
		}
		else if(ob.name == "bt_action")
		{
			// itemSelected is always set by the time the action button is visible, since
			// unselectAll is only called from item branches that set it. Incrementing turns -1
			// into 0 for an unlock, or 0 into 1 and 1 into 2 for upgrades, and the value is saved
			// at once.
			if(itemSelected == "paint"){
				levelPaint ++;
				PlayerPrefs.SetInt("paint",levelPaint);
			}
			else if(itemSelected == "armor"){
				levelArmor ++;
				PlayerPrefs.SetInt("armor",levelArmor);
			}
			else if(itemSelected == "shuffle"){
				levelShuffle ++;
				PlayerPrefs.SetInt("shuffle",levelShuffle);
			}
			
			StartCoroutine(setLevel());
		
		}
		else if(ob.name == "btBack")
		{
			
			// The close button is matched by the name btBack, not by its field.
			StartCoroutine(closeAltar());
		}
	}
	
	/// <summary>
	/// Turns each '|' into a line break: a|b becomes a, newline, b, and a||b keeps an empty line
	/// between them; text without '|' is returned as is.
	/// </summary>
	public virtual string textSplitter (string t){
		
		string[] sp = t.Split('|');
		string stringFinal = null;
		
		if(sp.Length > 1){
			for(int i=0 ; i < sp.Length ; i++){
				string s = sp[i];
			
				if(i > 0)
					stringFinal += "\n" + s;
				else
					stringFinal += s;
			}
		
			return stringFinal;
		}
		else
			return t;
	}
}
