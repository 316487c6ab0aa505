/*
 * Runs a prize-wheel screen: a tap on the spin button or a drag that starts on a collider applies
 * a negative z torque impulse to the wheel's rigidbody. Update polls the wheel's angular velocity
 * and, once it settles between -0.2 and 0, freezes it and starts resultTurn, which maps the
 * wheel's z angle to one of eight 45° sectors and grants that sector's prize through PlayerPrefs.
 * The spin, doublon and lifeSaver counts are kept in fields and written to PlayerPrefs on every
 * change; a sliding popup trades doublon for extra spins. The animationDone and clicked flags gate
 * all input, and Start must load the counts before XMLdata fills prices and labels.
 */
using System;
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using Boo.Lang.Runtime;
using Array = UnityScript.Lang.Array;

[Serializable]
public class spin : MonoBehaviour
{
		/// <summary>
		/// Receives ReportProgress("spinster", 100) after each of the three purchases.
		/// </summary>
		public ReportHF HFmanager;
		/// <summary>
		/// The wheel. Its rigidbody's z angular velocity drives stop detection, and its z euler
		/// angle picks the prize.
		/// </summary>
		public GameObject bxw;
		/// <summary>
		/// Launch torque. Each launch adds randPower and the sum is never reset, so later spins in
		/// the same scene start harder.
		/// </summary>
		public float power;
		public GameObject btBack;
		public GameObject btClose;
		public GameObject btSpin;
		public GameObject btMore;
		public GameObject fondu;
		public GameObject scroll;
		public GameObject itemCase;
		public GUITexture itemTexture;
		public GUIText textScroll;
		/// <summary>
		/// Index 0 is "lose" and indices 1 to 7 are the configured item names, so each index
		/// matches a wheel sector.
		/// </summary>
		private Array tabItem = new Array();
		/// <summary>
		/// Index 0 is an empty entry so display names line up with tabItem and the sectors.
		/// </summary>
		private Array tabRealItem = new Array();
		/// <summary>
		/// Holds three entries, one per buy pack, filled in XMLdata in the same order as arNbSpin
		/// and arText.
		/// </summary>
		public Array priceSpin = new Array();
		public Array arNbSpin = new Array();
		public Array arText = new Array();
		public AudioClip clicSound;
		public AudioClip soundClosePopup;
		public AudioClip soundBuy;
		public GUIText txt1;
		public GUIText txt2;
		public GUIText txt3;
		public GameObject txtPrice1;
		public GameObject txtPrice2;
		public GameObject txtPrice3;
		public GameObject btBuy1;
		public GameObject btBuy2;
		public GameObject btBuy3;
		public GameObject txtSpin;
		/// <summary>
		/// The four initial scales are captured in Start and restored after each button pulse,
		/// because stopping the tween can leave a button partly shrunk.
		/// </summary>
		private Vector3 initSizeBtSpin;
		private Vector3 initSizeBtMore;
		private Vector3 initSizeBtBuy;
		private Vector3 initSizeBtBack;
		/// <summary>
		/// True while the wheel is idle. Launching sets it false, and Update sets it back once the
		/// wheel stops; no input is read while it is false.
		/// </summary>
		private bool animationDone = true;
		/// <summary>
		/// Set when a spin or back action starts and cleared only at the end of resultTurn, so
		/// buttons stay blocked while the result is shown.
		/// </summary>
		private bool clicked = false;
		/// <summary>
		/// Sector index 0 to 7 computed from the wheel angle, where 0 means lose.
		/// </summary>
		private int idItemWin;
		private string prefixResolution;
		private int nbSpin;
		private int saver;
		private int doublon;
		public GameObject txtDoublon;
		public GameObject txtSaver;
		/// <summary>
		/// True while the buy popup is open. It enables the buy and close buttons and disables spin
		/// and more.
		/// </summary>
		private bool popupBuyHere;
		public GameObject popupBuy;
		private float initYitem;
		/// <summary>
		/// Set when a press hits a collider through cameraSpin; the matching release decides
		/// whether the drag was long enough to spin.
		/// </summary>
		private bool manualSpin;
		private Vector2 initFingerPosition;
		private float randomRotate;
		public Camera cameraSpin;
		private string txtWin;
		private string txtLose;
		public GUIText title;
		private Array currentAchievementDone = new Array();
		public AudioClip spinSound;
		/// <summary>
		/// Delay between tick sounds in spinSFX. It grows as the wheel slows and is reset to 0.02
		/// when the wheel stops.
		/// </summary>
		private float incSpinSound = 0.02f;
		/// <summary>
		/// Ensures spinSFX is started only once per spin.
		/// </summary>
		private bool soundLaunch;
		public AudioClip winSound;
		public AudioClip loseSound;
		public GameObject containerScroll;
		/// <summary>
		/// True when the firstSpin preference is 0. It fixes the start angle at 145 and the added
		/// power at 1 for that single spin.
		/// </summary>
		private bool isFirstSpin = false;
		
	public virtual void Awake ()
	{
		PlayerPrefs.SetInt("comeFrom", 0);
		
		// GetInt returns 0 for a missing key, so a fresh install counts as the first spin.
		if(PlayerPrefs.GetInt("firstSpin") == 0)
			this.isFirstSpin = true;
		
		// The int overload Random.Range(0, 360) yields whole degrees from 0 to 359.
		if(this.isFirstSpin == false)
			this.randomRotate = UnityEngine.Random.Range(0, 360);
		else
			this.randomRotate = 145;
		
		// eulerAngles returns a copy, so the angle is edited locally and then assigned back.
		Vector3 wheelAngles = this.bxw.transform.eulerAngles;
		wheelAngles.z = this.randomRotate;
		this.bxw.transform.eulerAngles = wheelAngles;
		PlayerPrefs.SetInt("comeFrom", 2);
		this.fondu.SendMessage("fadeOut");
		this.prefixResolution = GetPrefixResolution.getPrefix();
		// The music prefab is created only when no object named "music" is found, so returning to
		// this screen adds no second one.
		GameObject music = GameObject.Find("music");
		
		if(!music)
		{
			GameObject musicObject = (GameObject)GameObject.Instantiate(Resources.Load("prefabs/music", typeof(GameObject)), Vector3.zero, Quaternion.identity);
			musicObject.name = "music";
		}
	}
		
		/// <summary>
		/// Parses the two XML strings stored in PlayerPrefs, fills the three buy packs with price,
		/// spin count and label, and splits the item lists. It then refreshes the price and spin
		/// displays. Push appends, so the packs are read only from indices 0 to 2.
		/// </summary>
		public virtual void XMLdata()
        {
               XMLParser xmpDataGame = new XMLParser();
               XMLNode parameter = xmpDataGame.Parse(PlayerPrefs.GetString("gameParameter"));
               XMLNode textGame = xmpDataGame.Parse(PlayerPrefs.GetString("textData"));
               
               txtWin = textGame.GetValue("allText>0>spinText>0>@win");
			   txtLose = textGame.GetValue("allText>0>spinText>0>@lose");
               
               // Prefixing "lose," shifts the configured names to indices 1 and up. For example,
               // itemName "a,b" becomes ["lose","a","b"].
               string tabS = "lose," + parameter.GetValue("allParameter>0>spinScreen>0>@itemName");
               string tabSR = "," + textGame.GetValue("allText>0>spinText>0>@itemRealName");
               
               for(int i = 0; i < 3; i++)
               {
                   string txtPrice = parameter.GetValue("allParameter>0>spinScreen>0>spin>" + i + ">@price");
                   int price = UnityBuiltins.parseInt(txtPrice);
                   string txtNbSpin = parameter.GetValue("allParameter>0>spinScreen>0>spin>" + i + ">@nbSpin");
                   // This local nbSpin shadows the field, so the field is untouched here.
                   int nbSpin = UnityBuiltins.parseInt(txtNbSpin);
                   string txtText = textGame.GetValue("allText>0>spinText>0>spin>" + i + ">_text");
                   
                   priceSpin.Push(price);
                   arNbSpin.Push(nbSpin);
                   arText.Push(txtText);
               }            
               
               this.title.text = textGame.GetValue("allText>0>spinText>0>@title");
               
               this.tabItem = (Array)tabS.Split(',');
               this.tabRealItem = (Array)tabSR.Split(',');
               this.txt1.text = (String)(this.arText[0]);
               this.txt2.text = (String)(this.arText[1]);
               this.txt3.text = (String)(this.arText[2]);
               // setSpinPrice compares each price with doublon, which Start has already loaded.
               this.setSpinPrice();
               this.setSpin();
        }
		
		/// <summary>
		/// Splits on '|' and joins the pieces, each followed by a newline; appending to the null
		/// start string acts like appending to an empty one. For example, "a|b" gives "a\nb\n",
		/// while text without '|' is returned unchanged.
		/// </summary>
		public virtual string textSplitter(String t)
	    {
			Array splitString = t.Split('|');
			String concatString = null;
			
			if(splitString.length > 1)
			{
				for(int i = 0; i < splitString.length; i++)
				{
					String str = (String)splitString[i];
					concatString = concatString + (str + "\n");
				}
	        	return concatString;
			}
			else
			{
				return t;
			}	
		}
	
	public virtual void Start ()
	{
		// Counts are loaded before XMLdata runs, so price dimming and the spin label use the
		// stored values.
		this.nbSpin = PlayerPrefs.GetInt("spin");
		this.setDoublon(PlayerPrefs.GetInt("doublon"));
		this.setSaver(PlayerPrefs.GetInt("lifeSaver"));
		
		// Scales are captured before any tween can change them.
		this.initSizeBtMore = btMore.transform.localScale;
		this.initSizeBtBuy = btBuy1.transform.localScale;
		this.initSizeBtSpin = btSpin.transform.localScale;
		this.initSizeBtBack = btBack.transform.localScale;
		
		XMLdata();
	}
		
	public virtual void Update ()
	{
		// Button taps and drag starts are read only while the wheel is idle.
		if(this.animationDone)
		{
		    if(Input.GetMouseButtonDown(0))
		    {
						Vector2 mouse = Input.mousePosition;
				        // The branches form an else-if chain, so at most one button reacts per
				        // press.
				        if(this.btBack.guiTexture.HitTest(mouse) && !this.clicked)
				        {
				                StartCoroutine(this.buttonAnimation(this.btBack.gameObject));
				                this.clicked = true;
				        }
					    else if(this.btSpin.guiTexture.HitTest(mouse) && !this.clicked && this.btSpin.guiTexture.color.a > 0.3f && this.popupBuyHere == false)
					    {
								StartCoroutine(this.launchSpin());
					            // The spin is spent at launch, and setSpin writes the new count to
					            // PlayerPrefs at once.
					            this.nbSpin =  this.nbSpin - 1;
					            this.setSpin();
					            this.clicked = true;
				        }
					    else if(this.btMore.guiTexture.HitTest(mouse) && !this.clicked && this.popupBuyHere == false)
					    {
								StartCoroutine(this.buttonAnimation(this.btMore));
					            // The popup flag is set now, although the popup slides in only
					            // after the 0.2 s button pulse.
					            this.popupBuyHere = true;
					    }
					    else if(this.btBuy1.guiTexture.HitTest(mouse) && !this.clicked && this.popupBuyHere == true && this.btBuy1.guiTexture.color.a > 0.3f)
					    {
					    		StartCoroutine(this.buttonAnimation(this.btBuy1));
					    }
					    else if(this.btBuy2.guiTexture.HitTest(mouse) && !this.clicked && this.popupBuyHere == true && this.btBuy2.guiTexture.color.a > 0.3f)
					    {
					    		StartCoroutine(this.buttonAnimation(this.btBuy2));
					    }
					    else if(this.btBuy3.guiTexture.HitTest(mouse) && !this.clicked && this.popupBuyHere == true && this.btBuy3.guiTexture.color.a > 0.3f)
					    {
					    		StartCoroutine(this.buttonAnimation(this.btBuy3));
					    }
					    else if(this.btClose.guiTexture.HitTest(mouse) && !this.clicked && this.popupBuyHere == true)
					    {
								StartCoroutine(this.buttonAnimation(this.btClose)); 	
				        }
			        
			        // This raycast runs on every press while spins remain, even when a button
			        // branch above also matched.
			        if(this.nbSpin > 0)
			        {
				        Ray rayTap = cameraSpin.ScreenPointToRay (Input.mousePosition);
				 		RaycastHit hit;
					    if(Physics.Raycast(rayTap, out hit, 3000))
				        {
				 			this.manualSpin = true;
				 			print("hit");
				 			this.initFingerPosition = Input.mousePosition;
				         }
			        }
		      }   
		}
		
		// On release, a drag longer than 40 pixels from the press point launches a spin the same
		// way as the button.
		if(this.animationDone && Input.GetMouseButtonUp(0) && this.manualSpin == true)
       	{   
			if(this.manualSpin == true)
			{
				float sMaths = Vector2.Distance(initFingerPosition, (Vector2)Input.mousePosition);
				if(sMaths > 40 && !this.clicked)
				{
					StartCoroutine(this.launchSpin());
		            this.nbSpin =  this.nbSpin - 1;
		            this.setSpin();
		            this.clicked = true;
		         }
			}
			
			// The drag state is cleared on every release, whether or not a spin started.
			this.manualSpin = false;
			
         }	
		
		// Launch torque is negative on z, so a velocity just below zero means the wheel has nearly
		// stopped. resultTurn runs up to its first yield right away, so it reads the angle in this
		// frame, before rotation is frozen.
		if(bxw.rigidbody.angularVelocity.z < 0 && bxw.rigidbody.angularVelocity.z > -0.2f && !this.animationDone)
		{
			this.StartCoroutine(this.resultTurn());
				
				Color spinColor = this.btSpin.guiTexture.color;
				if(this.nbSpin > 0)
		            spinColor.a = 0.5f;
		        else
		            spinColor.a = 0.3f;
		        this.btSpin.guiTexture.color = spinColor;
		           
			// Freezing rotation holds the angle until launchSpin unfreezes it.
			this.bxw.rigidbody.freezeRotation = true;
            this.animationDone = true;
            this.soundLaunch = false;
            this.incSpinSound = 0.02f;
		}
		
		// While the wheel still turns faster than 0.2 rad/s, the tick sound loop starts once, and
		// only when the sfx preference is 0.
		if(bxw.rigidbody.angularVelocity.z < 0 && bxw.rigidbody.angularVelocity.z < -0.2f && !this.animationDone && !this.soundLaunch)
		{
			this.soundLaunch = true;
			int canSoundFX = PlayerPrefs.GetInt("sfx");
			
			if(canSoundFX == 0)
				this.StartCoroutine(this.spinSFX());	
		}
	}
	
	/// <summary>
	/// Each tick adds a positive z torque of 1.5 to 2.0, against the launch direction, plays a tick
	/// and waits. The wait grows by 0.002 s above 3 rad/s and by 0.01 s below it. For example, ten
	/// fast ticks take the delay from 0.02 to 0.04 s. The added torque exists only when this
	/// coroutine runs.
	/// </summary>
	public virtual IEnumerator spinSFX()
    {
    	while(this.bxw.rigidbody.angularVelocity.z < 0 && this.bxw.rigidbody.angularVelocity.z < -0.2f)
        {
        	 this.bxw.rigidbody.AddTorque(Vector3.forward * (1.5f + UnityEngine.Random.Range(0f, 0.5f)), ForceMode.Force);
        	 this.bxw.audio.PlayOneShot(this.spinSound);
        	 yield return new WaitForSeconds(this.incSpinSound);
        	 
        	 if(this.bxw.rigidbody.angularVelocity.z < -3)
        	 	this.incSpinSound += 0.002f;
        	 else
        	 	this.incSpinSound += 0.01f;
        }
    }
	
	/// <summary>
	/// Writes each pack price onto its text object and every child text object, then dims each buy
	/// button whose price exceeds doublon. For example, price 50 against doublon 30 dims that
	/// button to 0.3. This method only lowers alpha.
	/// </summary>
	public virtual void setSpinPrice()
	{
		GUIText txt;
	    txtPrice1.guiText.text = String.Empty + this.priceSpin[0];
	    foreach(Transform t in txtPrice1.transform)
	    {
	        txt = t.guiText;
	        txt.guiText.text = String.Empty + this.priceSpin[0];
	    }
	    
	    txtPrice2.guiText.text = String.Empty + this.priceSpin[1];
	    foreach(Transform t in txtPrice2.transform)
	    {
	        txt = t.guiText;
	        txt.guiText.text = String.Empty + this.priceSpin[1];
	    }   
	    
	    txtPrice3.guiText.text = String.Empty + this.priceSpin[2];
	    foreach(Transform t in txtPrice3.transform)
	    {
	        txt = t.guiText;
	        txt.guiText.text = String.Empty + this.priceSpin[2];
	    }
	    
	    int x1 = RuntimeServices.UnboxInt32(this.priceSpin[0]);
	    int x2 = RuntimeServices.UnboxInt32(this.priceSpin[1]);
	    int x3 = RuntimeServices.UnboxInt32(this.priceSpin[2]);
	    
	    if (x1 > this.doublon)
	    {
	        Color buyColor1 = this.btBuy1.guiTexture.color;
	        buyColor1.a = 0.3f;
	        this.btBuy1.guiTexture.color = buyColor1;
	    }
	    
	    if (x2 > this.doublon)
	    {
	        Color buyColor2 = this.btBuy2.guiTexture.color;
	        buyColor2.a = 0.3f;
	        this.btBuy2.guiTexture.color = buyColor2;
	    }
	    
	    if (x3 > this.doublon)
	    {
	        Color buyColor3 = this.btBuy3.guiTexture.color;
	        buyColor3.a = 0.3f;
	        this.btBuy3.guiTexture.color = buyColor3;
	    }
	}
	
	/// <summary>
	/// Moves the item case back to the x that resultTurn also uses, which undoes the lose-case hide
	/// at 1000. It then shows nbSpin, sets the spin button to enabled (0.5) or disabled (0.3), and
	/// writes the count to PlayerPrefs.
	/// </summary>
	public virtual void setSpin()
	{
	    Vector3 casePosition = this.itemCase.transform.localPosition;
	    casePosition.x = 0.4881704f;
	    this.itemCase.transform.localPosition = casePosition;
	    GUIText txt;
	    
		this.txtSpin.guiText.text = String.Empty + this.nbSpin;
		
	    Color spinColor = this.btSpin.guiTexture.color;
	    if(this.nbSpin <= 0)
	        spinColor.a = 0.3f;
	    else
	        spinColor.a = 0.5f;
	    this.btSpin.guiTexture.color = spinColor;
	    
	    foreach(Transform t in this.txtSpin.transform)
	    {
	        txt = t.guiText;
	        txt.guiText.text = String.Empty + this.nbSpin;
	    }
	    
	    PlayerPrefs.SetInt("spin",this.nbSpin);
	}
	
	/// <summary>
	/// Stores the lifeSaver count, shows it on the text object and its children, and writes it to
	/// PlayerPrefs.
	/// </summary>
	public virtual void setSaver(int nb)
	{
	    this.saver = nb;
	    GUIText txt;
	    
		this.txtSaver.guiText.text = String.Empty + this.saver;
	    
	    foreach(Transform t in this.txtSaver.transform)
	    {
	        txt = t.guiText;
	        txt.guiText.text = String.Empty + this.saver;
	    }
	    
	    PlayerPrefs.SetInt("lifeSaver",this.saver);
	}
	
	/// <summary>
	/// Stores doublon, shows it on the text object and its children, and writes it to PlayerPrefs
	/// so later reads of that key match the field.
	/// </summary>
	public virtual void setDoublon(int nb)
	{
	    this.doublon = nb;
	    GUIText txt;
	    
		this.txtDoublon.guiText.text = String.Empty + this.doublon;
	    
	    foreach(Transform t in this.txtDoublon.transform)
	    {
	        txt = t.guiText;
	        txt.guiText.text = String.Empty + this.doublon;
	    }
	    
	    PlayerPrefs.SetInt("doublon",this.doublon);
	}
	
	/// <summary>
	/// Pulses the button to 80% scale and back over 0.2 s, restores every button's captured scale,
	/// then acts on the object's name. Scene objects must therefore be named exactly "btBack",
	/// "bt_more", "btBuy1" to "btBuy3" and "close".
	/// </summary>
	public virtual IEnumerator buttonAnimation(GameObject bt)
	{
	    iTween.ScaleTo(bt.gameObject, iTween.Hash("x", bt.transform.localScale.x * 0.8f, "y", bt.transform.localScale.y * 0.8f, "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
	    yield return new WaitForSeconds(0.2f);
	    iTween.Stop(bt);
	    int price;
	    int nb;           
	    
	    this.btMore.transform.localScale = this.initSizeBtMore;
		this.btBuy1.transform.localScale = this.initSizeBtBuy;
        this.btBuy2.transform.localScale = this.initSizeBtBuy;
        this.btBuy3.transform.localScale = this.initSizeBtBuy;
        this.btSpin.transform.localScale = this.initSizeBtSpin;
        this.btBack.transform.localScale = this.initSizeBtBack;
	    
		if(bt.name == "btBack")
		{
		    // A set fromItemSelect flag is cleared and leads to "loaderGame"; otherwise the screen
		    // fades to "intro". clicked stays true here.
		    if(PlayerPrefs.GetInt("fromItemSelect") == 1)
		    {
		        PlayerPrefs.SetInt("fromItemSelect", 0);
		        this.fondu.SendMessage("fadeIn","loaderGame");
		    }
		    else
		    {
		        this.fondu.SendMessage("fadeIn","intro");
		    }
		    this.playClicSound(bt.name);
		}
		else if(bt.name == "bt_more")
		{
			// Slides the popup to local x 0 and dims the more button while the popup is open.
			iTween.MoveTo(this.popupBuy, iTween.Hash("x", 0, "easeType", "easeOutSine", "islocal", true, "time", 0.3f));
			float moreAlpha = 0.3f;
            Color moreColor = btMore.guiTexture.color;
            moreColor.a = moreAlpha;
            btMore.guiTexture.color = moreColor;
	        this.playClicSound(bt.name);			
		}
		else if(bt.name == "btBuy1")
		{
		 	// Charges the pack price and adds its spins, then persists both. For example, doublon
		 	// 100, price 30, pack 5 and nbSpin 2 give doublon 70 and nbSpin 7. Affordability is
		 	// checked only by the alpha test in Update.
		 	price = RuntimeServices.UnboxInt32(this.priceSpin[0]);
			this.doublon -= price;   
			nb = RuntimeServices.UnboxInt32(this.arNbSpin[0]);  
			this.nbSpin += nb;  
			this.setSpin();    
			this.setDoublon(this.doublon);
			
			// After paying, every pack whose price the remaining coins no longer cover is dimmed.
			this.setSpinPrice();
			
			// Slides the popup back to local x -1, re-enables the more button at 0.5 and clears
			// the popup flag.
			iTween.MoveTo(this.popupBuy, iTween.Hash("x", -1, "easeType", "easeOutSine", "islocal", true, "time", 0.3f));
			float moreAlpha = 0.5f;
            Color moreColor = btMore.guiTexture.color;
            moreColor.a = moreAlpha;
            btMore.guiTexture.color = moreColor;
			this.popupBuyHere = false;
			
			this.HFmanager.ReportProgress("spinster", 100);
			this.playClicSound("buy");
		}
		else if(bt.name == "btBuy2")
		{
			// Same charge and refresh as the first pack, using the entries at index 1.
			price = RuntimeServices.UnboxInt32(this.priceSpin[1]);
			this.doublon -= price; 
			nb = RuntimeServices.UnboxInt32(this.arNbSpin[1]);  
			this.nbSpin += nb;   
			this.setSpin();      
			this.setDoublon(this.doublon);
			
			this.setSpinPrice();
			
				iTween.MoveTo(this.popupBuy, iTween.Hash("x", -1, "easeType", "easeOutSine", "islocal", true, "time", 0.3f));
				float moreAlpha = 0.5f;
	            Color moreColor = btMore.guiTexture.color;
	            moreColor.a = moreAlpha;
	            btMore.guiTexture.color = moreColor;
				this.popupBuyHere = false;
				
			    this.HFmanager.ReportProgress("spinster", 100);
				this.playClicSound("buy");		
		}
		else if(bt.name == "btBuy3")
		{
			// Same charge and refresh as the first pack, using the entries at index 2.
			price = RuntimeServices.UnboxInt32(this.priceSpin[2]);
		 	this.doublon -= price;   
			nb = RuntimeServices.UnboxInt32(this.arNbSpin[2]);   
			this.nbSpin += nb;  
			this.setSpin();     
			this.setDoublon(this.doublon);
			
			this.setSpinPrice();
			
				iTween.MoveTo(this.popupBuy, iTween.Hash("x", -1, "easeType", "easeOutSine", "islocal", true, "time", 0.3f));
                float moreAlpha = 0.5f;
	            Color moreColor = btMore.guiTexture.color;
	            moreColor.a = moreAlpha;
	            btMore.guiTexture.color = moreColor;
				this.popupBuyHere = false;
				this.HFmanager.ReportProgress("spinster", 100);
				this.playClicSound("buy");
		}
		else if(bt.name == "close")
		{
		    // Closes the popup without a purchase, using linear easing where the buy branches use
		    // easeOutSine.
		    iTween.MoveTo(this.popupBuy, iTween.Hash("x", -1, "easeType", "linear", "islocal", true, "time", 0.3f));
		    this.popupBuyHere = false;
		    float moreAlpha = 0.5f;
            Color moreColor = btMore.guiTexture.color;
            moreColor.a = moreAlpha;
            btMore.guiTexture.color = moreColor;
		    this.playClicSound("close");
		}
	}
		
		/// <summary>
		/// Unfreezes the wheel, pulses the spin button for 0.2 s, then adds randPower to power and
		/// applies it as a negative z impulse. animationDone becomes false before the impulse so
		/// Update starts watching for the stop.
		/// </summary>
		public virtual IEnumerator launchSpin()
		{
			this.playClicSound("default");
		        this.bxw.rigidbody.freezeRotation = false;
		        iTween.ScaleTo(this.btSpin, iTween.Hash("x", this.btSpin.transform.localScale.x * 0.8f, "y", this.btSpin.transform.localScale.y * 0.8f, "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
				yield return new WaitForSeconds(0.2f);
				iTween.Stop(this.btSpin);
		        this.btSpin.transform.localScale = this.initSizeBtSpin;
		        float randPower;
		        
		        if(this.isFirstSpin == false)
		        {
		        	// The int overload returns a whole number from 0 to 4.
		        	randPower = UnityEngine.Random.Range(0, 5);
		        }
		        else
		        {
		        	// The first spin adds exactly 1 and stores firstSpin so later sessions use
		        	// random power. For example, power 10 becomes 11, and the next spin reaches 11
		        	// to 15.
		        	randPower = 1;
		        	PlayerPrefs.SetInt("firstSpin", 1);
		        	this.isFirstSpin = false;
		        }
		        
		        this.power += randPower;		
		
		        this.animationDone = false;
		        
		        this.bxw.rigidbody.AddTorque(Vector3.forward * -this.power, ForceMode.Impulse);
		        Color spinColor = this.btSpin.guiTexture.color;
		        spinColor.a = 0.3f;
		        this.btSpin.guiTexture.color = spinColor;
	}
		
		/// <summary>
		/// "close" and "buy" select their own clips, and any other string plays the click clip.
		/// </summary>
		public virtual void playClicSound(String bt)
	    {
				if(bt == "close")
					this.audio.PlayOneShot(this.soundClosePopup);
				else if(bt == "buy")
					this.audio.PlayOneShot(this.soundBuy);
				else
					this.audio.PlayOneShot(this.clicSound);
		}
		
		/// <summary>
		/// Hides or fills the item case, grants the prize and shows the result scroll for 2.5 s
		/// before input is re-enabled.
		/// </summary>
		public virtual IEnumerator resultTurn()
		{
		    Vector3 casePosition = this.itemCase.transform.localPosition;
		    casePosition.x = 0.4881704f;
		    this.itemCase.transform.localPosition = casePosition;
		    
		    // eulerAngles gives z in [0,360), and each 45° band below maps to one sector. For
		    // example, 145 falls in sector 3.
		    float angle = this.bxw.transform.eulerAngles.z ;
			
			print(angle);
			
			if(angle >= 0 && angle < 45)
				this.idItemWin = 0;
			else if(angle >= 45 && angle < 90)
				this.idItemWin = 1;
			else if(angle >= 90 && angle < 135)
				this.idItemWin = 2;
			else if(angle >= 135 && angle < 180)
				this.idItemWin = 3;
			else if(angle >= 180 && angle < 225)
				this.idItemWin = 4;
			else if(angle >= 225 && angle < 270)
				this.idItemWin = 5;
			else if(angle >= 270 && angle < 315)
				this.idItemWin = 6;
			else if(angle >= 315 && angle < 360)
				this.idItemWin = 7;
			    
			    // Sectors 1 to 7 pay out. The label uses the display name at the same index, and
			    // the texture loads from items<prefix>/shopItem/item_<name>.
			    if(this.idItemWin > 0)
			    {
			    	this.textScroll.text = this.txtWin + "\n" + this.tabRealItem[this.idItemWin];
					Texture2D textureToLoad = (Texture2D)Resources.Load("items" + this.prefixResolution + "/shopItem/" + "item_" + this.tabItem[this.idItemWin], typeof(Texture2D));
					this.itemTexture.texture = textureToLoad;
					int nb;
					        switch(this.idItemWin)
					        {
					            case 1:
					            	this.audio.PlayOneShot(this.winSound);
					                // Charms stop rising at 5 and the blasts at 1. The win sound
					                // plays even when a count is already at its cap.
					                nb = PlayerPrefs.GetInt("wildloot_charm");
					                if(nb<5)
					                    nb++;
					                PlayerPrefs.SetInt("wildloot_charm", nb);
					                break;
					            case 2:
					            	this.audio.PlayOneShot(this.winSound);
					                // Reading the preference matches the field because setDoublon
					                // persists every change. This sector adds 20.
					                nb = PlayerPrefs.GetInt("doublon");
					                nb += 20;
					                this.setDoublon(nb);
					                break;
					            case 3:
					            	this.audio.PlayOneShot(this.winSound);
					                nb = PlayerPrefs.GetInt("time_blast");
					                if(nb<1)
					                    nb++;
					                PlayerPrefs.SetInt("time_blast", nb);
					                break;
					            case 4:
					            	this.audio.PlayOneShot(this.winSound);
					                nb = PlayerPrefs.GetInt("xp_charm");
					                if(nb<5)
					                    nb++;
					                PlayerPrefs.SetInt("xp_charm", nb);
					                break;
					            case 5:
					            	this.audio.PlayOneShot(this.winSound);
					                nb = PlayerPrefs.GetInt("cheese_blast");
					                if(nb<1)
					                    nb++;
					                PlayerPrefs.SetInt("cheese_blast", nb);
					                break;
					            case 6:
					            	this.audio.PlayOneShot(this.winSound);
					                // The lifeSaver count has no cap and goes through setSaver so
					                // the label updates.
					                nb = PlayerPrefs.GetInt("lifeSaver");
					                nb++;
					                this.setSaver(nb);
					                break;
					            case 7:
					            	this.audio.PlayOneShot(this.winSound);
					                nb = PlayerPrefs.GetInt("banana_blast");
					                if(nb<1)
					                    nb++;
					                PlayerPrefs.SetInt("banana_blast", nb);
					                break;
					        }
					}
			    else
			    {	
			       this.audio.PlayOneShot(this.loseSound);
		           // Sector 0 moves the item case to x 1000 to hide it, and setSpin or the next
		           // result moves it back.
		           Vector3 hiddenPosition = this.itemCase.transform.localPosition;
		           hiddenPosition.x = 1000;
		           this.itemCase.transform.localPosition = hiddenPosition;
		           this.textScroll.text = this.txtLose + String.Empty;
			    }
				    // The scroll is centred at world x 0.5, grows from zero scale with a bounce,
				    // stays for 2.5 s, then slides to x -1.5.
				    Vector3 scrollPosition = this.containerScroll.transform.position;
				    scrollPosition.x = 0.5f;
				    this.containerScroll.transform.position = scrollPosition;
			        this.containerScroll.transform.localScale = new Vector3(0, 0, 0);
			        
					iTween.ScaleTo(this.containerScroll, iTween.Hash("x", 1, "y", 1, "easeType", "easeOutBounce","time", 0.6f));
	      			yield return new WaitForSeconds(2.5f);
					iTween.MoveTo(this.containerScroll, iTween.Hash("x", -1.5f, "easeType", "linear", "time", 0.3f));
			        // Clearing clicked here re-enables the buttons only after the result has been
			        // shown.
			        this.clicked = false;
					this.animationDone = true;
	}
	}
