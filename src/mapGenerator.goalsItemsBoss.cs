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
	
	// The cheese held, shown beside the cloche; nb is negative when cheese is given away.
	public virtual void updateCheeseNumber(int nb)
	{
		nbCheese += nb;
		txtNbCheese.text = ""+nbCheese;
	}
	
	// A new fruit to collect for cheese: a shape and a colour of the board at this difficulty,
	// its picture beside its count.
	public virtual void setCheeseCondition()
	{
		typeCondition = Random.Range(0, typeID);
		colorCondition = Random.Range(0, colorID);
		obCondition.texture = obElement[itemName[typeCondition]+"_"+colorName[colorCondition]] as Texture2D;
		txtObCondition.text = currentNbForCondition+"/"+nbForCondition;
	}
	
	//===================================================================================
	//MONKEYS
	//
	//===================================================================================
	// A monkey takes the place of the fruit at x, y; off the board (10, 10) it takes a random
	// fruit above the third row, where monkeys drop. Only a boss pops one through the repellent.
	public virtual IEnumerator monkeyPop(int x, int y, bool boss)
	{
		if(monkeyRepellent && !boss)
		yield break;
		
		if(x >= widthMap || y >= heightMap)
		{
			Array fruits = new Array();
			for(int h = 3; h < heightMap; h++)
			for(int w = 0; w < widthMap; w++)
			if(!object.Equals((arMap[h] as Array)[w], 0) && System.Convert.ToInt32(((arMap[h] as Array)[w] as Array)[0]) < 10)
			fruits.Push(new Array(w, h));
			
			if(fruits.length == 0)
			yield break;
			
			Array place = fruits[Random.Range(0, fruits.length)] as Array;
			x = (int)place[0];
			y = (int)place[1];
		}
		
		GameObject fruit = GameObject.FindWithTag(x+"_"+y);
		fruit.name = "die";
		fruit.tag = null;
		fruit.SendMessage("die");
		
		(arMap[y] as Array)[x] = new Array(10, 1, 0);
		monkeyInGrid.Push(new Array(x, y, 0));
		monkeyOnScreen++;
		
		// Made as createMap makes a monkey: an invisible tile x_y, its plank renamed "monkey" (a
		// cheese price of 1), and the monkey on it.
		GameObject ob = Instantiate(element, new Vector3(1000, 1000, 0), Quaternion.identity) as GameObject;
		ob.name = x+"_"+y;
		ob.tag = x+"_"+y;
		Color monkeyColor = ob.guiTexture.color;
		monkeyColor.a = 0;
		ob.guiTexture.color = monkeyColor;
		ob.SendMessage("setNeeded", 1);
		foreach(Transform t in ob.transform)
		{
			if(t.name == "plank")
			{
				t.name = "monkey";
				t.guiTexture.enabled = false;
			}
		}
		ob.transform.parent = gameContainer.transform;
		ob.transform.localPosition = new Vector3(spacingElementX/2 + spacingElementX*x, spacingElementY/2 + spacingElementY*y, 0);
		GameObject body = Instantiate(monkeyItem[0], ob.transform.position, Quaternion.identity) as GameObject;
		body.transform.parent = ob.transform;
		body.BroadcastMessage("setAnimation", 3);
		
		yield return new WaitForSeconds(0.3f);
	}
	
	// The monkeys of a pop laugh as they land.
	public virtual void setMonkeyPop()
	{
		playSound("monkeyLaugh");
	}
	
	// Every nbTurnBeforeMonkeyPopDecrementation turns the monkeys pop one turn sooner, down to
	// every turn.
	public virtual void updateMonkeyPop()
	{
		currentTurnForMonkeyDecrementation = 0;
		if(nbTurnBeforeMonkeyPop > 1)
		nbTurnBeforeMonkeyPop--;
	}
	
	// Each monkey steps onto a fruit beside it (right, left, up or down), which takes its place.
	public virtual IEnumerator moveMonkey()
	{
		int[] dx = {1, -1, 0, 0};
		int[] dy = {0, 0, 1, -1};
		
		for(int i = 0; i < monkeyInGrid.length; i++)
		{
			Array monkey = monkeyInGrid[i] as Array;
			int x = System.Convert.ToInt32(monkey[0]);
			int y = System.Convert.ToInt32(monkey[1]);
			
			Array around = new Array();
			for(int d = 0; d < 4; d++)
			{
				int nx = x+dx[d];
				int ny = y+dy[d];
				if(nx >= 0 && nx < widthMap && ny >= 0 && ny < heightMap
				&& !object.Equals((arMap[ny] as Array)[nx], 0)
				&& System.Convert.ToInt32(((arMap[ny] as Array)[nx] as Array)[0]) < 10)
				around.Push(new Array(nx, ny));
			}
			if(around.length == 0)
			continue;
			
			Array to = around[Random.Range(0, around.length)] as Array;
			int tx = (int)to[0];
			int ty = (int)to[1];
			
			GameObject obMonkey = GameObject.FindWithTag(x+"_"+y);
			GameObject obFruit = GameObject.FindWithTag(tx+"_"+ty);
			
			object cell = (arMap[y] as Array)[x];
			(arMap[y] as Array)[x] = (arMap[ty] as Array)[tx];
			(arMap[ty] as Array)[tx] = cell;
			monkeyInGrid[i] = new Array(tx, ty, monkey[2]);
			
			obMonkey.name = tx+"_"+ty;
			obMonkey.tag = tx+"_"+ty;
			obFruit.name = x+"_"+y;
			obFruit.tag = x+"_"+y;
			iTween.MoveTo(obMonkey, iTween.Hash("x", spacingElementX/2 + spacingElementX*tx, "y", spacingElementY/2 + spacingElementY*ty, "easeType", "linear", "islocal", true, "time", 0.2f));
			iTween.MoveTo(obFruit, iTween.Hash("x", spacingElementX/2 + spacingElementX*x, "y", spacingElementY/2 + spacingElementY*y, "easeType", "linear", "islocal", true, "time", 0.2f));
		}
		
		yield return new WaitForSeconds(0.3f);
	}
	
	// A monkey of the board, at random, as [x, y, ...]; null when there is none.
	public virtual Array selectOneMonkey()
	{
		if(monkeyInGrid.length == 0)
		return null;
		
		return monkeyInGrid[Random.Range(0, monkeyInGrid.length)] as Array;
	}
	
	//===================================================================================
	//SPECIAL TILES
	//
	//===================================================================================
	// A dynamite's explosion takes the eight tiles around it into the destroy list that
	// destroyItem is going through; a dynamite among them goes off in its turn.
	public virtual void explodeAround(int x, int y)
	{
		playSound("explosion");
		
		for(int h = y-1; h <= y+1; h++)
		for(int w = x-1; w <= x+1; w++)
		if(w >= 0 && w < widthMap && h >= 0 && h < heightMap && !checkIfInDestroyList(w, h))
		arDestroy.Push(new Array(w, h));
	}
	
	//===================================================================================
	//POWER-UPS AND ITEMS
	//
	//===================================================================================
	// The shuffle power mixes the fruits among their places; monkeys and special tiles stay. Its
	// level only shortens its cooldown (mainScript).
	public virtual IEnumerator shuffle(int level)
	{
		move = false;
		nbBlastUsedInGame++;
		playSound("shuffle");
		Instantiate(Resources.Load("prefabs/blastAnimation/shuffleAnimation", typeof(GameObject)), new Vector3(-0.5f, 0.5f, 0), Quaternion.identity);
		
		Array places = new Array();
		Array cells = new Array();
		Array obs = new Array();
		for(int h = 0; h < heightMap; h++)
		for(int w = 0; w < widthMap; w++)
		if(System.Convert.ToInt32(((arMap[h] as Array)[w] as Array)[0]) < 10)
		{
			places.Push(new Array(w, h));
			cells.Push((arMap[h] as Array)[w]);
			obs.Push(GameObject.FindWithTag(w+"_"+h));
		}
		
		for(int i = cells.length-1; i > 0; i--)
		{
			int j = Random.Range(0, i+1);
			object cell = cells[i];
			cells[i] = cells[j];
			cells[j] = cell;
			object ob = obs[i];
			obs[i] = obs[j];
			obs[j] = ob;
		}
		
		for(int i = 0; i < places.length; i++)
		{
			Array place = places[i] as Array;
			int w = (int)place[0];
			int h = (int)place[1];
			(arMap[h] as Array)[w] = cells[i];
			GameObject ob = obs[i] as GameObject;
			ob.name = w+"_"+h;
			ob.tag = w+"_"+h;
			iTween.MoveTo(ob, iTween.Hash("x", spacingElementX/2 + spacingElementX*w, "y", spacingElementY/2 + spacingElementY*h, "easeType", "easeOutSine", "islocal", true, "time", 0.5f));
		}
		
		yield return new WaitForSeconds(0.5f);
		
		if(!modeTutorial)
		move = true;
	}
	
	// Paint turns every fruit into one colour, keeping its shape: a colour of this difficulty,
	// or red, the first, for the red blast (b). The level gives its sound.
	public virtual IEnumerator paint(int level, bool b)
	{
		move = false;
		if(!b)
		nbBlastUsedInGame++;
		playSound("blast_paint"+(level+1));
		GameObject fx = Instantiate(Resources.Load("prefabs/blastAnimation/paintAnimation", typeof(GameObject)), new Vector3(0.5f, 0.5f, 0), Quaternion.identity) as GameObject;
		
		yield return new WaitForSeconds(0.5f);
		
		changeGridType(-1, b ? 0 : Random.Range(0, colorID));
		Destroy(fx);
		
		if(!modeTutorial)
		move = true;
	}
	
	// Where a boss attack hits, a tile of the board or the bar of a power.
	public virtual void fx_bossAttack(Vector3 pos)
	{
		pos.z += 10;
		Instantiate(explosion, pos, Quaternion.identity);
		playSound("trap");
	}
	
	// The item of a slot, "name|number|type", already taken from the owned items by the item
	// select. A blast is the blast of this turn; a charm works for the rest of the level, its
	// level (the number) as power.
	public virtual void itemUsed(string option, int power)
	{
		Array arOption = option.Split("|"[0]);
		string item = arOption[0] as string;
		
		if(arOption[2] as string == "blast")
		{
			nbBlastUsedInGame++;
			inBlast = true;
			currentBlastInAction = item;
		}
		
		if(item == "banana_blast")
		{
			// Every fruit of the board sends a banana to the counter.
			for(int h = 0; h < heightMap; h++)
			for(int w = 0; w < widthMap; w++)
			if(System.Convert.ToInt32(((arMap[h] as Array)[w] as Array)[0]) < 10)
			{
				Vector3 pos = GameObject.FindWithTag(w+"_"+h).transform.position;
				bananaRain(1, new Vector2(pos.x, pos.y), true);
			}
			main.giveBananaCombo(bananaForThisTurn);
			bananaForThisTurn = 0;
		}
		else if(item == "red_blast")
		StartCoroutine(paint(0, true));
		else if(item == "time_blast" && totalTurn > 0)
		{
			totalTurn += 5;
			txtTurn.text = ""+totalTurn;
		}
		// The monkeys stay away: none drops this turn (placeElements) and their wait starts again.
		else if(item == "cheese_blast")
		currentTurnBeforeMonkey = 0;
		else if(item == "wildloot_charm")
		enableWildLootCollection = "true";
		else if(item == "xp_charm")
		{
			matchXP += power;
			monkeyXP += power;
		}
	}
	
	// At the end of the turn the blast used during it is over, and another may be used.
	public virtual void initBlast(string blast)
	{
		if(blast != "")
		{
			currentBlastInAction = "";
			inBlast = false;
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
		// From now on the item select offers its shop (myItem).
		PlayerPrefs.SetInt("firstPlay", 1);
		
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
	
	// The lost level starts again for its price. The fade starts at once: popupBattleResult,
	// which runs this, hides itself right after, and that stops its coroutines.
	public virtual IEnumerator retry(int price)
	{
		nbDoublon = PlayerPrefs.GetInt("doublon") - price;
		PlayerPrefs.SetInt("doublon", nbDoublon);
		
		GameObject.Find("fondu").SendMessage("fadeIn", "game");
		yield return null;
	}
	
	// The price is staked on one toss: twice the price back, or nothing.
	public virtual void riskIt(int price)
	{
		nbDoublon = PlayerPrefs.GetInt("doublon") - price;
		if(Random.Range(0, 2) == 0)
		nbDoublon += price*2;
		
		PlayerPrefs.SetInt("doublon", nbDoublon);
	}
	
	//===================================================================================
	//PAUSE
	//
	//===================================================================================
	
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
		popupPause.BroadcastMessage("initSoundBT");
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
			playSound("blast_heart");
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
