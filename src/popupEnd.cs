/*
 * Runs the end-of-level results screen. Awake records rest sizes and positions, then hides the
 * stars and popRate and raises content out of place. The storeScore coroutine sets win or lose
 * labels and panels, slides the panel in, and counts up four score fields one after another. It
 * also adds to lifetime totals, sends achievement progress, and on a win rates the score in stars,
 * saves bests and pops the stars in. The shared inAnimation flag makes Update ignore clicks while
 * storeScore counts or buttonAnimation runs. Update fires a button on release, and buttonAnimation
 * then either sends fondu a fadeIn target or opens the info bubble through setInfoScore.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

[System.Serializable]
public class popupEnd : MonoBehaviour{

    private mapGenerator generatorScript; //reference du script mapGenerator.Cs
	private mainScript main; //reference du script mainScript.js
	private localizationManager locaManager; //reference du script localizationManager.js
    /// <summary>
    /// Gets every achievement update sent by storeScore; Awake finds it through an object named
    /// achievementManager.
    /// </summary>
    private achievementManager achievManager;

    /// <summary>
    /// Passed as t to coroutineAnimator, so each count-up takes about this many seconds whatever
    /// its target: with 0.2, a target of 1000 rises at 5000 per second.
    /// </summary>
    public float timerIncremente = 0.2f;

    public GameObject content; // mon background pour mes score

    //bloc information des score
    public GameObject blocBananaPoint;
    public GameObject blocTurnPoint;
    public GameObject blocAveragePoint;
    public GameObject fade; // mon fade

    public Hashtable hashScore = new Hashtable();

    public GameObject portraitWin;
    public GameObject portraitLose;

    //money stats
    public GameObject popRate;
    
    //text screen

    public GUIText txtBanana; // texte montrant le score pour les quantités de bananes ramassées 
    public GUIText txtBananaOmbre; // ombre du texte montrant le score pour les quantités de bananes ramassées 
    
    public GUIText txtMoveLeft; // texte montrant le score pour les quantités de coups restants 
    public GUIText txtMoveLeftOmbre; // ombre du texte montrant le score pour les quantités de coups restants 

    public GUIText txtEfficiency; // texte montrant le score pour les quantité de bloc cassé a chaque coup
    public GUIText txtEfficiencyOmbre; // ombre du texte montrant le score pour les quantité de bloc cassé a chaque coup
    
    public GUIText txtTotalScore; // texte montrant le resultat a afficher en cas de victoire
    public GUIText txtTotalScoreOmbre;  // ombre du texte montrant le resultat a afficher en cas de victoire
    
    public GUIText txtEtat;
    public GUIText txtEtatOmbre;
    
    public GUIText txtEtatLose;
    public GUIText txtEtatLoseOmbre;
    
    public GUIText message;
    
    public GUIText txtMultiplicateur;

    public GUIText txtBossLeft;
    public GUIText txtBossLeftOmbre;
    
    public GUITexture stars;
    
    public GameObject btLoot;// bouton
    public GameObject btQuit;// bouton
    public GameObject btRetry;// bouton
    public GameObject btRate;

    public GameObject btInfoBanana;
    public GameObject btInfoTurn;
    public GameObject btInfoEfficiency;

    public GameObject bulleInfo;
    public GUIText txtBulleInfo;

    /// <summary>
    /// Each on* flag records that a press began over its button. Update acts only when the release
    /// also lands on that button, then clears the flag.
    /// </summary>
    private bool onInfoBanana = false;
    private bool onInfoTurn = false;
    private bool onInfoEfficiency = false;
    private bool bulleInfoHere = false;
    /// <summary>
    /// Rest scale of the info bubble, read in Awake. setInfoScore grows the bubble from zero to
    /// this scale, and closeBulleInfo restores it.
    /// </summary>
    private Vector3 sizeBulle;

    private bool onRate = false;
    private bool onLoot = false;// true quand le bouton est appuye
    private bool onQuit = false;// true quand le bouton est appuye
    private bool onRetry = false;// true quand le bouton est appuye
    /// <summary>
    /// While true, Update ignores all clicks. storeScore sets it until its count-ups end, and
    /// buttonAnimation sets it for its 0.2 s press.
    /// </summary>
    private bool inAnimation = false;

    //son
    public AudioClip clicSound;
    public AudioClip starSound;
    public AudioClip scoreSound;

    /// <summary>
    /// Found by name in Awake. buttonAnimation sends it fadeIn with map, game or storyEnd as the
    /// target.
    /// </summary>
    private GameObject fondu;//script de l'effet de fondu

    public Texture2D[] tabStar;
    private string strLevelDifficulty;

    public GameObject winBloc;
    public GameObject loseBloc;
    public GameObject bananaMode;
    public GameObject killMode;
    public GameObject bossMode;
    public GUITexture[] hearthBoss;
    public GUITexture headBoss;
    public GameObject chainMode;
    public GameObject surviveMode;
    public GameObject[] starList;
    /// <summary>
    /// Full star scale, captured in Awake before the stars are shrunk to zero so storeScore can
    /// grow them back to it.
    /// </summary>
    private Vector3 starSize;

    private Vector3 popRatePosition;
    private string typeL;
    /// <summary>
    /// Set on a win when the typeLevel pref equals lvl89. It makes the loot button lead to storyEnd
    /// instead of map.
    /// </summary>
    private bool gameFinish = false;

    private bool isGarlemex = false;

	/// <summary>
	/// Requires objects named fondu, localizationManager and achievementManager in the scene, a
	/// mainScript on the main camera, and at least three entries in starList. Rest values are read
	/// before anything is moved or scaled.
	/// </summary>
	public virtual void Awake () {
        this.sizeBulle = this.bulleInfo.transform.localScale;

        popRatePosition = popRate.transform.localPosition;

        // The 0.5 lift happens after popRatePosition was stored, so the stored value stays the
        // rest position.
        Vector3 ratePosition = popRate.transform.localPosition;
        ratePosition.y = popRate.transform.localPosition.y + 0.5f;
        this.popRate.transform.localPosition = ratePosition;

        this.starSize = this.starList[0].transform.localScale;

        // Only entries 0 to 2 are collapsed, and only in x and y; each star's z scale is kept.
        for (int i = 0; i < 3; i++){
            Vector3 starScale = this.starList[i].transform.localScale;
            starScale.x = 0;
            starScale.y = 0;
            this.starList[i].transform.localScale = starScale;
        }

        this.popRate.SetActive(false);

        this.fondu = GameObject.Find("fondu");

        // Content starts at local y 1 so that storeScore can tween it down to 0.
        Vector3 contentPosition = this.content.transform.localPosition;
        contentPosition.y = 1;
        this.content.transform.localPosition = contentPosition;

        this.main = (mainScript)Camera.main.GetComponent(typeof(mainScript));
        this.locaManager = (localizationManager)GameObject.Find("localizationManager").GetComponent(typeof(localizationManager));

        GameObject achiev = GameObject.Find("achievementManager");
        this.achievManager = (achievementManager)achiev.GetComponent(typeof(achievementManager));
	}

    /// <summary>
    /// GameObject.Find returns null when no object named garlemex exists, so the flag then stays
    /// false.
    /// </summary>
    public virtual void Start(){
        if (GameObject.Find("garlemex"))
            this.isGarlemex = true;
    }

    public virtual void setPopRate(int s){
    }

    /*
     *  Affiche les score et appelle la coroutine qui injecte les valeurs
     *  dans les zones de text de l'écran de score
     */
    public virtual IEnumerator storeScore(bool etat, int totalTurnLeft, int banana, string pointForSkull, int totalLineAverage, Array tabMultiplicateur , mapGenerator sc, string dieType, int nbMonkeyKillInGame, int allCleared, int nbBlastUsedInGame, string idLeaderboardGoogle) {
    	// Steps run in a fixed order: labels and panels by outcome, fade and slide-in, four
    	// count-ups, then lifetime totals and achievements. On a win, star rating, saved bests and
    	// star pop-ins follow. inAnimation stays true until the count-ups end, so no button can
    	// leave mid-sequence.
    	inAnimation = true;
    	
    	
		// pointForSkull holds pipe-separated thresholds. Entry 0 is read later as the two-star
		// score and entry 1 as the three-star score, so "3000|6000" gives 3000 and 6000. A win
		// needs at least two entries.
		Array tabSkull = pointForSkull.Split("|"[0]);
		
		// The level key comes from prefs, not from sc. It builds the star_ and score_ keys below
		// and is compared with lvl89.
		string currentLevel = PlayerPrefs.GetString("typeLevel");
		

        this.typeL = sc.typeLevel;
        // tabMultiplicateur carries the integer multiplier at index 0 and the localization key of
        // the difficulty label at index 1.
        int multiplicateur = (int)tabMultiplicateur[0];
        
	    this.strLevelDifficulty = (string)this.locaManager.getTextLocalized((string)tabMultiplicateur[1]);
	    
	    // Replaces each string in place with its parsed int, so the star code can later cast the
	    // entries straight to int.
	    int i = 0;
	    while (i < tabSkull.length){
			string valSkull = (string)tabSkull[i];
			tabSkull[i] = UnityBuiltins.parseInt(valSkull);
			i++;
		}
    	
        // On a win, only the loot button stays; quit, retry and the lose panel are hidden.
        if(etat){ //victoire

            txtEtat.text = (string)this.locaManager.getTextLocalized("localization_39");
            txtEtatOmbre.text = this.txtEtat.text;
			message.enabled = false;

            this.btQuit.SetActiveRecursively(false);
            this.btRetry.SetActiveRecursively(false);

            this.loseBloc.SetActiveRecursively(false);
			
            // Boss wins load a portrait from Resources by the boss mode name with suffix _V and
            // use a smaller scale than other level types.
            if (sc.typeLevel == "boss"){
                this.portraitWin.guiTexture.texture = (Texture2D)Resources.Load("heads_V_D/" + sc.currentBossMode + "_V",typeof(Texture2D));
                this.portraitWin.transform.localScale = new Vector3(0.45f, 0.317f, 0);
            }else{
                this.portraitWin.transform.localScale = new Vector3(0.56f, 0.39f, 0);    
            }

            // Survival wins have no turn score line: the turn block is hidden and the banana and
            // average blocks are moved to close the gap.
            if(sc.typeLevel == "survival"){
                 Vector3 bananaPointPosition = this.blocBananaPoint.transform.localPosition;
                 bananaPointPosition.y = 0.075f;
                 this.blocBananaPoint.transform.localPosition = bananaPointPosition;
                 Vector3 averagePointPosition = this.blocAveragePoint.transform.localPosition;
                 averagePointPosition.y = 0.011f;
                 this.blocAveragePoint.transform.localPosition = averagePointPosition;
                 this.blocTurnPoint.SetActive(false);
            }
            // Reaching this level key marks the game finished, both for this screen's loot button
            // and in prefs.
            if(currentLevel == "lvl89"){
                gameFinish = true;
                PlayerPrefs.SetInt("gameFinish", 1);
            }
        }else{
            // On a loss the loot button, the win panel and the stars are hidden, so quit and retry
            // are the exits.
            txtEtatLose.text = (string)this.locaManager.getTextLocalized("localization_40");
            txtEtatLoseOmbre.text = this.txtEtatLose.text;
            
            if (sc.typeLevel == "boss"){
                this.portraitLose.guiTexture.texture = (Texture2D)Resources.Load("heads_V_D/" + sc.currentBossMode + "_D", typeof(Texture2D));
                this.portraitLose.transform.localScale = new Vector3(0.45f, 0.317f, 0);
                
            }else{
                 this.portraitLose.transform.localScale = new Vector3(0.56f, 0.39f, 0);
            }

            //Détermine le message a affiché 
            this.btLoot.SetActiveRecursively(false);

            this.winBloc.SetActiveRecursively(false);
            stars.enabled = false;

            // dieType picks one of three messages. Any other value leaves message.text unchanged.
            // textSplitter turns each pipe in the message into a line break.
            if(dieType == "move"){
                message.text = this.textSplitter((string)this.locaManager.getTextLocalized("localization_41"));
            }else if(dieType == "life"){
                message.text = this.textSplitter((string)this.locaManager.getTextLocalized("localization_42"));
            }else if(dieType == "turn"){
                message.text = this.textSplitter((string)this.locaManager.getTextLocalized("localization_43"));
            }

            // Turns on the objective panel for the level type and fills its children by name:
            // totals get a leading "/", current counts are plain, and each value goes into both
            // the text and its Ombre shadow. Children with other names are left alone, and an
            // unknown type shows no panel.
            switch (sc.typeLevel){
                case "collectBanana" :
                    this.bananaMode.SetActiveRecursively(true);
                    //scanne la hiérarchie des objet du bloc "tout le temps"
						
						foreach (Transform t in this.bananaMode.transform){
							if(t.name == "txtTotalBanana"){
								t.guiText.text = "/"+sc.totalBananaToCollect;
							}else if(t.name == "txtTotalBananaOmbre"){
								t.guiText.text = "/"+sc.totalBananaToCollect;
							}else if(t.name == "txtCurrentBanana"){
								// The current count comes from main.banana, not from the banana
								// argument.
								t.guiText.text = ""+main.banana;
							}else if(t.name == "txtCurrentBananaOmbre"){
								t.guiText.text = ""+main.banana;
							}							
						}	
					
            	break;
            
            	case "monkeyChase" :
                    this.killMode.SetActiveRecursively(true);
                    //scanne la hiérarchie des objet du bloc "tout le temps"						
						foreach (Transform t in this.killMode.transform){
							if(t.name == "txtTotalMonkey"){
								t.guiText.text = "/"+sc.totalKill;
							}else if(t.name == "txtCurrentMonkey"){
								t.guiText.text = ""+sc.currentMonkeyKill;
							}else if(t.name == "txtCurrentMonkeyOmbre"){
								t.guiText.text = ""+sc.currentMonkeyKill;
							}else if(t.name == "txtTotalMonkeyOmbre"){
								t.guiText.text = "/"+sc.totalKill;
							}							
						}	
					
            	break;
            	case "chain" :
                    this.chainMode.SetActiveRecursively(true);
                    //scanne la hiérarchie des objet du bloc "tout le temps"						
						foreach (Transform t in this.chainMode.transform){
							if(t.name == "txtTotalChain"){
								t.guiText.text = "/"+sc.totalChainToDo;
							}else if(t.name == "txtCurrentChain"){
								t.guiText.text = ""+sc.currentChain;
							}else if(t.name == "txtCurrentChainOmbre"){
								t.guiText.text = ""+sc.currentChain;
							}else if(t.name == "txtTotalChainOmbre"){
								t.guiText.text = "/"+sc.totalChainToDo;
							}							
						}	
					
            	break;
            	
            	case "survival" :
                    this.surviveMode.SetActiveRecursively(true);
                    //scanne la hiérarchie des objet du bloc "tout le temps"						
						foreach (Transform t in this.surviveMode.transform){
							if(t.name == "txtTotalSurvive"){
								t.guiText.text = "/"+sc.totalTurnToSurvive;
							}else if(t.name == "txtTotalSurviveOmbre"){
								t.guiText.text = "/"+sc.totalTurnToSurvive;
							}else if(t.name == "txtCurrentSurvive"){
								t.guiText.text = ""+sc.turn;
							}else if(t.name == "txtCurrentSurviveOmbre"){
								t.guiText.text = ""+sc.turn;
							}							
						}
            	break;
            	
            	case "boss" :
                    this.bossMode.SetActiveRecursively(true);
                    // Shows 3 minus sc.life over 3. For example, sc.life 1 shows 2/3, enables the
                    // first two hearthBoss icons and disables the rest.
                    this.txtBossLeft.text = (3-sc.life)+"/3";
                    this.txtBossLeftOmbre.text = txtBossLeft.text;
                    
                    for (i=0; i<hearthBoss.Length; i++){
                        if (i< (3-sc.life)){
                            hearthBoss[i].enabled = true;
                        }else{
                            hearthBoss[i].enabled = false;
                        }
                    }
            	break;
            }
        } //fin else

        // Initialisation des mes animations
        iTween.FadeTo(this.fade, iTween.Hash("alpha", 0.4f, "easeType", "linear", "time", 0.3f));
        // Fade and slide run together over 0.3 s while the first count-up starts at once. Content
        // moves from the y of 1 set in Awake to 0.
        iTween.MoveTo(this.content, iTween.Hash("y", 0, "easeType", "linear", "islocal", true, "time", 0.3f));
        // The looping score sound plays only on a win and stops after the last count-up.
        if (etat == true){
            audio.clip = scoreSound;
            audio.loop = true;
            audio.Play();
        }
        // Each yield waits for one count-up to finish, so bananas, turns, efficiency and total
        // fill one after another.
        yield return StartCoroutine(this.coroutineAnimator(banana, this.timerIncremente, "", this.txtBanana, this.txtBananaOmbre)); // run the animation

        // A negative turn count is treated as 0 so the turn score can't go below zero.
        if (totalTurnLeft < 0){
            totalTurnLeft = 0;
        }

        // The lifetime banana total grows on every end screen, win or lose.
        int nbTotalBanana = PlayerPrefs.GetInt("nbTotalBanana");
        nbTotalBanana += banana;
        PlayerPrefs.SetInt("nbTotalBanana", nbTotalBanana);

        // Each call gets an Array of a local id, this game's amount and a constant name. The three
        // tiers get progress, and the untiered id goes to the one-shot call.
        achievManager.setAchievementProgressGoogle( new Array("bananagrabber_1", banana, "ACHIEVEMENT_ID_BANANAGRABBER_1") );
        achievManager.setAchievementProgressGoogle( new Array("bananagrabber_2", banana, "ACHIEVEMENT_ID_BANANAGRABBER_2") );
        achievManager.setAchievementProgressGoogle( new Array("bananagrabber_3", banana, "ACHIEVEMENT_ID_BANANAGRABBER_3") );
        achievManager.setAchievementOneShotGoogle( new Array("bananagrabber", banana, "ACHIEVEMENT_ID_BANANAGRABBER") );

        // Kill, clear and blast achievements are only sent when this game's count is positive.
        if (nbMonkeyKillInGame > 0){
            int nbMonkeyKill = PlayerPrefs.GetInt("nbMonkeyKill");
            nbMonkeyKill += nbMonkeyKillInGame;
            PlayerPrefs.SetInt("nbMonkeyKill", nbMonkeyKill);

            achievManager.setAchievementProgressGoogle( new Array("monkey_hunter_1", nbMonkeyKillInGame, "ACHIEVEMENT_ID_MONKEY_HUNTER_1") );
            achievManager.setAchievementProgressGoogle( new Array("monkey_hunter_2", nbMonkeyKillInGame, "ACHIEVEMENT_ID_MONKEY_HUNTER_2") );
            achievManager.setAchievementProgressGoogle( new Array("monkey_hunter_3", nbMonkeyKillInGame, "ACHIEVEMENT_ID_MONKEY_HUNTER_3") );
            achievManager.setAchievementOneShotGoogle( new Array("monkey_hunter", nbMonkeyKillInGame, "ACHIEVEMENT_ID_MONKEY_HUNTER") );
        }

        if (allCleared > 0){
            achievManager.setAchievementProgressGoogle( new Array("thestrategist_1", allCleared, "ACHIEVEMENT_ID_THESTRATEGIST_1") );
            achievManager.setAchievementProgressGoogle( new Array("thestrategist_2", allCleared, "ACHIEVEMENT_ID_THESTRATEGIST_2") );
            achievManager.setAchievementProgressGoogle( new Array("thestrategist_3", allCleared, "ACHIEVEMENT_ID_THESTRATEGIST_3") );
            achievManager.setAchievementOneShotGoogle( new Array("thestrategist", allCleared, "ACHIEVEMENT_ID_THESTRATEGIST") );
            achievManager.setAchievementOneShotGoogle( new Array("firstahoy", allCleared, "ACHIEVEMENT_ID_FIRSTAHOY") );
        }

        if (nbBlastUsedInGame > 0){
            achievManager.setAchievementProgressGoogle( new Array("blastuser_1", nbBlastUsedInGame, "ACHIEVEMENT_ID_BLASTUSER_1") );
            achievManager.setAchievementProgressGoogle( new Array("blastuser_2", nbBlastUsedInGame, "ACHIEVEMENT_ID_BLASTUSER_2") );
            achievManager.setAchievementProgressGoogle( new Array("blastuser_3", nbBlastUsedInGame, "ACHIEVEMENT_ID_BLASTUSER_3") );
        }

        // Each turn left is worth 1000, capped at 5000: 3 turns give 3000, and 7 give 5000.
        int scoreTurnLeft = totalTurnLeft * 1000;

        if (scoreTurnLeft > 5000){
            scoreTurnLeft = 5000;
        }

        yield return StartCoroutine(this.coroutineAnimator(scoreTurnLeft, this.timerIncremente, "", this.txtMoveLeft, this.txtMoveLeftOmbre)); // run the animation
        yield return StartCoroutine(this.coroutineAnimator(totalLineAverage, this.timerIncremente, "", this.txtEfficiency, this.txtEfficiencyOmbre)); // run the animation

        //coroutine qui est responsable de l’affichage continu du texte score à l’écran
        int resultat = (banana+scoreTurnLeft+totalLineAverage)*multiplicateur;
        // The total is the sum of the three parts times the multiplier. For example, 120 bananas,
        // 3000 for turns and 450 efficiency at x2 give 7140.
        yield return StartCoroutine(this.coroutineAnimator(resultat, this.timerIncremente, "", this.txtTotalScore, this.txtTotalScoreOmbre)); // run the animation

        // The difficulty label appears only after the total has finished counting.
        this.txtMultiplicateur.text = this.strLevelDifficulty+"(x"+multiplicateur+")";
        if(etat){

            audio.loop = false;
			audio.Stop();
				
            // calcul du nb d'étoile
            int star2 = (int)tabSkull[0];
            int star3 = (int)tabSkull[1];
            int nbStar = 0;
            print("star2 = "+star2+" star3 = "+star3+" my score = "+resultat);
            
            // With thresholds 3000 and 6000, a total of 2500 gives 1 star, 3000 gives 2, and 6000
            // or more gives 3. A win always earns at least one star.
            if(resultat < star2){
                nbStar = 1;
            }else if(resultat >= star2 && resultat < star3){
                nbStar = 2;
            }else if(resultat >= star3){
                nbStar =3;
            }

            // A stored star count of 0, which is also what GetInt returns for a missing key, marks
            // the first clear of this level. This check runs before the new stars are saved below.
            if (PlayerPrefs.GetInt("star_"+currentLevel) <= 0){
                achievManager.setAchievementProgressGoogle( new Array("explorer_1", 1, "ACHIEVEMENT_ID_EXPLORER_1") );
                achievManager.setAchievementProgressGoogle( new Array("explorer_2", 1, "ACHIEVEMENT_ID_EXPLORER_2") );
                achievManager.setAchievementProgressGoogle( new Array("explorer_3", 1, "ACHIEVEMENT_ID_EXPLORER_3") );
            }
            // Perfectionist progress counts once per level: only when the stored stars go from
            // under 3 to 3.
            if (PlayerPrefs.GetInt("star_"+currentLevel) < 3 && nbStar == 3){
                achievManager.setAchievementProgressGoogle( new Array("perfectionist_1", 1, "ACHIEVEMENT_ID_PERFECTIONIST_1") );
                achievManager.setAchievementProgressGoogle( new Array("perfectionist_2", 1, "ACHIEVEMENT_ID_PERFECTIONIST_2") );
                achievManager.setAchievementProgressGoogle( new Array("perfectionist_3", 1, "ACHIEVEMENT_ID_PERFECTIONIST_3") );
            }

            // Affichage du billet en focntion du nb d'etoile
            setPopRate(PlayerPrefs.GetInt("star_"+currentLevel));

            //sauvegarde les data local (plus grand score et nb d'etoile
            int maxStarOnThisLevel = PlayerPrefs.GetInt("star_"+currentLevel);
            // Score and star bests are kept apart and each is only ever raised, so a weaker replay
            // keeps both records.
            int bestScoreOnThisLevel = PlayerPrefs.GetInt("score_"+currentLevel);
           
            if (bestScoreOnThisLevel < resultat){
                PlayerPrefs.SetInt("score_"+currentLevel, resultat);
            }
            if (maxStarOnThisLevel < nbStar){
                PlayerPrefs.SetInt("star_"+currentLevel, nbStar);
            }

            // Clicks become live from here, while the stars are still popping in.
            yield return new WaitForFixedUpdate();
            inAnimation = false;

            // affichage des étoiles
            int x = 0;
            // Only the first nbStar entries of starList grow, one by one, 0.4 s apart, with a
            // sound each.
            while (x < nbStar){
                audio.PlayOneShot(starSound);
                iTween.ScaleTo(this.starList[x], iTween.Hash("x", this.starSize.x, "y", this.starSize.y, "easeType", "easeOutElastic", "islocal", true, "time", 1f));
                yield return new WaitForSeconds(0.4f);
                x++;
            }

        }else{
            // On a loss, clicks unlock as soon as the count-ups end.
            inAnimation = false;
        }

    } // fin coroutine1
    
    /// <summary>
    /// The else-if chains handle at most one button per press or release, checked in the listed
    /// order. Loot, quit, retry and rate also need to be active. A release that hits no armed
    /// button closes an open info bubble.
    /// </summary>
    public virtual void Update() {
        if(!this.inAnimation){
	        if(Input.GetMouseButtonDown(0)){
	        	if(this.btLoot.guiTexture.HitTest( Input.mousePosition ) && !this.onLoot && this.btLoot.active ){ this.onLoot = true;}
	        	else if(this.btQuit.guiTexture.HitTest( Input.mousePosition ) && !this.onQuit  && this.btQuit.active ){ this.onQuit = true;}
	        	else if(this.btRetry.guiTexture.HitTest( Input.mousePosition ) && !this.onRetry  && this.btRetry.active ){ this.onRetry = true;}
	        	else if(this.btRate.guiTexture.HitTest( Input.mousePosition ) && !this.onRate  && this.btRate.active ){ this.onRate = true;}
	        	else if(this.btInfoBanana.guiTexture.HitTest( Input.mousePosition ) && !this.onInfoBanana){ this.onInfoBanana = true;}
	        	else if(this.btInfoTurn.guiTexture.HitTest( Input.mousePosition ) && !this.onInfoTurn){ this.onInfoTurn = true;}
	        	else if(this.btInfoEfficiency.guiTexture.HitTest( Input.mousePosition ) && !this.onInfoEfficiency){ this.onInfoEfficiency = true;}
	        }else if(Input.GetMouseButtonUp(0)){
	        	if(this.btLoot.guiTexture.HitTest( Input.mousePosition ) && this.onLoot) {this.onLoot = false; StartCoroutine(this.buttonAnimation( this.btLoot ));}
	        	else if(this.btQuit.guiTexture.HitTest( Input.mousePosition ) && this.onQuit) {this.onQuit = false; StartCoroutine(this.buttonAnimation( this.btQuit ));}
	        	else if(this.btRetry.guiTexture.HitTest( Input.mousePosition ) && this.onRetry) {this.onRetry = false; StartCoroutine(this.buttonAnimation( this.btRetry ));}
	        	else if(this.btRate.guiTexture.HitTest( Input.mousePosition ) && this.onRate) {this.onRate = false; StartCoroutine(this.buttonAnimation( this.btRate ));}
	        	else if(this.btInfoBanana.guiTexture.HitTest( Input.mousePosition ) && this.onInfoBanana){ StartCoroutine(this.buttonAnimation( this.btInfoBanana ));this.onInfoBanana = false;}
	        	else if(this.btInfoTurn.guiTexture.HitTest( Input.mousePosition ) && this.onInfoTurn){ StartCoroutine(this.buttonAnimation( this.btInfoTurn ));this.onInfoTurn = false;}
	        	else if(this.btInfoEfficiency.guiTexture.HitTest( Input.mousePosition ) && this.onInfoEfficiency){ StartCoroutine(this.buttonAnimation( this.btInfoEfficiency ));this.onInfoEfficiency = false;}
	        	else if(this.bulleInfoHere){this.closeBulleInfo();}
	        }
        }
    }

    /// <summary>
    /// Stops any running scale tween, parks the bubble at local y 8 and restores its rest scale,
    /// ready for the next setInfoScore.
    /// </summary>
    public virtual void closeBulleInfo() {
        iTween.Stop( this.bulleInfo );
        Vector3 bullePosition = this.bulleInfo.transform.localPosition;
        bullePosition.y = 8;
        this.bulleInfo.transform.localPosition = bullePosition;
        this.bulleInfo.transform.localScale = this.sizeBulle;
        this.bulleInfoHere = false;
    }

    /// <summary>
    /// Closes a bubble that is already open, collapses the bubble to zero, then sets its text and
    /// aligns its world y with the matching info button before tweening it up over 0.8 s. An
    /// unknown id still opens the bubble with whatever text and position it had.
    /// </summary>
    public virtual void setInfoScore(  string id  ) {
        if( this.bulleInfoHere ){ this.closeBulleInfo ( ); }

        this.bulleInfo.transform.localScale = Vector3.zero;
        Vector3 bullePosition;
        if(id == "banana"){
            this.txtBulleInfo.text = (string)this.locaManager.getTextLocalized("localization_195");
            this.txtBulleInfo.text = this.textSplitter(this.txtBulleInfo.text);
            bullePosition = this.bulleInfo.transform.position;
            bullePosition.y = this.btInfoBanana.transform.position.y;
            this.bulleInfo.transform.position = bullePosition;
        }else if( id == "turn" ){
            this.txtBulleInfo.text = (string)this.locaManager.getTextLocalized("localization_196");
            this.txtBulleInfo.text = this.textSplitter(this.txtBulleInfo.text);
            bullePosition = this.bulleInfo.transform.position;
            bullePosition.y = this.btInfoTurn.transform.position.y;
            this.bulleInfo.transform.position = bullePosition;
        }else if( id == "efficiency" ){
            this.txtBulleInfo.text = (string)this.locaManager.getTextLocalized("localization_197");
            this.txtBulleInfo.text = this.textSplitter(this.txtBulleInfo.text);
            bullePosition = this.bulleInfo.transform.position;
            bullePosition.y = this.btInfoEfficiency.transform.position.y;
            this.bulleInfo.transform.position = bullePosition;
        }
        iTween.ScaleTo(this.bulleInfo, iTween.Hash("x", this.sizeBulle.x, "y", this.sizeBulle.y, "easeType", "easeOutElastic", "time", 0.8f));
        
        this.bulleInfoHere = true;
    }

    /*
     * Coroutine qui est responsable de l’affichage continu du texte score à l’écran
     * le nb d'incrementPerSecond correspond a la durré d'animation du score (d/t) plus le nb de secondes est grand, plus l'animation commence lentement
     **/
    public virtual IEnumerator coroutineAnimator(float d, float t, string txtToAdd, GUIText textField, GUIText shadowTextField) {
        // Counts from 0 to d over about t seconds: each step adds d/t times deltaTime and is
        // clamped at d, so the last step shows d exactly. Floor keeps the shown value whole, and
        // txtToAdd is put in front. If d is 0 or less, the loop never runs and both fields keep
        // their old text.
        float current = 0;
        float incrementPerSecond = d / t ;// Incrementatrion le score en fonction du temps écoulé

        while (current < d) { // tant que le texte n'est pas egal a d on incremente dans le text l'augmentation de la variable "current"
            current += incrementPerSecond * Time.deltaTime;
            if (current > d) { // si on depasse d, on le met a la valeur de "d"
                current = d;
            }
        	textField.text = ""+txtToAdd+""+Mathf.Floor(current);
        	shadowTextField.text = ""+txtToAdd+""+Mathf.Floor(current);
        	yield return new WaitForFixedUpdate();
        }
        
    }
    
    /// <summary>
    /// Plays the click and pulses the button between full and 80% scale for 0.2 s. It then stops
    /// the tween, restores the saved scale, and acts by the object's name. inAnimation blocks other
    /// clicks meanwhile.
    /// </summary>
    public virtual IEnumerator buttonAnimation( GameObject bt ) {
	    Vector3 size = bt.transform.localScale;
        this.inAnimation = true;
        audio.PlayOneShot(clicSound);
        iTween.ScaleTo(bt,iTween.Hash("x",bt.transform.localScale.x*0.8f,"y",bt.transform.localScale.y*0.8f, "easeType","linear","loopType","pingPong","time",0.1f));
        yield return new WaitForSeconds(0.2f);
        iTween.Stop(bt);

        bt.transform.localScale = size;
        // Loot leads to storyEnd once gameFinish is set, and to map otherwise.
        if(bt.name == "bt_loot"){ 
            if( !this.gameFinish ){
                this.fondu.SendMessage ("fadeIn", "map");
            }else{
                this.fondu.SendMessage ("fadeIn", "storyEnd");
            }
        }else if (bt.name == "bt_retry"){
            this.fondu.SendMessage ("fadeIn", "game");
        }else if (bt.name == "bt_quit"){
            this.fondu.SendMessage ("fadeIn", "map");
        }else if (bt.name == "btRate"){
        }else if (bt.name == "info0"){ this.setInfoScore( "banana" );
        }else if (bt.name == "info1"){ this.setInfoScore( "turn" );
        }else if (bt.name == "info2"){ this.setInfoScore( "efficiency" );
        }

        inAnimation = false;
    }

    //découpe la chaine sur le caractere | pour retourner une string sur plusieur lignes
    public virtual string textSplitter(  string t  ) {
        // Turns each "|" into a line break: "a|b|c" becomes "a", "b", "c" on three lines. A string
        // without "|" is returned as it is.
        Array tab =  t.Split("|"[0]);


        // stick starts null. In C#, concatenating null with the first part gives just that part,
        // so no line break comes before it.
        string stick = null;
        string retour;
        
        if(tab.length >1 ){
            int i = 0;
            while(i < tab.length) {
                string tempTab = (string)tab[i];
                if(i >0){ stick = stick+"\n"+tempTab;
                }else{ stick = stick+tempTab; }
                i++;
            }
            retour = stick;
        }else{retour= t;}
        return retour;
    }
}
