/*
 * Ends each chain move. itemToDestroy, checkIfLastDestroy and updateArDestroy grow and trim the
 * chain in arDestroy while the finger drags. objectToDestroy or monkeyToDestroy then start
 * destroyItem, which empties the chained cells of arMap, adds up score, XP and monkey kills, and
 * starts fallDown. fallDown drops each column, renames tiles to their new cells, refills through
 * placeElements, runs the turn bookkeeping and checks for a dead board with noMoreMove. arMap is
 * indexed [row][column] and holds 0 for an empty cell, or else an Array whose first item is a type
 * code; move is false while a chain is being processed.
 */
using UnityEngine;
using System.Collections;
using UnityScript.Lang;

public partial class mapGenerator : MonoBehaviour 
{
	
	//===================================================================================
	//FALLDOWN
	//
	//===================================================================================
	public virtual IEnumerator fallDown()
	{
		int x = 0;
		int y = 0;
		
		//sauvegarde le nombre de chain
		if(nbItemInLastChain > 2)
		tabAllLengthChainDone.Push(nbItemInLastChain);
		
		//affichage des chains
		if(nbItemInLastChain > 6 && nbItemInLastChain < 13)
		{
			// Chain tiers: 7–12 tiles give message 0, 13–18 give 1, 19–24 give 2, and 25 or more
			// give 3. Chains of 3 to 6 tiles are only stored, with no message. A 14-tile chain
			// shows message 1, counts as excellent and, in collectBanana levels, sets
			// bunchForNextScreen to 2.
			messageChain(0);
			
			totalGoodChain++;
			if(typeLevel == "collectBanana")
			bunchForNextScreen = 1;
		}
		else if(nbItemInLastChain > 12 && nbItemInLastChain < 19)
		{
			messageChain(1);
			
			totalExcellentChain++;
			if(typeLevel == "collectBanana")
			bunchForNextScreen = 2;
		}
		else if(nbItemInLastChain > 18 && nbItemInLastChain < 25)
		{
			messageChain(2);
			
			// With int arguments, Random.Range excludes its upper bound, so an amazing chain sets
			// 2 or 3 bunches.
			totalAmazingChain++;
			if(typeLevel == "collectBanana")
			bunchForNextScreen = Random.Range(2,4);
		}
		else if(nbItemInLastChain >= 25)
		{
			messageChain(3);
			
			playSound("ahoy");
			
			totalAhoyChain++;
			if(typeLevel == "collectBanana")
			bunchForNextScreen = 3;
		}
		
		// Tiles only start falling 0.3 s after the chain message is launched.
		yield return new WaitForSeconds(0.3f);
		
		// y is declared outside this loop, so it must be reset to 0 after each column; otherwise
		// only the first column would be scanned.
		while(x <= widthMap-1)
		{
			// col gathers the column's non-empty cells from the bottom row upward, so each tile's
			// index in col is its new row. With cells filled at rows 0 and 3 and empty at 1 and 2,
			// col holds both, and the tile from row 3 becomes "x_1".
			Array col = new Array();
			
			while(y <= heightMap-1)
			{
				if(!object.Equals((arMap[y] as Array)[x], 0))
				{
					col.Push((arMap[y] as Array)[x]);
					
					//identifie le monkey
				    int color = System.Convert.ToInt32(((arMap[y] as Array)[x] as Array)[0]);
				    
				    // The lookup uses the old tag. The new row col.length-1 is never above y, so
				    // renaming only reuses tags of rows already walked, and the lookups for higher
				    // rows still find their own tiles.
				    GameObject obRename = GameObject.FindWithTag(x+"_"+y);
				    
				    // Type code 10 is a monkey. Its monkeyInGrid entry, matched on (x, y), is
				    // rewritten with the new row and keeps its third item.
				    if(color == 10)
				    for(int k = 0; k < monkeyInGrid.length; k++)
					{
						Array currentMonkeyData = (monkeyInGrid[k] as Array);
						if(object.Equals(currentMonkeyData[0], x) && object.Equals(currentMonkeyData[1], y))
						monkeyInGrid[k] = new Array(x, col.length-1, currentMonkeyData[2]);
					}
				    
				    //rename element
				    if(obRename)
				    {
				    	obRename.name = x + "_" + (col.length-1);
				    	obRename.tag = x + "_" + (col.length-1);
				    }
				}
				y++;
			}
			
			//complete with 0
			if(col.length < heightMap)
			{
				// Empty slots are appended at the top of the column, leaving the holes for
				// placeElements to refill.
				int toAdd = heightMap-col.length ;
				
				for(int i = 0; i < toAdd; i++)
				col.Push(0);
				
				// inc counts the tiles placed so far, which is the row each tile lands on. The
				// target height is spacingElementY/2 + spacingElementY*inc, so with a spacing of 1
				// the tile on row 1 goes to 1.5.
				int inc = 0;
				
				for(int j = 0; j < heightMap; j++)
				{
					if(!object.Equals(col[j], 0))
					{
						// The tag x_inc was given to this tile by the rename above, so the lookup
						// finds the tile that now sits on that row.
						GameObject ob = GameObject.FindWithTag(x+"_"+inc);
						if(ob)
						ob.SendMessage("move", (spacingElementY/2)+(spacingElementY*inc));
						
						inc++;
					}
					(arMap[j] as Array)[x] = col[j];
				}
			}
			
			// A full column skips the rewrite, because none of its cells was removed.
			x++;
			
			y = 0;
		}
		
		GameObject arrow = GameObject.Find("arrow");
		if(arrow)
		Destroy(arrow);
		
		if(dead)
		yield break;
		
		// Refill waits until every column has dropped, since placeElements fills whatever cells
		// are still 0.
		yield return StartCoroutine("placeElements");
		
		yield return new WaitForSeconds(0.2f);
		
		// The turn counter only advances for a plain player chain: monkey, dynamite, combo,
		// tutorial, theft and boss actions leave it unchanged. turnIncrease keeps it from counting
		// twice and is cleared after the turn handling below.
		if(!bossPowerInit 
		   && !isMonkey 
		   && !isDynamite
		   && !isChainCombo
		   && !modeTutorial
		   && !stoleBanana
		   && !isBossAction)
		{
			//increase turn
			if(dead)
			yield break;
			if(!turnIncrease)
			{
				turn++;
				turnIncrease = true;
			}
		}
		
		if(dead)
		yield break;
		
		//variables init
		stoleBanana = false;
		// These flags are reset only after the turn decision above has read them. isMonkey stays
		// set until later, because the monkey branch below still needs it.
		isBossAction = false;
		
		isAllMonkeyKill = false;
		isDynamite = false;
		isStole = false;
		nbChainCombo = 0;
		comboEnd = false;
		
		
		bossPowerInit = false;
		
		nbItemInChain = 0;
		
		yield return new WaitForSeconds(0.3f);
		
		initBlast(currentBlastInAction);
		
		// The turn score is multiplied once, then the multiplier is spent. For example, 120 points
		// with totalMultiplier 3 gives 360.
		if(totalMultiplier > 0)
		{
			scoreForThisTurn = scoreForThisTurn*totalMultiplier;
			totalMultiplier = 0;
		}
		multiplierInGrid = false;
		
		// Each boss killed adds a sixth of the turn score: 360 points with nbBossKill 2 are sent
		// as 360 + 120 = 480. The turn totals are then zeroed so the next turn starts empty.
		StartCoroutine(main.EvaluateScore((int)(scoreForThisTurn + Mathf.Floor(nbBossKill*(scoreForThisTurn/6)))));
        main.giveBananaCombo(bananaForThisTurn);
        scoreForThisTurn = 0;
        bananaForThisTurn = 0;
        comboBonusMultiplier = 0;
		
		// A won level with its boss killed skips all further turn handling and leaves move false.
		if(objectifCompleted && bossKilled)
		yield break;
		
		if(!modeTutorial)
		{
			// A monkey kill does not count as a turn, so it gets its own dead-board check right
			// here.
			if(isMonkey)
			{
				updateMonkeyKill();
				
				if(robertHere)
				{
					yield return StartCoroutine(bossFaceAnimation());
					yield return StartCoroutine(monkeyPop(10,10,true));
				}
				
				yield return StartCoroutine("noMoreMove");
				
				// && binds tighter than ||. The player loses when there is no move, no cheese, and
				// neither paint nor shuffle is enabled, or when there is no move, no cheese and
				// all blasts are disabled.
				if(!movePossible && !main.paintEnable && !main.shuffleEnable && nbCheese <= 0 || !movePossible && allBlastDisabled && nbCheese <= 0)
				{
					GameObject obNoMore2 = Instantiate (nomore, new Vector3(0.5f, 0.55f,2000), Quaternion.identity) as GameObject;
				
					obNoMore2.SendMessage("init", locaManager.getTextLocalized("localization_190"));
					
					StartCoroutine(resultScreen(false,"move"));
					
					yield break;
				}
			}
			// turnIncrease is true only when the block above counted a turn during this call.
			if(turnIncrease)
			{
				// On the first turn of a monkeyChase level with cheese in stock, one random monkey
				// gets a cheese and fallDown stops. The rest of the turn handling is skipped, and
				// move stays false.
				if(typeLevel == "monkeyChase" && totalTurn == 0 && nbCheese > 0)
				{
					//get monkey
					Array getAmonkey = selectOneMonkey();
					
					if(getAmonkey != null)
					{
						int xRandMonkey = System.Convert.ToInt32(getAmonkey[0]);
						int yRandMonkey = System.Convert.ToInt32(getAmonkey[1]);
						
						GameObject obRandMonkey = GameObject.FindWithTag(xRandMonkey+"_"+yRandMonkey);
						
						StartCoroutine(main.giveCheeseFromGenerator(1, obRandMonkey, xRandMonkey, yRandMonkey));
						
						yield break;
					}
					
				}
				
				if(typeLevel == "boss")
				turnInBossMode++;
				
				
				bunchForNextScreen = 0;
				
				currentTurnBeforeChangeCondition++;
				currentTurnForMonkeyDecrementation++;
				
				main.updateCoolDown();
				updateChain(nbItemInLastChain);
				updateSurvival();
				checkBananaCollect();
				
				// Monkeys move every turn until the objective is met. Every nbTurnBeforeMonkeyPop
				// turns, nbMonkeyPerPop monkeys pop one after another; with 3 turns they pop on
				// turns 3, 6, 9 and so on.
				if(!objectifCompleted)
				{
					updateTurn();
					
					yield return StartCoroutine(moveMonkey());
					
					currentTurnBeforeMonkey++;
					if(currentTurnBeforeMonkey >= nbTurnBeforeMonkeyPop)
					{
						for (int pop = 0; pop < nbMonkeyPerPop; pop++) {
							yield return StartCoroutine(monkeyPop(10,10,false));
						}
						setMonkeyPop();
						currentTurnBeforeMonkey = 0;
					}
				}
				
				// This second check runs after monkeys have moved and popped, since either can
				// block the last moves.
				yield return StartCoroutine("noMoreMove");
				
				if(!movePossible && !main.paintEnable && !main.shuffleEnable && nbCheese <= 0 || !movePossible && allBlastDisabled && nbCheese <= 0)
				{
					GameObject obNoMore = Instantiate (nomore, new Vector3(0.5f, 0.55f,2000), Quaternion.identity) as GameObject;
					
					obNoMore.SendMessage("init", locaManager.getTextLocalized("localization_190"));
					
					StartCoroutine(resultScreen(false,"move"));
					
					yield break;
				}
				
				if(currentTurnForMonkeyDecrementation >= nbTurnBeforeMonkeyPopDecrementation)
				updateMonkeyPop();
				
				main.updateArmorBlast();
				
				currentTurnForDifficulty++;
				// A value of -1 turns difficulty steps off, and difficulty never passes
				// nbStepDifficulty-1. With 5 turns per step and 4 steps, it rises at turns 5, 10
				// and 15, reaches 3, and then stays there.
				if(nbTurnBeforeDifficultyIncrementation != -1 
				&& currentTurnForDifficulty >= nbTurnBeforeDifficultyIncrementation
				&& difficulty < paramManager.nbStepDifficulty-1)
				{
					difficulty++;
					currentTurnForDifficulty = 0;
					setDifficulty(difficulty);
				}
				
				// The cheese condition changes only when a cheese was gained this turn and more
				// than turnBeforeChangeCheeseCondition turns have passed. Its counter text is
				// reset to "0/nbForCondition".
				if(cheeseGainThisTurn
				&& currentTurnBeforeChangeCondition > turnBeforeChangeCheeseCondition)
				{
					currentTurnBeforeChangeCondition = 0; //on remet a 0
					currentNbForCondition = 0;
					
					txtObCondition.text = currentNbForCondition+"/"+nbForCondition;
					
					setCheeseCondition();
				}
				cheeseGainThisTurn = false;
				
				//special attack boss
				yield return StartCoroutine(bossSpecialAttack());
			}
			turnIncrease = false;
		}
		
		isMonkey = false;
		
		// A boss attack in the grid ends here and leaves endReloadGrid and move as they are.
		if(bossAttackInGrid)
		{
			bossAttackInGrid = false;
			yield break;
		}
		
		// The monkeyCheese tutorial opens once, on the first cheese, and monkeyTutoFeed keeps it
		// from opening again.
		if(currentTutoName == "monkeyCheese" && nbCheese >= 1 && !monkeyTutoFeed)
		{
			modeTutorial = true;
			monkeyTutoFeed = true;
			StartCoroutine(tutorial(""));
			yield break;
		}
		
		// With no life left, the lost-by-life screen opens and the grid counts as reloaded.
		if(pv == 0)
		{
			StartCoroutine(resultScreen(false,"life"));
			endReloadGrid = true;
			
			yield break;
		}
		
		
		// This final check covers the board left after monkey moves, pops and the boss attack.
		if(!modeTutorial)
		{
			yield return StartCoroutine("noMoreMove");
			
			if(!movePossible && !main.paintEnable && !main.shuffleEnable && nbCheese <= 0 || !movePossible && allBlastDisabled && nbCheese <= 0)
			{
				GameObject obNoMoreEnd = Instantiate (nomore, new Vector3(0.5f, 0.55f,2000), Quaternion.identity) as GameObject;
				
				obNoMoreEnd.SendMessage("init", locaManager.getTextLocalized("localization_190"));
				
				StartCoroutine(resultScreen(false,"move"));
				yield break;
			}
		}
		else
		{
			// In a manual tutorial without pirates, each finished chain advances tutoPhase. The
			// bubble slides off the top or bottom, and then the next tutorial map is built, or the
			// tutorial ends once every phase is done.
			if(tutoMode == "manuel" && !pirateHere)
			{
				tutoPhase++;
				
				nbItemInChain = 0;
				main.totalBanana = 0;
				
				if(currentBubble != null)
				if(popupTutoPosition == "down")
				iTween.MoveTo(currentBubble, iTween.Hash("y", -0.2f, "easeType", "easeOutSine", "time", 0.3f));
				else if(popupTutoPosition == "up")
				iTween.MoveTo(currentBubble, iTween.Hash("y", 1.15f, "easeType", "easeOutSine", "time", 0.3f));
				
				yield return new WaitForSeconds(1);
				
				Destroy(currentBubble);
				
				arDestroy.Clear();
				
				if(tutoPhase < tutoLength)
				{
					createTutoMap();
					
					yield return new WaitForSeconds(1);
					
					if(currentTutoName != "boss")
					StartCoroutine(tutorial(""));
				}
				else
				{
					//fin
					StartCoroutine(tutoNextStep());
				}
			}
			// With pirates present, the bubble is removed but the phase does not advance.
			if(tutoMode == "manuel" && pirateHere)
			{
				nbItemInChain = 0;
				main.totalBanana = 0;
				
				if(currentBubble != null)
				if(popupTutoPosition == "down")
				iTween.MoveTo(currentBubble, iTween.Hash("y", -0.2f, "easeType", "easeOutSine", "time", 0.3f));
				else if(popupTutoPosition == "up")
				iTween.MoveTo(currentBubble, iTween.Hash("y", 1.15f, "easeType", "easeOutSine", "time", 0.3f));
				
				yield return new WaitForSeconds(1);
				
				Destroy(currentBubble);
				
				arDestroy.Clear();
			}
		}
		
		// endReloadGrid tells the rest of the code the grid is settled. move goes back to true so
		// a new chain can start, except in tutorials.
		endReloadGrid = true;
		bossAttackInGrid = false;
		
		
		if(!modeTutorial)
		move = true;
	}
	
	//===================================================================================
	//DROPRATE
	//
	//===================================================================================
	public virtual string dropRate()
	{
		// Every drop is a plain piece.
		return "piece";
	}
	
	//===================================================================================
	//MESSAGE CHAIN
	//
	//===================================================================================
	public virtual void messageChain(int id)
	{
		// id picks a localization key from paramManager.tabMessage, and the localized text is
		// shown by scMessage together with the same id.
		string str = paramManager.tabMessage[id] as string;
		string tStrMessage = locaManager.getTextLocalized(str) as string;
		
		StartCoroutine(scMessage.init(tStrMessage, id));
	}
	
	//===================================================================================
	//READ AND PUSH ELEMENT ON EMPTY SPACE
	//
	//===================================================================================
	public virtual IEnumerator addElement()
	{
		// Fills every cell still at 0, row by row from the bottom. Each new tile takes the third
		// item of a random arElementParam entry as its data, and a 0.03 s wait between tiles makes
		// them appear one by one.
		for(int y = 0; y < heightMap; y++)
		{
			for(int x = 0; x < widthMap; x++)
			{
				if(object.Equals((arMap[y] as Array)[x], 0))
				{
					//anim ouverture porte
					GameObject obAd = Instantiate (element, new Vector3(x+finalOffsetX, y+finalOffsetY, 1000), Quaternion.identity) as GameObject;
					int rand = Random.Range(0, arElementParam.length);
					
					(arMap[y] as Array)[x] = new Array((arElementParam[rand] as Array)[2]);
					
					int incElement = 0;
					
					for(int z = 0; z < arItemSpecial.length; z++)
					{
						Array arDataItem = arItemSpecial[z] as Array;
						int idSpecial = System.Convert.ToInt32(arDataItem[0]);
						int nbIn = System.Convert.ToInt32(arDataItem[1]);
						int maxCol = System.Convert.ToInt32(arDataItem[2]);
						float download = System.Convert.ToSingle(arDataItem[3]);
						
						//check download
						if(download > 0 && UnityBuiltins.parseInt(main.currentScreen) > 1)
						{
							incElement = (int)download;
							break;
						}
						
						int randSpecial = Random.Range(1,5);
						
						if((nbIn == 0 || randSpecial == 1) && maxCol > 0)
						{
							incElement = idSpecial;
							break;
						}
					}
					
					// The cell's data is read in pairs: items 0–1 are the color, 2–3 the modifier
					// and 4–5 the type. Item 6 chooses frame 0 or 1.
					Array cell = (arMap[y] as Array)[x] as Array;
					Hashtable json = new Hashtable { {"color", new Array(cell[0], cell[1])}, {"modifier", new Array(cell[2], cell[3])}, {"type", new Array(cell[4], cell[5])} };
					obAd.SendMessage("init", json);
					
					if(object.Equals(cell[6], 0))
					obAd.SendMessage("switchPosFrame", 0);
					if(object.Equals(cell[6], 1))
					obAd.SendMessage("switchPosFrame", 1);
					
					// Name, tag and id all become "x_y", which is how the other methods find a
					// tile from its cell with FindWithTag.
					obAd.name = x+"_"+y;
					obAd.tag = x+"_"+y;
					obAd.SendMessage("setId", x+"_"+y);
					obAd.gameObject.transform.parent = gameContainer.transform;
					
					(arMap[y] as Array)[x] = obAd.GetComponent<elementScript>().arData;
					
					yield return new WaitForSeconds(0.03f);
				}
			}
		}
	}
	
	//===================================================================================
	//UPDATE MULTIPLIER
	//
	//===================================================================================
	public virtual int setMultiplier(int nb)
    {
    	// Chain-length brackets: 12 tiles give 3, 24 give 5, 30 give 10, and anything under 5
    	// gives 0.
    	if(nb >= 5 && nb < 10)
    	return 2;
    	if(nb >= 10 && nb < 15)
    	return 3;
    	if(nb >= 15 && nb < 20)
    	return 4;
    	if(nb >= 20 && nb < 25)
    	return 5;
    	if(nb >= 25)
    	return 10;
    	return 0;
    }
    
    //===================================================================================
	//PRINT ARRAY
	//
	//===================================================================================
	public virtual void printAr()
	{
		// Logs each row of arMap to the console.
		for(int i = 0; i < heightMap; i++)
		print(arMap[i]+"\n");
	}
	
	//===================================================================================
	//CHECK IF TUTORIEL COMPLETE
	//
	//===================================================================================
	public virtual bool checkIfTutoComplete()
	{
		// Checks only manual tutorials other than blast. tutoKillingList holds, as strings, the
		// tiles needed, the distinct shapes needed and the distinct colors needed.
		if(modeTutorial
		   && tutoMode == "manuel"
		   && currentTutoName != "blast")
		   {
		   	if(tutoKillingList == null || tutoKillingList.length == 0)
		   	return false;
		   	
		   	string strNbItem = tutoKillingList[0] as string;
			string strNbShape = tutoKillingList[1] as string;
			string strNbColor = tutoKillingList[2] as string;
			
		    int tutoNbKilling = UnityBuiltins.parseInt(strNbItem);
		    int tutoNbShape = UnityBuiltins.parseInt(strNbShape);
		    int tutoNbColor = UnityBuiltins.parseInt(strNbColor);
		    
		    // With no shape or color rule, the chain must reach the tile count. A target of 100 is
		    // met by any monkey kill. A failed chain is cancelled: totals reset, the chain is
		    // cleared, and input is given back.
		    if(tutoNbShape == 0 && tutoNbColor == 0)
            {
		    if(arDestroy.length < tutoNbKilling)
		    {
		    	if(tutoNbKilling == 100 && isMonkey)
		    	return true;
		    	
		    	main.totalBanana = 0;
				nbItemInChain = 0;
				arDestroy.Clear();
				clearPossibility();
				playSound("connectCancel");
				move = true;
				return false;
		    }
		    else
		    return true;
            }
            else 
            {
            	// The same table holds the two counters, under "color" and "shape", and every
            	// color and type already seen, which is why a value is counted only the first time
            	// it appears. A red banana, a red coconut and a blue banana give 2 colors and 2
            	// shapes.
            	Hashtable hashDestroyedItem = new Hashtable();
				hashDestroyedItem.Add("color", 0);
				hashDestroyedItem.Add("shape", 0);
				int nbColorCheck;
				int nbShapeCheck;
				
				for(int i = 0; i < this.arDestroy.length; i++)
				{	
					Array arData = this.arDestroy[i] as Array;
					
					int xLine = System.Convert.ToInt32(arData[0]);
			    	int yLine = System.Convert.ToInt32(arData[1]);
			    
					string element = xLine+"_"+yLine;
					GameObject ob = GameObject.FindWithTag(element);
					
					elementScript scE = ob.GetComponent<elementScript>();
					
					if(!hashDestroyedItem.Contains(scE.myColor))
					{
						hashDestroyedItem.Add(scE.myColor, 0);
						nbColorCheck = System.Convert.ToInt32(hashDestroyedItem["color"]);
						nbColorCheck++;
						
						hashDestroyedItem["color"] = nbColorCheck;
					}
					if(!hashDestroyedItem.Contains(scE.myType))
					{
						hashDestroyedItem.Add(scE.myType, 0);
						nbShapeCheck = System.Convert.ToInt32(hashDestroyedItem["shape"]);
						nbShapeCheck++;
						
						hashDestroyedItem["shape"] = nbShapeCheck;
					}
				}
				
				//checker les compteurs de chaque couleurs
				nbColorCheck = System.Convert.ToInt32(hashDestroyedItem["color"]);
				nbShapeCheck = System.Convert.ToInt32(hashDestroyedItem["shape"]);
				
				if(nbShapeCheck >= tutoNbShape && nbColorCheck >= tutoNbColor)
				return true;
				else
				{
					main.totalBanana = 0;
					nbItemInChain = 0;
					arDestroy.Clear();
					clearPossibility();
					playSound("connectCancel");
					move = true;
					return false;
				}
            }
		   }
		   
		   return false;
		}
	
	//===================================================================================
	//DESTROY ITEM
	//
	//===================================================================================
	public virtual IEnumerator destroyItem()
	{
		// endReloadGrid stays false until fallDown finishes.
		endReloadGrid = false;
		
		int nbItemDestroy = 0;
		
		//update banana number chain for end turn
		nbItemInLastChain = nbItemInChain;
		// nbItemInLastChain keeps the chain length for fallDown's chain tiers and turn update, so
		// the live count can restart at 0.
		nbItemInChain = 0;
		
		move = false;
		
		// A manual-tutorial chain that is too short, under a plain count rule with a target below
		// 100, is cancelled here before anything is destroyed.
		if(modeTutorial
		   && tutoMode == "manuel")
		{
		   	string strNbItem = tutoKillingList[0] as string;
			string strNbShape = tutoKillingList[1] as string;
			string strNbColor = tutoKillingList[2] as string;

		    int tutoNbKilling = UnityBuiltins.parseInt(strNbItem);
		    int tutoNbShape = UnityBuiltins.parseInt(strNbShape);
		    int tutoNbColor = UnityBuiltins.parseInt(strNbColor);
		    if(arDestroy.length < tutoNbKilling
		       && tutoNbShape == 0 && tutoNbColor == 0
               && tutoNbKilling < 100)
		    {
		    	
		    	main.totalBanana = 0;
				nbItemInChain = 0;
				arDestroy.Clear();
				clearPossibility();
				playSound("connectCancel");
				move = true;
				
				yield break;
		    }
			
			gameContainer.BroadcastMessage("fadeMe", false);
		}
		Hashtable hashDestroyedItemShape = new Hashtable();
		Hashtable hashDestroyedItemColor = new Hashtable();
		
		bool wildlootOnChain = false;
		bool cheeseOnChain = false;
		int nbMonkeyInChain = 0;
		bool bonusDestroyWithDynamite = false;
		
		// Tiles are destroyed when the chain reaches minChainLength or a monkey, dynamite, theft
		// or boss action forced it. Anything else is cancelled in the else branch.
		if((arDestroy.length >= minChainLength
		|| isMonkey
		|| isDynamite
		|| isStole
		|| isBossAction)
		&& !dead)
		{
			clearPossibility();
			
			if(isMonkey)
			monkeyOnScreen--;
			
			// Only chains longer than 3 tiles give the match XP.
			if(arDestroy.length > 3)
			{
				xpWin = xpWin+matchXP;
			}
		
			//destroy all element
			for(int i = 0; i < arDestroy.length; i++)
			{
				bool dontDestroyIt = false;
				
				if(dead) {
					break;
				}
				nbItemDestroy++;

				Array dataOb = arDestroy[i] as Array;
				
				int xLine = System.Convert.ToInt32(dataOb[0]);
		    	int yLine = System.Convert.ToInt32(dataOb[1]);
		    
		    	// Cells already emptied, for example by an explosion earlier in the chain, are
		    	// skipped, but they still count in nbItemDestroy and still take their wait.
		    	if(!object.Equals((arMap[yLine] as Array)[xLine], 0))
		    	{
		         Array item = ((arMap[yLine] as Array)[xLine] as Array);
		         int typeCode = System.Convert.ToInt32(item[0]);
		         
		         GameObject ob = GameObject.FindWithTag(""+xLine+"_"+yLine);
		         
		         if(isChainCombo)
		         bananaRain(1,new Vector2(ob.transform.position.x, ob.transform.position.y), true);
		         
		         //item element
		         if(typeCode < 10)
		         {
						// The second item of arItem is the shape and the first is the color; the
						// key is "shape_color".
						Array arItem = itemConversion(item);
						 
						string destroyedItem = arItem[1]+"_"+arItem[0];
						
						//condition
						updateCondition(destroyedItem, new Vector2(ob.transform.position.x, ob.transform.position.y));
						
						//save nb item destroy
						int nbDestroy = System.Convert.ToInt32(itemInChain[destroyedItem]);
						nbDestroy++;
				        itemInChain[destroyedItem] = nbDestroy;
				        
						//for objectif
						if(!hashDestroyedItemShape.Contains(arItem[1]))
						{
							hashDestroyedItemShape.Add(arItem[1], 1);
						}
						else
						{
							int cHash = System.Convert.ToInt32(hashDestroyedItemShape[arItem[1]]);
							cHash++;
							hashDestroyedItemShape[arItem[1]] = cHash;
						}
						
		        		if(!hashDestroyedItemColor.Contains(arItem[0]))
		        		{
		        			hashDestroyedItemColor.Add(arItem[0], 1);
		        		}
		        		else
		        		{
		        			int cHashColor = System.Convert.ToInt32(hashDestroyedItemColor[arItem[0]]);
		        			cHashColor++;
		        			hashDestroyedItemColor[arItem[0]] = cHashColor;
		        			
		        		}
		        		scoreForThisTurn += main.elementScore;
		         }
		         else if(typeCode == 10)
		         {
		            //delete monkey in monkeyInGrid
					for(int j = 0; j < monkeyInGrid.length; j++)
					{
						// Monkeys are matched by position. With the spray on but cheese disabled,
						// the monkey survives, plays animation 4 and keeps its cell.
						Array currentMonkey = monkeyInGrid[j] as Array;
						
						if(object.Equals(xLine, currentMonkey[0]) && object.Equals(yLine, currentMonkey[1]))
						{
							//if spray
							if(isSpray)
							{
								if(!cheeseDisable)
								{
									nbMonkeyInChain++;
									monkeyOnScreen--;
									totalMonkeyKill++;
									if(monkeyOnScreen < 0)
									monkeyOnScreen = 0;

									monkeyInGrid.Splice(j,1);
									
								}
								else
								{
									dontDestroyIt = true;
									ob.BroadcastMessage("setAnimation", 4);
								}
							}
							else
							{

								monkeyOnScreen--;
								totalMonkeyKill++;
								if(monkeyOnScreen < 0)
								monkeyOnScreen = 0;
		
								monkeyInGrid.Splice(j,1);
								
							}
							
							// The monkey bonus grows with total kills: at 4 kills it is 2 ×
							// monkeyPoint, and below 2 kills the floor of 1 applies.
							float incScoreMonkey = totalMonkeyKill/2;
							if(incScoreMonkey < 1)
							incScoreMonkey = 1;
							
							//si all monkey pas killed
							if(!isAllMonkeyKill)
							{
								scoreForThisTurn = (int)(scoreForThisTurn + Mathf.Floor(monkeyPoint*incScoreMonkey));
								xpWin += monkeyXP;
							}
						}
					}
		         }
		         else if(typeCode == 11)
		         {
		         	bunchOnScreen--;
		         	wildlootOnChain = true;
		         	if(isDynamite)
		         	bonusDestroyWithDynamite = true;
		         }
		         else if(typeCode == 12)
		         {
		         	// Dynamite plays its explosion 10 units further along z and destroys the tiles
		         	// around it, unless dynamite is disabled.
		         	if(!dinamyteDisable)
		         	{
		         	Vector3 posShinyEffect = ob.transform.position;
	                posShinyEffect.z += 10;
	                GameObject shinyEffect = Instantiate (explosion, posShinyEffect, Quaternion.identity) as GameObject;
	                explodeAround(xLine, yLine);
		         	}
		         }
		         else if(typeCode == 13)
		         {
		         	sprayOnScreen--;
		         	cheeseOnChain = true;
		         	if(isDynamite)
		         	bonusDestroyWithDynamite = true;
		         }
		         
		         // The map cell is emptied. The tile turns into banana loot, or dies outright when
		         // it is a monkey or when a boss action destroyed it.
		         if(!dontDestroyIt) {
		         //block map
		         (arMap[yLine] as Array)[xLine] = 0;
		             
		         if(ob)
		         {
		         	if(isBossAction)
		         	fx_bossAttack(ob.transform.position);
		         	
		         	if(typeCode != 10 && !isBossAction)
		         	ob.SendMessage("transformInBanana", "Items"+prefixResolution+"/bananaloot");
		         	else
		         	ob.SendMessage("die");
		         }
		         }
		    	}
		    	
		    	// The 0.04 s pause per tile makes the chain pop one tile after another.
		    	yield return new WaitForSeconds(0.04f);
		    	
			}
			
			// A new longest chain is saved under "longestline" and reported, outside tutorials and
			// pirate rounds.
			if(nbItemDestroy >= minChainLength && !modeTutorial && nbItemDestroy > PlayerPrefs.GetInt("longestline") && !pirateHere)
            {
                PlayerPrefs.SetInt("longestline", nbItemDestroy);
                StartCoroutine(HFmanager.reportLine(nbItemDestroy));
            }
			
			//toute la grille a ete detruite!!
			if(nbItemDestroy >= heightMap*widthMap)
			{
				// Since skipped cells also count, this fires when the chain covered as many cells
				// as the grid holds.
				allCleared++;
				
				if(boatGoBack)
				currentPirateTurn++;
				
				if(hashDestroyedItemColor.Count >= 3)
				hashDestroyedItemColor.Clear();
				
				yield return StartCoroutine("launchBalloon");
				
				yield return new WaitForSeconds(2.0f);
			}
			
			//regarder si pas de match
			if(nbItemDestroy < 10
			&& !isMonkey
			&& !modeTutorial
			)
			{
				// In the first three levels, a short chain makes the help bubble appear.
				if(nameLevel == "lvl1" || nameLevel == "lvl2" || nameLevel == "lvl3")
				StartCoroutine(main.showBulleAide());
			}
			
			if(pirateHere && !isBossAction)
			updateRewardItem();
			
			if(hashDestroyedItemShape.Contains("diamond"))
			{
				int nbInHashDiamond = System.Convert.ToInt32(hashDestroyedItemShape["diamond"]);
				if(nbInHashDiamond >= 5)
				hashDestroyedItemShape.Clear();
			}
			if(hashDestroyedItemShape.Contains("coconut"))
			{
				int nbInHashCoconut = System.Convert.ToInt32(hashDestroyedItemShape["coconut"]);
				if(nbInHashCoconut >= 6)
				hashDestroyedItemShape.Clear();
			}
			
			if(!dead)
			{
				// fallDown is started without being awaited, so arDestroy is cleared while the
				// tiles are still falling.
				yield return new WaitForEndOfFrame();
				
				StartCoroutine(fallDown());
			}
		}
		else
		{
			// A chain too short to destroy is dropped and input is given back.
			clearPossibility();
			playSound("connectCancel");
			move = true;
		}
		
		arDestroy.Clear();
	}
	
//===================================================================================
//NO MORE MOVE ?
//
//===================================================================================
	public virtual IEnumerator noMoreMove()
	{
		// A move exists when a non-monkey tile has a linkable neighbour, which in turn has a
		// linkable neighbour other than the first tile, giving a path of three tiles.
		bool possible = false;
		
		for(int i = 0; i < heightMap; i++)
		{
			for(int j = 0; j < widthMap; j++)
			{
				//banana
				if(!object.Equals((arMap[i] as Array)[j], 0)
				   && !object.Equals(((arMap[i] as Array)[j] as Array)[0], 10))
				{
				// After checkAround, each arPossibility entry's first item is read as a neighbour
				// position. The list is copied and cleared so the second-level check can refill
				// it.
				yield return StartCoroutine(checkAround(new Vector2(j,i), false));
				//check pos
				if(arPossibility.length > 0)
				{
					Array arPossible = new Array();
					
					for(int z = 0; z < arPossibility.length; z++)
					{
						arPossible.Push(arPossibility[z]);
					}
					
					arPossibility.Clear();
					
					for(int k = 0; k < arPossible.length; k++)
					{
						Array arDataItem = arPossible[k] as Array;
						Vector2 vItem = (Vector2)arDataItem[0];
						
						yield return StartCoroutine(checkAround(vItem, false));
						
						if(arPossibility.length > 0)
						{
							for(int l = 0; l < arPossibility.length; l++)
							{
								Array arDataItem2 = arPossibility[l] as Array;
								Vector2 vItem2 = (Vector2)arDataItem2[0];
								
								if(vItem2.x != j || vItem2.y != i)
								{
									// Setting i, j and k to their limits ends all three loops once
									// one path has been found.
									i = heightMap;
									j = widthMap;
									k = arPossible.length;
									possible = true;
									break;
								}
							}
						}
					}
				}
				
				}//end if banana
			}
			
			// The result is rewritten after every row, so the last row decides. A found path sets
			// i to heightMap, which leads to true.
			if(!possible && i == heightMap-1)
			movePossible = false;
			else
			movePossible = true;
		}
	}
	
	//===================================================================================
	//ADD FUNCTION IN ARRAY TO PROCESS
	//
	//===================================================================================
	public virtual void objectToDestroy(Array ar)
	{
		// The last tile joins the chain, and input is locked while destroyItem runs.
		move = false;
		
		arDestroy.Push(ar);
		
		StartCoroutine(destroyItem());
	}
	
	//===================================================================================
	//ADD MONKEY IN LA FUNCTION
	//
	//===================================================================================
	public virtual void monkeyToDestroy(Array ar)
	{
		// A tapped monkey is destroyed on its own. In tutorials it is not counted, and
		// mainScript's clearAction runs instead of destroyItem.
		move = false;
		arDestroy.Push(ar);
		isMonkey = true;
		
		if(!modeTutorial)
		{
			nbMonkeyKillInGame++;
			StartCoroutine(destroyItem());
		}
		else
		StartCoroutine(main.clearAction());
	}
	
	//===================================================================================
	//ADD ITEM IN THE CHAIN
	//
	//===================================================================================
	public virtual int itemToDestroy(Array ar)
	{
		// The tile joins the chain; the count is what mainScript keeps as its banana stack.
		arDestroy.Push(ar);
		nbItemInChain++;
		// A dynamite goes off alone: its chain is destroyed whatever its length, without a turn.
		if(object.Equals(((arMap[System.Convert.ToInt32(ar[1])] as Array)[System.Convert.ToInt32(ar[0])] as Array)[0], 12))
		isDynamite = true;
		
		playSound("connect");
		
		// The new chain length is returned to the caller.
		return nbItemInChain;
	}
	
	//===================================================================================
	//IS THIS TILE IN THE CHAIN ?
	//
	//===================================================================================
	public virtual bool checkIfInDestroyList(int x, int y)
	{
		return checkIfInDestroyListWithID(x, y) >= 0;
	}
	
	// Its place in the chain, from 0 for the first tile; -1 when it is not in it.
	public virtual int checkIfInDestroyListWithID(int x, int y)
	{
		// A linear scan that returns the first match.
		for(int i = 0; i < arDestroy.length; i++)
		{
			Array dataOb = arDestroy[i] as Array;
			if(System.Convert.ToInt32(dataOb[0]) == x && System.Convert.ToInt32(dataOb[1]) == y)
			return i;
		}
		return -1;
	}
	
	//===================================================================================
	//STEP BACK
	//
	//===================================================================================
	public virtual bool checkIfLastDestroy(int x, int y)
	{
		// Only the tile before the last one steps back: the last tile leaves the chain.
		if(checkIfInDestroyListWithID(x, y) != arDestroy.length-2)
		return false;
		
		// With 4 tiles (ids 0–3) and the finger back on id 2, tile 3 leaves the chain and
		// nbItemInChain becomes 3.
		arDestroy.RemoveAt(arDestroy.length-1);
		nbItemInChain--;
		
		playSound("connectBack");
		
		return true;
	}
	
	//===================================================================================
	//FAST BACK: CUT THE CHAIN BACK TO ONE OF ITS TILES
	//
	//===================================================================================
	public virtual int updateArDestroy(int id)
	{
		// The tiles after id leave the chain with their line segments; a segment is named after
		// the place of the tile it ends on. Returns the banana bunches that left with them.
		int nbBunch = 0;
		
		// With 5 tiles and id 1, tiles 4, 3 and 2 are popped, segments lineRenderer4, 3 and 2 are
		// destroyed, and nbItemInChain becomes 2.
		while(arDestroy.length > id+1)
		{
			Array dataOb = arDestroy.Pop() as Array;
			GameObject ob = GameObject.FindWithTag(dataOb[0]+"_"+dataOb[1]);
			// A popped tile holding a bananaGain child counts as one bunch lost.
			if(ob.transform.Find("bananaGain"))
			nbBunch++;
			
			Destroy(GameObject.Find("lineRenderer"+arDestroy.length));
		}
		nbItemInChain = arDestroy.length;
		
		playSound("connectBack");
		
		return nbBunch;
	}
	
	// The segments after the tile id, which a fast back to it would cut, for mainScript to blink.
	public virtual void fadeLine(int id)
	{
		// With id 1 and 5 tiles, segments 2, 3 and 4 are added to the blinking list.
		for(int i = id+1; i < nbItemInChain; i++)
		main.lineFaded.Push(GameObject.Find("lineRenderer"+i));
	}
	
	// The finger moved to another earlier tile: the blinking segments are those after it now.
	public virtual IEnumerator updateFadeLine(int id)
	{
		// The old list is cleared first, so segments that are no longer past the tile stop
		// blinking.
		main.clearFadeLine();
		fadeLine(id);
		yield break;
	}
	
	//===================================================================================
	//WHOLE GRID CLEARED
	//
	//===================================================================================
	public virtual IEnumerator launchBalloon()
	{
		// A balloon rises across the screen.
		GameObject obBalloon = Instantiate(balloon, new Vector3(0.5f, -0.2f, 1500), Quaternion.identity) as GameObject;
		// The balloon rises from y -0.2 to 1.2 in 1.5 s and is destroyed once the same time has
		// passed.
		iTween.MoveTo(obBalloon, iTween.Hash("y", 1.2f, "easeType", "linear", "time", 1.5f));
		
		yield return new WaitForSeconds(1.5f);
		
		Destroy(obBalloon);
	}
	
	//===================================================================================
	//BANANA RAIN
	//
	//===================================================================================
	public virtual void bananaRain(int nb, Vector2 pos, bool fly)
	{
		// nb bananas for this turn, paid with the score; fly sends one from pos to the counter.
		bananaForThisTurn += nb;
		
		if(fly)
		{
			// The flying banana is placed at z 150 and sent toward the banana counter's position.
			GameObject obBanana = Instantiate(main.bananaGiven, new Vector3(pos.x, pos.y, 150), Quaternion.identity) as GameObject;
			obBanana.SendMessage("move", main.UIbanana.transform.position);
		}
	}
	
	//===================================================================================
	//PIRATE REWARD
	//
	//===================================================================================
	public virtual void updateRewardItem()
	{
		// Pirate rounds (pirateHere, arReward) are never started: nothing calls setPirateHere.
	}
}
