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
	public virtual void pauseTime() {}
	public virtual void activePopupPause() {}
	public virtual IEnumerator closePopupPause() { yield break; }
	public virtual void hidePopupPause() {}
	public virtual void showPopupPause() {}
	public virtual void quitGame() {}
	public virtual IEnumerator showBoss() { yield break; }
	public virtual IEnumerator bossFaceAnimation() { yield break; }
	public virtual IEnumerator bossSpecialAttack() { yield break; }
}
