/*
 * Shows the player's statistics and a paged grid of achievement icons, either from locally saved
 * PlayerPrefs or from a friend's data held in a Hashtable. Start reads saved XP and level, then
 * XMLdata loads the UI labels and achievement list and calls buildPage. Update turns
 * press-then-release clicks and vertical swipes into buttonAnimation coroutines, which change
 * currentPage and rebuild the grid or close the popup. Achievement icons call back into
 * setDescription with their index, which slides in a detail popup. The flags inAnimation and
 * popHere are shared across these methods and gate which input is accepted.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;
[System.Serializable]
public class myStats : MonoBehaviour
{
    public ReportHF HFmanager;
    /// <summary>
    /// Fade object found by name at the end of each page build; the back button later sends it
    /// fadeIn, so a page must have been built first.
    /// </summary>
    private GameObject fondu ;
    /// <summary>
    /// Press flags such as this one are set on mouse-down over a button and only fire the action if
    /// the mouse-up is also over that button.
    /// </summary>
    private bool onBack = false;
    public GUITexture btBack;
    /// <summary>
    /// True while buttonAnimation runs; every input branch in Update checks it, so a second click
    /// cannot start an overlapping animation.
    /// </summary>
    private bool inAnimation = false;
    /// <summary>
    /// Layout assumes two rows per page: buildPage breaks to a new row only once, at index
    /// firstAchievement + nbAchievementPerLine.
    /// </summary>
    public int nbAchievementPerPage = 8;
    public int nbAchievementPerLine = 4;
    public int currentPage = 0;
    public GameObject containerAchievement;
    private float playerXP;
    private float playerLevel;
    private int score ;
    public GameObject xpBar;
    public GUIText xpText;
    public GUIText xpTitle;
    public GUIText achievementTitle;
    public GUIText titleScreen ;
    public GUIText highscoreTitle;
    public GUIText rewardText ;
    private int XPforNextLevel ;
    private int initXp;
    private string prefixResolution;
    
    public GameObject obAchievement;
   
     /// <summary>
     /// Achievement ids in list order; the name, description and reward arrays below are filled in
     /// the same order, so one index selects matching entries in all four.
     /// </summary>
     private Array listAchievement;
     private Array listAchievementDescription = new Array() ;
     private Array listAchievementName = new Array() ;
     private Array listAchievementReward = new Array() ;
    
    public GUITexture downArrow;
    public GUITexture upArrow;
    public bool onDown = false; 
    public bool onUp = false; 
    public bool onClosePopup = false;
    
    private Vector3 initSizeClose;
    private Vector3 initSizeArrow;
    
    
    public GUIText scoreText ;
    public GUIText ombreScoreText ;
    
    public GameObject txtDoublon;
    public GameObject nbPirateKill;
    
    public GUITexture drag ;
    private bool onDrag = false ;
    private Vector2 startDrag ;
    
    public GameObject popupAchievement;
    public GUIText descrAchievement ;
    public GUIText nameAchievement ;
    public GUITexture imgAchievement;
    public GUITexture lootAchievement;
    /// <summary>
    /// True while the detail popup is shown; it blocks paging and dragging and enables only the
    /// close button.
    /// </summary>
    public bool popHere = false;
    private Vector3 initSizeItem;
    public GUITexture btClosePopup ;
    
    public AudioClip soundClic;
    public AudioClip soundClicBack;
    public GUIText namePlayer ;
    
    private Hashtable hashResult ;
    private bool isFriend;
    
    public GUIText txtNbAchievement;
    
    private string currentIdFriend;

    public virtual void  Start () {

        PlayerPrefs.SetInt("comeFrom",0);

        prefixResolution = GetPrefixResolution.getPrefix() ;
        
        initSizeClose = btClosePopup.transform.localScale;
        initSizeArrow = downArrow.transform.localScale;
        
        // GetInt returns 0 when the key is missing, which initXPbar then treats as 1.
        playerXP = PlayerPrefs.GetInt("playerXP");
        playerLevel=PlayerPrefs.GetInt("playerLevel");
        
        XMLdata();
        

    }
    
    public virtual void pullPlayerData ( Array ar  )
	{
	}
	public virtual void setDoublon ( int nb  )
	{
		// The value is also copied to every direct child text, which share the same number.
		txtDoublon.guiText.text = ""+nb ;
		
		foreach (Transform tr in txtDoublon.transform)
		{
		    
            tr.guiText.text = ""+nb ;
        }

	}

    public virtual void Update () {
        
        // A press only arms a flag (or records the drag start); the matching release below runs
        // the action.
        if(Input.GetMouseButtonDown(0))
        {
            if(btBack.HitTest(Input.mousePosition) && !onBack && !inAnimation)
            {
                onBack = true ;         
            }else if(downArrow.HitTest(Input.mousePosition) && !onDown && !inAnimation && !popHere)
            {
                onDown = true ;         
            
            }else if(upArrow.HitTest(Input.mousePosition) && !onUp && !inAnimation && !popHere)
            {
                onUp = true ;   
                
            }else if(drag.HitTest(Input.mousePosition) && !onUp && !inAnimation && !popHere)
            {
                onDrag = true ;
                startDrag = Input.mousePosition ;
                
            }else if(btClosePopup.HitTest(Input.mousePosition) && !onClosePopup && !inAnimation && popHere)
            {
                onClosePopup = true ;   
                
            }   
        }else if(Input.GetMouseButtonUp(0))
        {
            if(btBack.HitTest(Input.mousePosition) && onBack && !inAnimation)
            {
                onBack = false ;
                StartCoroutine(buttonAnimation(btBack.gameObject)); 
                
            }else if(downArrow.HitTest(Input.mousePosition) && onDown && !inAnimation && !popHere)
            {
                onDown = false ;
                StartCoroutine(buttonAnimation(downArrow.gameObject));  
                
            }else if(upArrow.HitTest(Input.mousePosition) && onUp && !inAnimation && !popHere)
            {
                onUp = false ;
                StartCoroutine(buttonAnimation(upArrow.gameObject));    
                
            }else if(btClosePopup.HitTest(Input.mousePosition) && onClosePopup && !inAnimation && popHere)
            {
                onClosePopup = false ;
                StartCoroutine(buttonAnimation(btClosePopup.gameObject));    
                
            }else if(onDrag)
            {
                // diffY is the vertical move as a fraction of screen height, e.g. start y 300, end
                // y 450 on a 1000-pixel screen gives 0.15, which pages down.
                Vector2 endDrag = Input.mousePosition ;
                var diffY = endDrag.y/Screen.height-startDrag.y/Screen.height  ;
                
                if(diffY > 0.1F)
                {
                    // An arrow is hidden by moving it to x = 100, so x < 1 means that direction is
                    // currently available.
                    if(downArrow.transform.position.x < 1)
                        StartCoroutine(buttonAnimation(downArrow.gameObject)); 
                        
                }else if(diffY < -0.1F)
                {
                    if(upArrow.transform.position.x < 1)
                        StartCoroutine(buttonAnimation(upArrow.gameObject));    
                }
                
                onDrag = false ;
            }
        }
    }

    public virtual void initXPbar()
    {
        // initXp keeps the unmodified value before 0 is bumped to 1 below.
        initXp = (int)playerXP;
        
        if (playerXP == 0) playerXP = 1;
        if (playerLevel == 0) playerLevel = 1; 
        
                            
        // playerLevel is a float, so the halving is not integer division: level 1 needs 5000*1*0.5
        // = 2500 XP, level 2 needs 5000*2*1 = 10000.
        XPforNextLevel = (int)(5000*playerLevel*(playerLevel/2));
        var xp= playerXP ;
        
        // XP of exactly 1 is shown as 0 and an empty bar, so the 0-to-1 substitution above never
        // shows; a real XP of 1 looks the same.
        if(playerXP == 1) xp= 0 ;
        xpText.text = Mathf.Round(xp) +"/"+ XPforNextLevel ;
  
        
        // The bar's x scale is the filled fraction, e.g. 5000 XP at level 2 gives 5000/10000 =
        // 0.5.
        var xpScale= playerXP/XPforNextLevel ;
        if(playerXP == 1) xpScale= 0 ;

        xpBar.transform.localScale = new Vector3(xpScale,xpBar.transform.localScale.y,xpBar.transform.localScale.z);
        
    }

	public virtual IEnumerator  buttonAnimation ( GameObject bt  )
	{
			// Stays true until the end of the coroutine, including the extra wait when closing the
			// popup.
			inAnimation = true ;

	     
	        // Actions are chosen by the GameObject's name, so renaming a button in the scene
	        // disconnects it.
	        if(bt.name == "btBack" || bt.name == "bt_close_popup")
	            audio.PlayOneShot(soundClicBack);
	         
	          // Ping-pong at 0.1 s per leg means the 0.2 s wait covers one shrink to 80% and back
	          // before the tween is stopped.
	          iTween.ScaleTo(bt, iTween.Hash("x", bt.transform.localScale.x * 0.8f, "y", bt.transform.localScale.y * 0.8f, "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
              yield return new WaitForSeconds (0.2f);
              iTween.Stop(bt);
              
              if (bt.name == "btBack") {
				fondu.SendMessage("fadeIn" , "intro");
			  }else if(bt.name == "downArrow")
			  {
                  // Reset to the size captured in Start because stopping the tween can leave the
                  // arrow partly scaled.
                  bt.transform.localScale = initSizeArrow ;
			      currentPage++ ;
			      // Friend pages are rebuilt from the stored hashResult instead of PlayerPrefs.
			      if(!isFriend)
				    buildPage();
				  else
				    buildPlayerPage(hashResult);
			      
			  }else if(bt.name == "upArrow")
			  {
			      bt.transform.localScale = initSizeArrow ;
			      currentPage-- ;
			      if(!isFriend)
			      	buildPage();
			      else
			      	buildPlayerPage(hashResult);
			  }else if(bt.name == "bt_close_popup")
			  {
			      bt.transform.localScale = initSizeClose ;
			      // Slides the popup off to x = -1; popHere is cleared only after the 0.3 s move
			      // has finished.
			      iTween.MoveTo(popupAchievement, iTween.Hash("x", -1, "easeType", "easeOutSine", "time", 0.3f)) ;
			      yield return new WaitForSeconds (0.3f);
			      popHere = false ;
			  }
			  
              inAnimation = false ;
	}
	
	public virtual void buildPage()
	{
	    foreach (Transform tr in containerAchievement.transform)
		{
		    // Destroy takes effect at the end of the frame, so old icons still exist while the new
		    // ones are added.
		    Destroy(tr.gameObject);
	    }
	    
	    var nb = 0 ;
        float px = 0 ;
        
        setDoublon(PlayerPrefs.GetInt("doublon"));
        
        nbPirateKill.guiText.text = ""+PlayerPrefs.GetInt("pirateKill");
        
        foreach (Transform tr in nbPirateKill.transform)
		{
		   
            tr.guiText.text = ""+nbPirateKill.guiText.text ;
        }
        
        // The saved local high score is written to both the score text and its shadow copy.
        var lastScore  = PlayerPrefs.GetInt("localHighScore");

        scoreText.text = ""+lastScore ;
        ombreScoreText.text = ""+lastScore ;
       
        initXPbar();
       
       // Page 0 shows only the down arrow, later pages show both; the last page hides the down
       // arrow again below.
       if(currentPage == 0)
        {
            var currentArrowPos = downArrow.transform.position ;
            currentArrowPos.x = 0.5F ;
            downArrow.transform.position = currentArrowPos ;
            
            var currentArrowPos1 = upArrow.transform.position ;
            currentArrowPos1.x = 100F ;
            upArrow.transform.position = currentArrowPos1 ;
        }
        else if(currentPage == 1)
        {
            var currentArrowPos = downArrow.transform.position ;
            currentArrowPos.x = 0.5F ;
            downArrow.transform.position = currentArrowPos ;
            
            
            var currentArrowPos1 = upArrow.transform.position ;
            currentArrowPos1.x = 0.5F ;
            upArrow.transform.position = currentArrowPos1 ;
        }else
        {
            var currentArrowPos = downArrow.transform.position ;
            currentArrowPos.x = 0.5F ;
            downArrow.transform.position = currentArrowPos ;
            
            var currentArrowPos1 = upArrow.transform.position ;
            currentArrowPos1.x = 0.5F ;
            upArrow.transform.position = currentArrowPos1 ; 
        }
        
        // E.g. page 1 with 8 per page starts at index 8 and covers indices 8 to 15.
        var firstAchievement = currentPage * nbAchievementPerPage ;
        var taille = listAchievement.length ;
        var nbAchievement = 0 ;
        for( var c = 0 ; c < taille ; c++)
        {
            // An achievement counts as unlocked when the PlayerPrefs int stored under its id
            // equals 1.
            if( PlayerPrefs.GetInt(""+listAchievement[c]) == 1 )
                nbAchievement++ ;
        }
        for(var i = firstAchievement ; i < nbAchievementPerPage+firstAchievement ; i++ )
        {

            Texture2D currentTexture = null ;
            // Locked achievements (value 0) load a silhouette texture of the same id instead of
            // the real icon.
            if( PlayerPrefs.GetInt(""+listAchievement[i]) == 0)
                currentTexture = Resources.Load("achivements/silhouette_achievements/silhouette_"+listAchievement[i]) as Texture2D  ;
            else
                currentTexture = Resources.Load("achivements/"+listAchievement[i]) as Texture2D  ;
            
            // E.g. with 4 per line on page 1, index 12 starts row 1 and resets the column, so 12
            // to 15 sit under 8 to 11.
            if(i == firstAchievement+nbAchievementPerLine)
            {
                nb++ ;
                px = 0 ;
            }
            // Columns are 0.175 apart and rows 0.115 apart downward, in the container's local
            // space.
            var posX = 0.175F * px ;
            var posY = -0.115F * nb ;
            
            px+=1 ;
        
            // Spawned far away first and then parented and placed locally, so it never appears at
            // world origin.
            GameObject ar = (GameObject)Instantiate(Resources.Load("prefabs/obAchievement") as GameObject, new Vector3(1000,1000,0), Quaternion.identity) ;
            // The icon receives its global index, which setDescription later uses to pick name,
            // description and reward.
            ar.SendMessage("setID", i) ;
            ar.guiTexture.texture = currentTexture ;
            ar.transform.parent = containerAchievement.transform;
            ar.transform.localPosition = new Vector3(posX,posY, 2050) ;
            
            // Reaching the last achievement hides the down arrow and stops the loop, so a short
            // last page has no further page.
            if(i == listAchievement.length-1)
            {
                var currentArrowPos = downArrow.transform.position ;
                currentArrowPos.x = 100 ;
                downArrow.transform.position = currentArrowPos ;
                break ;
            }
        }   
        
        // Shown as unlocked count over total, counted across the whole list and not just this
        // page.
        txtNbAchievement.text = nbAchievement+"/"+taille;

        fondu = GameObject.Find("fondu");    
		fondu.SendMessage("fadeOut") ;
	}
	
	public virtual void buildPlayerPage( Hashtable hash )
	{
	    foreach (Transform tr in containerAchievement.transform)
		{
		    Destroy(tr.gameObject);
	    }
	    
	    var nb = 0 ;
        float px = 0 ;
        
        // Friend data comes as strings under these keys and overwrites playerXP and playerLevel,
        // so initXPbar draws the friend's bar.
        var doublon = ""+hash["doubloon"];
        var nbKill = ""+hash["nbKill"] ;
        int pXP = System.Int32.Parse(""+hash["playerXP"]) ;
        var pLevel = ""+hash["playerLevel"] ;
       
        playerXP = UnityBuiltins.parseFloat(pXP) ;
        playerLevel = UnityBuiltins.parseFloat(pLevel) ;
        
        setDoublon(UnityBuiltins.parseInt(doublon));
        
        nbPirateKill.guiText.text = ""+nbKill;
        
        foreach (Transform tr in nbPirateKill.transform)
		{
            tr.guiText.text = ""+nbPirateKill.guiText.text ;
        }
        
        var bestScore  = System.Int32.Parse(""+hash["bestScore"]) ;

        scoreText.text = ""+bestScore ;
        ombreScoreText.text = ""+bestScore ;
       
        initXPbar();
       
        if(currentPage == 0)
        {
            var currentArrowPos = downArrow.transform.position ;
            currentArrowPos.x = 0.5F ;
            downArrow.transform.position = currentArrowPos ;
            
            var currentArrowPos1 = upArrow.transform.position ;
            currentArrowPos1.x = 100F ;
            upArrow.transform.position = currentArrowPos1 ;
        }else if(currentPage == 1)
        {
            var currentArrowPos = downArrow.transform.position ;
            currentArrowPos.x = 0.5F ;
            downArrow.transform.position = currentArrowPos ;
            
            
            var currentArrowPos1 = upArrow.transform.position ;
            currentArrowPos1.x = 0.5F ;
            upArrow.transform.position = currentArrowPos1 ;
        }else
        {
            var currentArrowPos = downArrow.transform.position ;
            currentArrowPos.x = 0.5F ;
            downArrow.transform.position = currentArrowPos ;
            
            var currentArrowPos1 = upArrow.transform.position ;
            currentArrowPos1.x = 0.5F ;
            upArrow.transform.position = currentArrowPos1 ; 
        }
        
        var firstAchievement = currentPage * nbAchievementPerPage ;
        var taille = listAchievement.length ;
        var nbAchievement = 0 ;
        for( var c = 0 ; c < taille ; c++)
        {
            // For a friend, the unlock state is the hash value stored under the achievement id,
            // compared to 1 by the runtime's equality.
            if( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(hash[listAchievement[c]], 1))
                nbAchievement++ ;
        }
        for(var i = firstAchievement ; i < nbAchievementPerPage+firstAchievement ; i++ )
        {

            Texture2D currentTexture = null ;
            if( Boo.Lang.Runtime.RuntimeServices.EqualityOperator(hash[listAchievement[i]], 0))
                currentTexture = Resources.Load("achivements/silhouette_achievements/silhouette_"+listAchievement[i]) as Texture2D  ;
            else
                currentTexture = Resources.Load("achivements/"+listAchievement[i]) as Texture2D  ;
            
            if(i == firstAchievement+nbAchievementPerLine)
            {
                nb++ ;
                px = 0 ;
            }
            var posX = 0.175F * px ;
            var posY = -0.115F * nb ;
            
            px+=1 ;
        
            GameObject ar = (GameObject)Instantiate(Resources.Load("prefabs/obAchievement") as GameObject, new Vector3(1000,1000,0), Quaternion.identity) ;
            ar.SendMessage("setID", i) ;
            ar.guiTexture.texture = currentTexture ;
            ar.transform.parent = containerAchievement.transform;
            ar.transform.localPosition = new Vector3(posX,posY, 2050) ;
            
            if(i == listAchievement.length-1)
            {
                var currentArrowPos = downArrow.transform.position ;
                currentArrowPos.x = 100 ;
                downArrow.transform.position = currentArrowPos ;
                break ;
            }
        }    
        
        txtNbAchievement.text = nbAchievement+"/"+taille;

        fondu = GameObject.Find("fondu");    
		fondu.SendMessage("fadeOut") ;
		
		// Counting the profile view happens after the friend's page has been fully drawn.
		checkNbProfilView(currentIdFriend);
	}
	
	public virtual void checkNbProfilView ( string p  )
	{
		// Viewed profile ids are kept as one comma-separated string.
		var strProfilView = PlayerPrefs.GetString("profilView");
		Array profilView  = null ;
		
		// Nothing is read or recorded while the stored string is 5 characters or fewer.
		if(strProfilView.Length > 5)
		{
			profilView = new Array(strProfilView.Split(","[0])) ;
			
			bool mtch = false ;
			for(var c = 0 ; c < profilView.length ; c++)
			{
				// A profile already in the list, or the player's own id, stops the method without
				// saving anything.
				if( p == (profilView[c] as string) || p == PlayerPrefs.GetString("idFacebook"))
				{
					mtch = true ;
					break ;
				}
			}
			
			if(mtch) return ;
			
			profilView.Push(p) ;
			
			// E.g. "111,222" plus viewing "333" gives three ids, which reports full progress on
			// "thespy" and saves "111,222,333".
			if(profilView.length >= 3)
				HFmanager.ReportProgress("thespy", 100.0);
			
			var newProfilViewString = profilView.Join(",");
			
			PlayerPrefs.SetString("profilView",newProfilViewString);
		}
		
		
	}
	
	public virtual void XMLdata ()
	{	
		XMLParser parser = new XMLParser () ;
		
		// Both XML documents are read from strings saved in PlayerPrefs; the paths select
		// attribute values inside them.
		XMLNode xmlDataParam = parser.Parse(PlayerPrefs.GetString("gameParameter"));	
		XMLNode xmlDataText = parser.Parse(PlayerPrefs.GetString("textData"));
		
		rewardText.text = xmlDataText.GetValue("allText>0>statText>0>@rewardPopup");
		xpTitle.text = xmlDataText.GetValue("allText>0>statText>0>@xp");
		highscoreTitle.text = xmlDataText.GetValue("allText>0>statText>0>@high");
		achievementTitle.text = xmlDataText.GetValue("allText>0>statText>0>@achievement");
        titleScreen.text = xmlDataText.GetValue("allText>0>statText>0>@title");
		
		// The achievement list is one comma-separated attribute, and its order decides the grid
		// order and the indices.
		var str = xmlDataParam.GetValue("allParameter>0>achievements>0>@list");
		listAchievement = new Array(str.Split(","[0])) ;
		
		// Overwrites the 0 set at the start of Start.
		PlayerPrefs.SetInt("comeFrom",1);
        
        for ( int a = 0; a < listAchievement.length; a++ )
        {
            // Name, description and reward are pushed once per id, keeping the three arrays
            // aligned with listAchievement.
            listAchievementName.Push(xmlDataText.GetValue("allText>0>achievements>0>"+listAchievement[a]+">0>@name"));
            listAchievementDescription.Push(textSplitter(xmlDataText.GetValue("allText>0>achievements>0>"+listAchievement[a]+">0>_text")));
            listAchievementReward.Push(xmlDataParam.GetValue("allParameter>0>achievements>0>"+listAchievement[a]+">0>@reward"));
        }
		
		var firstIdFB = PlayerPrefs.GetString("linkFB");
		print(firstIdFB);
        // The first page is built only after the list exists, because buildPage indexes
        // listAchievement.
        buildPage();
	}
	
	public virtual string textSplitter ( string t  )
	{
		// Description parts are separated by "|" and become separate lines.
		var splitDescr = new Array(t.Split("|"[0])) ;
		
	    string strSplit  = null; 
	    string newStr ;
	    
	    if(splitDescr.length > 1)
	    	{
				for(int c = 0; c < splitDescr.length ; c++)
				{
					string curTxt = (string)splitDescr[c];
					// strSplit starts null, which concatenates as empty, so "a|b" becomes "a\nb\n"
					// with a trailing newline.
					strSplit = strSplit+curTxt+"\n" ;
				}
			newStr = strSplit ;
	    	}else
	    		newStr = t ;
		
		return newStr ;
	}
	
	public virtual void setDescription ( Array data  )
	{
		// Ignores further icon clicks while a popup is already open.
		if(popHere) return ;
		
		popHere = true ;
		// data holds the achievement index first and the icon texture second.
		var nb = System.Int32.Parse(""+data[0]);
		var tShow = data[1] as Texture2D;
		
		print(""+listAchievementName[nb]+"     "+listAchievementDescription[nb]);
		
		descrAchievement.text = ""+listAchievementDescription[nb];
		nameAchievement.text = ""+listAchievementName[nb];
		imgAchievement.texture = tShow ;
		// Cleared first so a previous reward's icon and label are not left showing for an
		// achievement without one.
		lootAchievement.texture = null ;
		rewardText.enabled = false ;
		
		var currentReward = ""+listAchievementReward[nb];
		
		// A reward string of one character or less counts as no reward.
		if(currentReward.Length > 1)
		{
		    rewardText.enabled = true ;
		    
		    // The item texture path includes the resolution prefix from Start, so the matching
		    // size variant is loaded.
		    lootAchievement.texture = Resources.Load("items"+prefixResolution+"/shopItem/item_"+currentReward) as Texture2D ;
		}
		
		// Slides the popup in to x = 0; the close button moves it back to x = -1.
		iTween.MoveTo(popupAchievement, iTween.Hash("x", 0, "easeType", "easeOutSine", "time", 0.3f)) ;
	}
}
