/*
 * Drives the achievements screen: Start sends fadeOut to fondu, stores comeFrom as 2, sets the
 * localized title and parks the social button at local y 1000. Update turns a press and matching
 * release on a button, or Escape for back, into buttonAnimation, which pulses the button and then
 * either sends fadeIn with "intro" to fondu or restores the social button's size.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class achievementScreen : MonoBehaviour
{
	private localizationManager locaManager;
	public GameObject fondu;
	public GameObject btBack;
	public GameObject btSocial;
	public Vector3 btSocialSize;
	public GUIText title;
	public Texture2D texGamecenter;
	public Texture2D texGoogleplay;
	private bool onBack = false;
	private bool onSocial = false;
	/// <summary>
	/// True while buttonAnimation runs; it blocks new presses and Escape but not releases.
	/// </summary>
	private bool animationDone = false;
	
	// Audio FX
	public AudioClip backSound;
	    
	
	public virtual void Awake (){
		btSocial.guiTexture.texture = texGoogleplay;
		locaManager = (localizationManager)GameObject.Find("localizationManager").GetComponent(typeof(localizationManager));
	}
	
	public virtual void Start (){
		fondu.SendMessage("fadeOut");
		PlayerPrefs.SetInt("comeFrom", 2);
		btSocialSize = btSocial.transform.localScale;
		title.text = (string)locaManager.getTextLocalized("localization_115");
		
		Vector3 socialPosition = btSocial.transform.localPosition;
		socialPosition.y = 1000;
		btSocial.transform.localPosition = socialPosition;
	}
	    
	public virtual void Update (){		
		// bouton clic
		if (Input.GetMouseButtonDown(0) && !animationDone) { 
			if(btBack.guiTexture.HitTest(Input.mousePosition) && !onBack){
				onBack = true;
			}
			else if (btSocial.guiTexture.HitTest(Input.mousePosition) && !onSocial) {
				// A social button at alpha 0.4 or less ignores presses.
				if(btSocial.guiTexture.color.a <=0.4f){}
				else{
					onSocial = true;
				}
			}
		    
		}
		else if (Input.GetMouseButtonUp(0)){
			// Acts only when the press also began on this button.
			if(btBack.guiTexture.HitTest(Input.mousePosition) && onBack){
				StartCoroutine(buttonAnimation(btBack.gameObject));
				audio.PlayOneShot(backSound);
				onBack = false;
			}
			else if (btSocial.guiTexture.HitTest(Input.mousePosition) && onSocial) {
				StartCoroutine(buttonAnimation(btSocial.gameObject));
				onSocial = false;
			}
		}
		
		if(Input.GetKeyDown(KeyCode.Escape) && !animationDone)
		{
			StartCoroutine(buttonAnimation(btBack.gameObject));
			audio.PlayOneShot(backSound);
			onBack = false;	
		}
	}
	    
	public virtual IEnumerator buttonAnimation (GameObject bt){
		animationDone = true;
		iTween.ScaleTo(
			bt, 
			iTween.Hash(
				"x", bt.transform.localScale.x * 0.8f, 
				"y", bt.transform.localScale.y * 0.8f, 
				"easeType", "linear", 
				"loopType", "pingPong", 
				"time", 0.1f
			)
		); 
		// Each ping-pong leg takes 0.1 s, so 0.2 s covers shrinking to 80% and back before Stop.
		yield return new WaitForSeconds(0.2f);
		iTween.Stop(bt);
		
		if(bt.name=="btBack"){
			fondu.SendMessage("fadeIn", "intro");
		}
		else if(bt.name=="social"){
			// Restores the size saved in Start so the button is left at its normal scale; this
			// branch depends on the object being named social.
			bt.transform.localScale = btSocialSize;
		}
		
		animationDone = false;
	}
}
