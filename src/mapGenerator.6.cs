using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public partial class mapGenerator : MonoBehaviour 
{
	
	//===================================================================================
	//GOALS
	//
	//===================================================================================
	// setBananaText shows each banana count on its way to the new total.
	public virtual void updateBananaCollect(int nb)
	{
		if(typeLevel == "collectBanana")
		txtGoal.text = nb+"/"+totalBananaToCollect;
	}
	
	public virtual void checkBananaCollect()
	{
		if(typeLevel == "collectBanana" && main.banana >= totalBananaToCollect)
		objectifDone();
	}
	
	// A chain of nbItemForChain tiles or more counts towards the goal of a chain level.
	public virtual void updateChain(int nb)
	{
		if(typeLevel == "chain" && nb >= nbItemForChain)
		{
			currentChain++;
			txtGoal.text = currentChain+"/"+totalChainToDo;
			
			if(currentChain >= totalChainToDo)
			objectifDone();
		}
	}
	
	public virtual void updateSurvival()
	{
		if(typeLevel == "survival")
		{
			txtGoal.text = turn+"/"+totalTurnToSurvive;
			
			if(turn >= totalTurnToSurvive)
			objectifDone();
		}
	}
	
	// A monkey was fed.
	public virtual void updateMonkeyKill()
	{
		currentMonkeyKill++;
		
		if(typeLevel == "monkeyChase")
		{
			txtGoal.text = currentMonkeyKill+"/"+totalKill;
			
			if(currentMonkeyKill >= totalKill)
			objectifDone();
		}
	}
	
	public virtual void objectifDone()
	{
		if(objectifCompleted)
		return;
		
		objectifCompleted = true;
		StartCoroutine(resultScreen(true, ""));
	}
	
	// totalTurn is the number of turns left; a level without a turn limit has 0 from the start.
	public virtual void updateTurn()
	{
		if(totalTurn > 0)
		{
			totalTurn--;
			txtTurn.text = ""+totalTurn;
			
			if(totalTurn == 0)
			StartCoroutine(resultScreen(false, "turn"));
		}
	}
	
	//===================================================================================
	//CHEESE CONDITION
	//
	//===================================================================================
	// Each destroyed item of the condition's shape and colour counts; nbForCondition of them give
	// a cheese. There is no condition while nbForCondition is 0.
	public virtual void updateCondition(string destroyedItem, Vector2 pos)
	{
		if(nbForCondition > 0 && destroyedItem == itemName[typeCondition]+"_"+colorName[colorCondition])
		{
			currentNbForCondition++;
			
			if(currentNbForCondition >= nbForCondition)
			{
				currentNbForCondition = 0;
				cheeseGainThisTurn = true;
				updateCheeseNumber(1);
				StartCoroutine(main.getAcheese(pos));
			}
			txtObCondition.text = currentNbForCondition+"/"+nbForCondition;
		}
	}
	
	//===================================================================================
	//END OF THE LEVEL
	//
	//===================================================================================
	public virtual IEnumerator resultScreen(bool win, string reason)
	{
		// A level ends once: a later check of the same turn finds it over.
		if(dead)
		yield break;
		
		dead = true;
		move = false;
		
		if(win)
		playSound("win");
		else
		playSound("gameLose");
		
		// The XP of the chains and monkeys, and the doubloons of a win, for the battle result.
		PlayerPrefs.SetFloat("totalXpGain", PlayerPrefs.GetFloat("totalXpGain") + xpWin);
		if(win)
		{
			PlayerPrefs.SetInt("doubloonEarned", paramManager.doubloonWin);
			nbDoublon += paramManager.doubloonWin;
			PlayerPrefs.SetInt("doublon", nbDoublon);
		}
		
		// The score and bananas of the last chain finish counting first.
		yield return new WaitForSeconds(1);
		
		StartCoroutine(endScreen.storeScore(win, totalTurn, main.banana, pointForSkull, main.score, new Array(multiplier, levelDifficulty), this, reason, nbMonkeyKillInGame, allCleared, nbBlastUsedInGame, scoreboardGoogle));
		
		battleResult.gameObject.SetActiveRecursively(true);
		battleResult.init(win ? "win" : "lose");
	}
	
	// The lost level starts again for its price.
	public virtual IEnumerator retry(int price)
	{
		nbDoublon -= price;
		PlayerPrefs.SetInt("doublon", nbDoublon);
		
		yield return new WaitForSeconds(0.3f);
		
		GameObject.Find("fondu").SendMessage("fadeIn", "game");
	}
	
	// The price is staked on one toss: twice the price back, or nothing.
	public virtual void riskIt(int price)
	{
		nbDoublon -= price;
		if(Random.Range(0, 2) == 0)
		nbDoublon += price*2;
		
		PlayerPrefs.SetInt("doublon", nbDoublon);
	}
	
	//===================================================================================
	//DECLARED FOR THE NEXT ISSUE (monkeys, cheese, power-ups, items, pause, bosses)
	//
	//===================================================================================
	public virtual IEnumerator monkeyPop(int x, int y, bool boss) { yield break; }
	public virtual void setMonkeyPop() {}
	public virtual void updateMonkeyPop() {}
	public virtual IEnumerator moveMonkey() { yield break; }
	public virtual Array selectOneMonkey() { return null; }
	public virtual void updateCheeseNumber(int nb) {}
	public virtual void setCheeseCondition() {}
	public virtual IEnumerator shuffle(int level) { yield break; }
	public virtual IEnumerator paint(int level, bool b) { yield break; }
	public virtual void initBlast(string blast) {}
	public virtual void fx_bossAttack(Vector3 pos) {}
	public virtual void itemUsed(string option, int power) {}
	
	//===================================================================================
	//PAUSE
	//
	//===================================================================================
	public GameObject popupPause;
	float pauseStart;
	
	// The pause button or Escape (mainScript): the time of the level stops counting while the
	// menu is open.
	public virtual void pauseTime()
	{
		pauseStart = Time.time;
	}
	
	// The menu is out of the scene while closed, so its sound buttons (scrollPause) are found
	// only while it is open.
	public virtual void activePopupPause()
	{
		popupPause.SetActiveRecursively(true);
		showPopupPause();
	}
	
	// Its close button: the menu goes back up, then the board takes the touches again.
	public virtual IEnumerator closePopupPause()
	{
		hidePopupPause();
		yield return new WaitForSeconds(0.3f);
		popupPause.SetActiveRecursively(false);
		startTime += Time.time - pauseStart;
		main.pauseOpen = false;
		isDead = false;
	}
	
	// Help opens over the menu, which goes up out of its way; helpInGame brings it back.
	public virtual void hidePopupPause()
	{
		iTween.MoveTo(popupPause, iTween.Hash("y", 1.5f, "easeType", "easeOutSine", "time", 0.3f));
	}
	
	public virtual void showPopupPause()
	{
		iTween.MoveTo(popupPause, iTween.Hash("y", 0, "easeType", "easeOutBounce", "time", 0.8f));
	}
	
	// Menu, then yes: the level is left for the map, through the loader as from the battle result.
	public virtual void quitGame()
	{
		GameObject.Find("fondu").SendMessage("fadeIn", "loader");
	}
	
	//===================================================================================
	//BOSS
	//
	//===================================================================================
	public popupBoss bossPopup;
	public canon bossCanon;
	GameObject bossHead;
	
	// A boss level opens on popupBoss: the head, name and trick of its boss (localizationManager);
	// its OK calls showBoss.
	public virtual void initBoss()
	{
		for(int i = 0; i < locaManager.monkeyBossID.length; i++)
		{
			if((string)locaManager.monkeyBossID[i] == currentBossMode)
			bossPopup.setContent("bossStart", (string)locaManager.monkeyBossName[i], (string)locaManager.monkeyBossAbility[i], currentBossMode, "", levelDifficulty == "localization_46", null);
		}
		
		// Robert calls a monkey when one is fed and Ivory may free it; O'Malley does both.
		robertHere = currentBossMode == "robert" || currentBossMode == "Omalley";
		ivoryHere = currentBossMode == "ivory" || currentBossMode == "Omalley";
		
		txtGoal.text = "0/"+life;
		playSound("popupApparition");
		iTween.FadeTo(fadeBoss, iTween.Hash("alpha", 0.3f, "easeType", "linear", "time", 0.2f));
		iTween.MoveTo(bossPopup.gameObject, iTween.Hash("y", 0, "easeType", "easeOutBounce", "time", 0.8f));
	}
	
	// popupBoss's OK: the board is uncovered (bossRestart) and the boss takes its place above it,
	// where the canon shoots; then its tutorial or the play starts.
	public virtual IEnumerator showBoss()
	{
		yield return StartCoroutine(bossRestart());
		
		bossHead = Instantiate(Resources.Load("headBoss/"+currentBossMode, typeof(GameObject)), new Vector3(0.75f, 0.84f, 5), Quaternion.identity) as GameObject;
		yield return StartCoroutine(bossFaceAnimation());
		
		if(modeTutorial && currentTutoName == "boss")
		StartCoroutine(tutorial(""));
		else
		move = true;
	}
	
	// The boss shows itself: its cry and its head shaking.
	public virtual IEnumerator bossFaceAnimation()
	{
		playSound("monkey_"+currentBossMode);
		
		if(bossHead)
		iTween.ShakePosition(bossHead, iTween.Hash("x", 0.01f, "y", 0.01f, "time", 0.5f));
		
		yield return new WaitForSeconds(0.5f);
	}
	
	// At the end of each turn of a boss level. A chain of nbItemForChain tiles or more fires the
	// canon at the boss, which loses a life; losing the last one, it is beaten and its fruit won.
	// Otherwise the boss attacks every third turn: a life of the player (pv), unless the armor is
	// on, and its trick.
	public virtual IEnumerator bossSpecialAttack()
	{
		if(typeLevel != "boss" || dead)
		yield break;
		
		if(nbItemInLastChain >= nbItemForChain)
		{
			yield return StartCoroutine(bossCanon.init());
			
			life--;
			nbBossKill++;
			txtGoal.text = nbBossKill+"/"+(nbBossKill+life);
			playSound("angry"+Random.Range(1, 3));
			yield return StartCoroutine(bossFaceAnimation());
			
			if(life <= 0)
			{
				// popupBoss saves the fruit; its OK ends the grid reload and shows the result.
				bossKilled = true;
				objectifCompleted = true;
				playSound("gainFruit");
				bossPopup.setContent("bossEnd", "", "", currentBossMode, "", false, (Texture2D)Resources.Load((string)paramManager.hashBossFruit[currentBossMode], typeof(Texture2D)));
				iTween.MoveTo(bossPopup.gameObject, iTween.Hash("y", 0, "easeType", "easeOutBounce", "time", 0.8f));
				
				while(!endReloadGrid)
				yield return null;
			}
			yield break;
		}
		
		if(turnInBossMode % 3 != 0)
		yield break;
		
		yield return StartCoroutine(bossFaceAnimation());
		
		if(main.invulnerable)
		{
			main.showArmor();
			yield break;
		}
		
		pv--;
		playSound("loseLife");
		
		// O'Malley uses the tricks of all the others.
		string trick = currentBossMode;
		if(trick == "Omalley")
		trick = new string[]{"first", "morgan", "anne"}[Random.Range(0, 3)];
		
		if(trick == "anne")
		main.anneMalusCoolDown();
		else
		bossAttack(trick == "first" || trick == "hector");
	}
	
	// The boss takes three tiles off the board in a destroy pass of its own (bossAttackInGrid):
	// stolen, with the bananas of a chain of three (First, Hector), or shot.
	public virtual void bossAttack(bool steal)
	{
		arDestroy.Clear();
		for(int i = 0; i < 3; i++)
		{
			int x = Random.Range(0, widthMap);
			int y = Random.Range(0, heightMap);
			if(!checkIfInDestroyList(x, y) && System.Convert.ToInt32(((arMap[y] as Array)[x] as Array)[0]) < 10)
			arDestroy.Push(new Array(x, y));
		}
		
		if(steal)
		{
			isStole = true;
			stoleBanana = true;
			main.banana = Mathf.Max(0, main.banana-(int)tabBanana[2]);
		}
		else
		isBossAction = true;
		
		bossAttackInGrid = true;
		StartCoroutine(destroyItem());
	}
	
	//===================================================================================
	//TUTORIAL
	//
	//===================================================================================
	// The phases of the level's tutorial, each <phase/> of its element in tuto_<language>: the
	// bubble's text and side ("up" or "down"), its mode ("auto": a tap goes on, "manuel": the
	// shown chain goes on), its board (map; none under 3 characters), the tiles left lit (chain)
	// and what the chain must hold (kill: tiles, shapes, colours, as checkIfTutoComplete reads).
	public virtual void loadTutorial(string tuto)
	{
		TextAsset txtAsset = (TextAsset)Resources.Load("tuto_"+PlayerPrefs.GetString("langueSelected", "English"), typeof(TextAsset));
		XMLNode node = new XMLParser().Parse(txtAsset.text);
		string[] keys = {"texte", "position", "mode", "map", "chain", "kill"};
		string path = "tutorial>0>"+tuto+">0>phase>";
		
		for(int n = 0; node.GetValue(path+n+">@mode") != null; n++)
		{
			Hashtable phase = new Hashtable();
			for(int k = 0; k < keys.Length; k++)
			phase[keys[k]] = node.GetValue(path+n+">@"+keys[k]) ?? "";
			hashTutorial["phase"+n] = phase;
		}
		
		currentTutoName = tuto;
		modeTutorial = true;
		currentTutoHash = (Hashtable)hashTutorial["phase0"];
	}
}
