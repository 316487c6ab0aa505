/*
 * Finds which grid neighbours of a tile may extend a chain, highlights them, and later restores
 * them; it also plays sounds by name, sets the difficulty step and runs the tutorial phases.
 * checkAround fills the shared arPossibility list with [position, item] pairs. checkIfPossible
 * searches that list, and clearPossibility undoes its highlight and empties it. Tiles are found
 * through tags of the form "x_y". For the tutorial, tutorial() shows one phase. tutoNextStep tears
 * that phase down, advances tutoPhase and starts tutorial() again until tutoLength is reached,
 * keeping allDisable and move set so input stays blocked between phases.
 */
using UnityEngine;
using UnityScript.Lang;
using System.Collections;
using System.Collections.Generic;

public partial class mapGenerator : MonoBehaviour
{
	/// <summary>
	/// Rebuilds arPossibility from the neighbours of cell c, in the order SW, SE, S, W, E, NW, NE,
	/// N. Cells are read as arMap[y][x], so row y-1 is the one called S here. With animation true,
	/// the old candidates get their normal textures back before the search and the new ones get
	/// light textures after it. With false, the list is only emptied and no tile changes look.
	/// </summary>
	public virtual IEnumerator checkAround(Vector2 c, bool animation){
		// Yields until the end of the current frame, so the search reads arMap as it stands after
		// this frame's updates.
		yield return new WaitForEndOfFrame();

		// Only the animated path restores the previous candidates' textures. The plain path drops
		// the entries, so any light textures they showed are left as they are.
		if(animation)
			yield return StartCoroutine("clearPossibility");
		else
			arPossibility.Clear();




		// A cell holding 0 is empty. The method stops with arPossibility already cleared, so
		// checkIfPossible answers false for every cell.
		if(object.Equals((arMap[(int)c.y] as Array)[(int)c.x], 0))
			yield break;

		var item = (arMap[(int)c.y] as Array)[(int)c.x] as Array;
		// Slot 0 of the converted item is the name compared against monkey, bananabunch, spray and
		// dynamite; slot 1 is the second attribute, compared when shapeOrColor is 1 or 2.
		var arItem=itemConversion(item);



		// SW
		if(c.y>0){
			// Every neighbour read is guarded against the grid edges. On a corner tile, for
			// example (0,0), only E, N and NE are tested.
			if(c.x>0){
				var DLitem = (arMap[(int)(c.y-1)] as Array)[(int)(c.x-1)] as Array;
				var arDLitem=itemConversion(DLitem);
				// A neighbour qualifies when any one of these holds: slot 0 matches and
				// shapeOrColor is 0 or 2; slot 1 matches and shapeOrColor is 1 or 2; isSpray is
				// set and either tile is a monkey; the neighbour is a bananabunch or spray; or the
				// centre is a bananabunch or spray and the neighbour is neither a monkey nor
				// dynamite. With shapeOrColor 2, a match in either slot is enough. The seven other
				// directions repeat this test.
				if((object.Equals(arDLitem[0], arItem[0]) && (shapeOrColor==0 || shapeOrColor==2))
					|| (object.Equals(arDLitem[1], arItem[1]) && (shapeOrColor==1 || shapeOrColor==2))
					|| (object.Equals(arItem[0], "monkey") && isSpray
					||(object.Equals(arDLitem[0], "monkey") && isSpray)
					||(object.Equals(arDLitem[0], "bananabunch")||object.Equals(arDLitem[0], "spray"))
					||(object.Equals(arItem[0], "bananabunch") && !object.Equals(arDLitem[0], "monkey") && !object.Equals(arDLitem[0], "dynamite"))
					||(object.Equals(arItem[0], "spray") && !object.Equals(arDLitem[0], "monkey") && !object.Equals(arDLitem[0], "dynamite")))){
					// The neighbour is pushed only if checkIfInDestroyList returns false for it.
					// That call takes x first, then y.
					if(!checkIfInDestroyList((int)(c.x-1), (int)(c.y-1)))
						arPossibility.Push(new Array(new Vector2(c.x-1, c.y-1), arDLitem));
				}
			}
			// widthMap-1 is the last column, so the SE read needs x+1 to stay inside it.
			if(c.x<widthMap-1){
				var DRitem = (arMap[(int)(c.y-1)] as Array)[(int)(c.x+1)] as Array;
				var arDRitem=itemConversion(DRitem);
				if((object.Equals(arDRitem[0], arItem[0]) && (shapeOrColor==0 || shapeOrColor==2))
					|| (object.Equals(arDRitem[1], arItem[1]) && (shapeOrColor==1 || shapeOrColor==2))
					|| (object.Equals(arItem[0], "monkey") && isSpray
					||(object.Equals(arDRitem[0], "monkey") && isSpray)
					||(object.Equals(arDRitem[0], "bananabunch")||object.Equals(arDRitem[0], "spray"))
					||(object.Equals(arItem[0], "bananabunch") && !object.Equals(arDRitem[0], "monkey") && !object.Equals(arDRitem[0], "dynamite"))
					||(object.Equals(arItem[0], "spray") && !object.Equals(arDRitem[0], "monkey") && !object.Equals(arDRitem[0], "dynamite")))){
					if(!checkIfInDestroyList((int)(c.x+1), (int)(c.y-1)))
						arPossibility.Push(new Array(new Vector2(c.x+1, c.y-1), arDRitem));
				}
			}
			// S
			var Ditem = (arMap[(int)(c.y-1)] as Array)[(int)c.x] as Array;
			var arDitem=itemConversion(Ditem);
			// Same test for the tile directly below. Only the row guard applies, since the column
			// is x itself.
			if((object.Equals(arDitem[0], arItem[0]) && (shapeOrColor==0 || shapeOrColor==2))
				|| (object.Equals(arDitem[1], arItem[1]) && (shapeOrColor==1 || shapeOrColor==2))
				|| (object.Equals(arItem[0], "monkey") && isSpray
				||(object.Equals(arDitem[0], "monkey") && isSpray)
				||(object.Equals(arDitem[0], "bananabunch")||object.Equals(arDitem[0], "spray"))
				||(object.Equals(arItem[0], "bananabunch") && !object.Equals(arDitem[0], "monkey") && !object.Equals(arDitem[0], "dynamite"))
				||(object.Equals(arItem[0], "spray") && !object.Equals(arDitem[0], "monkey") && !object.Equals(arDitem[0], "dynamite")))){
				if(!checkIfInDestroyList((int)c.x, (int)(c.y-1)))
					arPossibility.Push(new Array(new Vector2(c.x, c.y-1), arDitem));
			}
		}


		// W
		if(c.x>0){
			var Litem = (arMap[(int)c.y] as Array)[(int)(c.x-1)] as Array;
			var arLitem=itemConversion(Litem);
			// W and E share the centre's row, so they need only the column guards.
			if((object.Equals(arLitem[0], arItem[0]) && (shapeOrColor==0 || shapeOrColor==2))
				|| (object.Equals(arLitem[1], arItem[1]) && (shapeOrColor==1 || shapeOrColor==2))
				|| (object.Equals(arItem[0], "monkey") && isSpray
				||(object.Equals(arLitem[0], "monkey") && isSpray)
				||(object.Equals(arLitem[0], "bananabunch")||object.Equals(arLitem[0], "spray"))
				||(object.Equals(arItem[0], "bananabunch") && !object.Equals(arLitem[0], "monkey") && !object.Equals(arLitem[0], "dynamite"))
				||(object.Equals(arItem[0], "spray") && !object.Equals(arLitem[0], "monkey") && !object.Equals(arLitem[0], "dynamite")))){
				if(!checkIfInDestroyList((int)(c.x-1), (int)c.y))
					arPossibility.Push(new Array(new Vector2(c.x-1, c.y), arLitem));
			}
		}

		// E
		if(c.x<widthMap-1){
			var Ritem = (arMap[(int)c.y] as Array)[(int)(c.x+1)] as Array;
			var arRitem=itemConversion(Ritem);
			// E mirrors W, with the column bound being widthMap-1.
			if((object.Equals(arRitem[0], arItem[0]) && (shapeOrColor==0 || shapeOrColor==2))
				|| (object.Equals(arRitem[1], arItem[1]) && (shapeOrColor==1 || shapeOrColor==2))
				|| (object.Equals(arItem[0], "monkey") && isSpray
				||(object.Equals(arRitem[0], "monkey") && isSpray)
				||(object.Equals(arRitem[0], "bananabunch")||object.Equals(arRitem[0], "spray"))
				||(object.Equals(arItem[0], "bananabunch") && !object.Equals(arRitem[0], "monkey") && !object.Equals(arRitem[0], "dynamite"))
				||(object.Equals(arItem[0], "spray") && !object.Equals(arRitem[0], "monkey") && !object.Equals(arRitem[0], "dynamite")))){
				if(!checkIfInDestroyList((int)(c.x+1), (int)c.y))
					arPossibility.Push(new Array(new Vector2(c.x+1, c.y), arRitem));
			}
		}



		// NW
		if(c.y<heightMap-1){
			// heightMap-1 is the last row. The NW, NE and N tests need y+1 to exist.
			if(c.x>0){
				var ULitem = (arMap[(int)(c.y+1)] as Array)[(int)(c.x-1)] as Array;
				var arULitem=itemConversion(ULitem);
				// NW, NE and N read row y+1 and repeat the same seven-way test.
				if((object.Equals(arULitem[0], arItem[0]) && (shapeOrColor==0 || shapeOrColor==2))
					|| (object.Equals(arULitem[1], arItem[1]) && (shapeOrColor==1 || shapeOrColor==2))
					|| (object.Equals(arItem[0], "monkey") && isSpray
					||(object.Equals(arULitem[0], "monkey") && isSpray)
					||(object.Equals(arULitem[0], "bananabunch")||object.Equals(arULitem[0], "spray"))
					||(object.Equals(arItem[0], "bananabunch") && !object.Equals(arULitem[0], "monkey") && !object.Equals(arULitem[0], "dynamite"))
					||(object.Equals(arItem[0], "spray") && !object.Equals(arULitem[0], "monkey") && !object.Equals(arULitem[0], "dynamite")) )){
					if(!checkIfInDestroyList((int)(c.x-1), (int)(c.y+1)))
						arPossibility.Push(new Array(new Vector2(c.x-1, c.y+1), arULitem));
				}
			}
			if(c.x<widthMap-1){
				var URitem = (arMap[(int)(c.y+1)] as Array)[(int)(c.x+1)] as Array;
				var arURitem=itemConversion(URitem);
				if((object.Equals(arURitem[0], arItem[0]) && (shapeOrColor==0 || shapeOrColor==2))
					|| (object.Equals(arURitem[1], arItem[1]) && (shapeOrColor==1 || shapeOrColor==2))
					|| (object.Equals(arItem[0], "monkey") && isSpray

					||(object.Equals(arURitem[0], "monkey") && isSpray)
					||(object.Equals(arURitem[0], "bananabunch")||object.Equals(arURitem[0], "spray"))
					||(object.Equals(arItem[0], "bananabunch") && !object.Equals(arURitem[0], "monkey") && !object.Equals(arURitem[0], "dynamite"))
					||(object.Equals(arItem[0], "spray") && !object.Equals(arURitem[0], "monkey") && !object.Equals(arURitem[0], "dynamite")))){
					if(!checkIfInDestroyList((int)(c.x+1), (int)(c.y+1)))
						arPossibility.Push(new Array(new Vector2(c.x+1, c.y+1), arURitem));
				}
			}
			// N
			var Uitem = (arMap[(int)(c.y+1)] as Array)[(int)c.x] as Array;
			var arUitem=itemConversion(Uitem);
			if((object.Equals(arUitem[0], arItem[0]) && (shapeOrColor==0 || shapeOrColor==2))
				|| (object.Equals(arUitem[1], arItem[1]) && (shapeOrColor==1 || shapeOrColor==2))
				|| (object.Equals(arItem[0], "monkey") && isSpray
				||(object.Equals(arUitem[0], "monkey") && isSpray)
				||(object.Equals(arUitem[0], "bananabunch")||object.Equals(arUitem[0], "spray"))
				||(object.Equals(arItem[0], "bananabunch") && !object.Equals(arUitem[0], "monkey") && !object.Equals(arUitem[0], "dynamite"))
				||(object.Equals(arItem[0], "spray") && !object.Equals(arUitem[0], "monkey") && !object.Equals(arUitem[0], "dynamite")))){
				if(!checkIfInDestroyList((int)c.x, (int)(c.y+1)))
					arPossibility.Push(new Array(new Vector2(c.x, c.y+1), arUitem));
			}
		}




		// Highlight pass. A candidate at (3,2) is looked up by the tag "3_2": the float
		// coordinates are whole numbers, so they print without decimals. A candidate whose object
		// is not found keeps its entry but gets no visual change.
		if(animation){
			for (int i=0; i<arPossibility.length; i++) {
				var arDataItem=arPossibility[i] as Array;
				Vector2 v=(Vector2)arDataItem[0];
				var arLoad=arDataItem[1] as Array;

				var obPossible=GameObject.FindWithTag(v.x+"_"+v.y);
				if(obPossible != null){
					// Only tiles whose GUITexture alpha is above 0.4 bounce and turn light. Tiles
					// at or below that alpha stay in arPossibility unchanged.
					if(obPossible.guiTexture.color.a>0.4f){
						obPossible.SendMessage("yoyo");
						string strItemToLoad=null;
						// Texture key: a normal item with slot 0 "a" and slot 1 "b" gives
						// "b_a_light", while bananabunch, dynamite and spray give "name_light".
						// clearPossibility builds the same key without "_light" to restore the
						// tile.
						if(!object.Equals(arLoad[0], "bananabunch")
							&&!object.Equals(arLoad[0], "dynamite")
							&&!object.Equals(arLoad[0], "spray"))
							strItemToLoad=arLoad[1]+"_"+arLoad[0]+"_light";
						else
							strItemToLoad=arLoad[0]+"_light";
						var elementToLoad=obElement[strItemToLoad] as Texture2D;
						obPossible.guiTexture.texture=elementToLoad;
					}
				}
			}
		}
	}




	/// <summary>
	/// Undoes the highlight of every entry: each tile found by its "x_y" tag gets "init" and its
	/// normal texture back, then the list is emptied. It has to run before the list is rebuilt,
	/// because once the entries are gone their light textures can no longer be traced.
	/// </summary>
	public virtual void clearPossibility(){
		for (int i=0; i<arPossibility.length; i++) {


			var arDataItem=arPossibility[i] as Array;
			Vector2 v=(Vector2)arDataItem[0];
			var arLoad=arDataItem[1] as Array;

			var obPossible=GameObject.FindWithTag(v.x+"_"+v.y);
			if(obPossible != null){
				obPossible.SendMessage("init");
				string strItemToLoad=null;
				if(!object.Equals(arLoad[0], "bananabunch")
					&&!object.Equals(arLoad[0], "dynamite")
					&&!object.Equals(arLoad[0], "spray"))
					strItemToLoad=arLoad[1]+"_"+arLoad[0]+"";
				else
					strItemToLoad=arLoad[0]+"";
				var elementToLoad=obElement[strItemToLoad] as Texture2D;
				obPossible.guiTexture.texture=elementToLoad;
			}
		}




		// Clearing comes last so that the loop above can still read every entry it has to restore.
		arPossibility.Clear();
	}

	/// <summary>
	/// Linear search of arPossibility for an entry with the same x and y. It reflects only the
	/// latest checkAround, so after clearPossibility or an empty centre it returns false for every
	/// cell.
	/// </summary>
	public virtual bool checkIfPossible(Vector2 v){

		for (int i=0; i<arPossibility.length; i++) {
			var arDataItem=arPossibility[i] as Array;
			Vector2 vd=(Vector2)arDataItem[0];
			if(vd.x==v.x && vd.y==v.y)
				return true;
		}
		return false;
	}






	/// <summary>
	/// Clamps id to the last step: with nbStepDifficulty 5, an id of 7 becomes 4. colorID and
	/// typeID are then read from paramManager for that step and converted to int.
	/// </summary>
	public virtual void setDifficulty(int id){
		if(id>=paramManager.nbStepDifficulty)
			id=paramManager.nbStepDifficulty-1;
		colorID=System.Convert.ToInt32(paramManager.getColorDifficulty(id));
		typeID=System.Convert.ToInt32(paramManager.getTypeDifficulty(id));
	}

	/// <summary>
	/// Maps a sound name to a clip; names not listed play nothing. Every call first resets
	/// fxPlayer.pitch to 1, so only "connect" plays at a raised pitch.
	/// </summary>
	public virtual void playSound(string s){
		fxPlayer.pitch=1;
		switch(s){
			case "connect":
				// Pitch rises by 0.1 per item in the chain and stops at 2: 3 items give 1.3, and
				// 10 or more give 2.
				float step=1+(nbItemInChain*0.1f);
				if(step>2)step=2;
				fxPlayer.pitch=step;
				fxPlayer.PlayOneShot(soundFXlist[0]);
				break;
			case "connectBack":
				fxPlayer.PlayOneShot(soundFXlist[1]);
				break;
			case "connectCancel":
				fxPlayer.PlayOneShot(soundFXlist[2]);
				break;

			case "loseLife":
				fxPlayer.PlayOneShot(soundFXlist[3]);
				break;
			case "gameLose":
				fxPlayer.PlayOneShot(soundFXlist[4]);
				break;
			case "gameStart":
				fxPlayer.PlayOneShot(soundFXlist[5]);
				break;
			case "monkeyLaugh":
				// Integer Random.Range excludes its upper bound, so the index runs from 0 to
				// Length-1 and any clip in the list can play. Monkey sounds go through
				// monkeyPlayer, whose pitch this method never changes.
				int idL=UnityEngine.Random.Range(0,monkeySoundList.Length);
				monkeyPlayer.PlayOneShot(monkeySoundList[idL]);
				break;
			case "monkeyEat":
				int idL2=UnityEngine.Random.Range(0,monkeyEatList.Length);
				monkeyPlayer.PlayOneShot(monkeyEatList[idL2]);
				break;
			case "throw":
				fxPlayer.PlayOneShot(soundFXlist[6]);
				break;

			case "explosion":
				fxPlayer.pitch=1;
				fxPlayer.PlayOneShot(soundFXlist[7]);
				break;
			case "loadIn":
				fxPlayer.PlayOneShot(soundFXlist[8]);
				break;
			case "mediumGain":
				fxPlayer.PlayOneShot(soundFXlist[9]);
				break;
			case "trap":
				fxPlayer.PlayOneShot(soundFXlist[10]);
				break;
			case "gainLife":
				fxPlayer.PlayOneShot(soundFXlist[11]);
				break;
			case "warning":
				fxPlayer.PlayOneShot(soundFXlist[13]);
				break;
			case "click":
				fxPlayer.PlayOneShot(soundFXlist[14]);
				break;
			case "buy":
				fxPlayer.PlayOneShot(soundFXlist[15]);
				break;
			case "closePopup":
				fxPlayer.PlayOneShot(soundFXlist[16]);
				break;
			case "win":
				fxPlayer.PlayOneShot(soundFXlist[45]);
				break;
			case "ahoy":
				fxPlayer.PlayOneShot(soundFXlist[18]);
				break;
			case "blast_heart":
				fxPlayer.PlayOneShot(soundFXlist[19]);
				break;
			case "blast_paint1":
				fxPlayer.PlayOneShot(soundFXlist[20]);
				break;
			case "blast_paint2":
				fxPlayer.PlayOneShot(soundFXlist[21]);
				break;
			case "blast_paint3":
				fxPlayer.PlayOneShot(soundFXlist[22]);
				break;
			case "star":
				fxPlayer.PlayOneShot(soundFXlist[23]);
				break;
			case "gainFruit":
				fxPlayer.PlayOneShot(soundFXlist[24]);
				break;
			case "popupApparition":
				fxPlayer.PlayOneShot(soundFXlist[25]);
				break;
			case "cancelButton":
				fxPlayer.PlayOneShot(soundFXlist[26]);
				break;
			case "confirmButton":
				fxPlayer.PlayOneShot(soundFXlist[27]);
				break;
			case "touchScreen":
				fxPlayer.PlayOneShot(soundFXlist[28]);
				break;
			case "touchScreenApparition":
				fxPlayer.PlayOneShot(soundFXlist[29]);
				break;
			case "shuffle":
				fxPlayer.PlayOneShot(soundFXlist[30]);
				break;
			case "monkey_first":
				fxPlayer.PlayOneShot(soundFXlist[31]);
				break;
			case "monkey_morgan":
				fxPlayer.PlayOneShot(soundFXlist[32]);
				break;
			case "monkey_anne":
				fxPlayer.PlayOneShot(soundFXlist[33]);
				break;
			case "monkey_robert":
				fxPlayer.PlayOneShot(soundFXlist[34]);
				break;
			case "monkey_ivory":
				fxPlayer.PlayOneShot(soundFXlist[35]);
				break;
			case "monkey_white":
				fxPlayer.PlayOneShot(soundFXlist[36]);
				break;
			case "monkey_hector":
				fxPlayer.PlayOneShot(soundFXlist[37]);
				break;
			case "monkey_Omalley":
				fxPlayer.PlayOneShot(soundFXlist[38]);
				break;
			case "apparition_tutorial":
				fxPlayer.PlayOneShot(soundFXlist[39]);
				break;
			case "getCheese":
				fxPlayer.PlayOneShot(soundFXlist[40]);
				break;
			case "angry1":
				fxPlayer.PlayOneShot(soundFXlist[41]);
				break;
			case "angry2":
				fxPlayer.PlayOneShot(soundFXlist[42]);
				break;
			case "goldIn":
				fxPlayer.PlayOneShot(soundFXlist[43]);
				break;
			case "goldOut":
				fxPlayer.PlayOneShot(soundFXlist[44]);
				break;

		}
	}

	/// <summary>
	/// Ends the current tutorial phase and starts the next one. Input is blocked for the whole
	/// sequence. It comes back only in the two ending branches, or from tutorial() once the next
	/// phase is shown.
	/// </summary>
	public virtual IEnumerator tutoNextStep (){
		allDisable=true;
		move = false;
		iTween.Stop(tapToContinue);
		Vector3 posBtnTuto=tapToContinue.transform.position;
		// Moves tapToContinue to y 1.2, away from the 0.15 and 0.9 positions tutorial() uses. The
		// tween is stopped first so it cannot carry the button back.
		posBtnTuto.y=1.2f;
		tapToContinue.transform.position=posBtnTuto;

		var arrow=GameObject.Find("arrow");
		if(arrow)
			Destroy(arrow);
		// tutoPhase is raised before any check, so the branches below test the number of the phase
		// about to start.
		tutoPhase++;

		// Chain data, chain length and the banana total are reset so the next phase starts with no
		// chain.
		main.clearData();
		nbItemInChain = 0;
		main.totalBanana = 0;




		// When autoNextStep is 1 the bubble stays. Otherwise it slides back to its start position
		// (-0.2 or 1.15) and is destroyed after 0.5 s, which outlasts the 0.3 s tween.
		if(autoNextStep!=1)
			if(currentBubble){

				if(popupTutoPosition=="down")
					iTween.MoveTo(currentBubble, iTween.Hash( "y",-0.2f,"easeType", "easeOutSine","time",0.3f) );
				else if(popupTutoPosition=="up")
					iTween.MoveTo(currentBubble, iTween.Hash( "y",1.15f,"easeType", "easeOutSine","time",0.3f) );

				yield return new WaitForSeconds(0.5f);
				Destroy(currentBubble);
			}

		// Phase 4 of monkeyCheese ends the tutorial at once. Unlike the branch below, it does not
		// wait, reset tutoPhase, clear currentTutoName or change monkeyRepellent.
		if(tutoPhase==4 && currentTutoName=="monkeyCheese"){
			modeTutorial=false;
			move = true;
			allDisable=false;
			yield break;
		}

		// Past the last phase: with tutoLength 5, this runs when tutoPhase becomes 5. Play resumes
		// only after a 3 s wait that follows the startText init.
		if(tutoPhase>=tutoLength){


			if(currentTutoName=="blast")
				Destroy(pointiller);

			currentTutoName=string.Empty;

			modeTutorial=false;
			startText.gameObject.SendMessage("init");

			yield return new WaitForSeconds(3);

			monkeyRepellent = false;
			tutoPhase = 0;
			move = true;
			allDisable=false;
			yield break;
		}

		// arDestroy and monkeyInGrid are emptied before the next phase is built, then after 0.5 s
		// tutorial() runs again with the new tutoPhase.
		arDestroy.Clear();
		monkeyInGrid.Clear();
		yield return new WaitForSeconds(0.5f);

		StartCoroutine(tutorial(""));
	}

	// COROUTINE FOR THE TUTORIAL!!!
	public virtual IEnumerator tutorial(string t) {

		// The phase's settings come from hashTutorial["phase"+tutoPhase], so tutoPhase 2 reads
		// "phase2". The casts and the Split below expect mode, position and kill entries to be
		// present.
		yield return new WaitForEndOfFrame();

		// The phase's bubble slides in on its side with its text.
		currentTutoHash = (Hashtable)hashTutorial["phase"+tutoPhase];
		tutoMode = (string)currentTutoHash["mode"];
		popupTutoPosition = (string)currentTutoHash["position"];
		// kill is a comma list: "a,b" becomes {"a","b"}.
		tutoKillingList = ((string)currentTutoHash["kill"]).Split(',');
		playSound("apparition_tutorial");
		// The bubble starts off-screen, above at 1.15 for "up" and below at -0.2 for any other
		// position.
		currentBubble = Instantiate(Resources.Load("prefabs/bulle4", typeof(GameObject)), new Vector3(0.5f, popupTutoPosition == "up" ? 1.15f : -0.2f, 2009), Quaternion.identity) as GameObject;
		foreach(Transform child in currentBubble.transform){
			if(child.name == "texte")
				child.guiText.text = locaManager.textSplitter((string)currentTutoHash["texte"]);
			else if(child.name == "btClose")
				child.guiTexture.enabled = false;
		}
		// Slides in over 0.3 s, to 0.9 at the top or 0.12 at the bottom.
		iTween.MoveTo(currentBubble, iTween.Hash("y", popupTutoPosition == "up" ? 0.9f : 0.12f, "easeType", "easeOutSine", "time", 0.3f));

		// The chain to do: every other tile is dimmed, and a dimmed tile cannot be linked.
		if(tutoMode == "manuel"){
			// The commas make the test match whole names. With chain "1_2,3_4" the string
			// ",1_2,3_4," contains ",3_4,", but not ",3," for a tile named "3".
			string chain = ","+currentTutoHash["chain"]+",";
			foreach(Transform tile in gameContainer.transform)
				if(!chain.Contains(","+tile.name+","))
					tile.SendMessage("fadeMe", true);
		}
		// Input stays blocked for this 0.5 s, which outlasts the bubble's 0.3 s slide.
		yield return new WaitForSeconds(0.5f);

		// A text alone: a tap anywhere goes on (mainScript), as tapToContinue shows.
		if(tutoMode == "auto"){
			// tapToContinue goes to the side opposite the bubble: 0.15 when the bubble is at the
			// top, 0.9 when it is at the bottom.
			iTween.MoveTo(tapToContinue, iTween.Hash("y", popupTutoPosition == "up" ? 0.15f : 0.9f, "easeType", "easeOutSine", "time", 0.3f));
			main.tapPossible = true;
		}
		allDisable = false;
		move = true;

	}
	/// <summary>
	/// Starts tutoNextStep as a coroutine on this component, so a plain void call runs the whole
	/// sequence, waits included.
	/// </summary>
	public virtual void launchNextStep(){
		StartCoroutine(tutoNextStep());
	}




}
