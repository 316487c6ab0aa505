/*
 * Builds the playable grid from the level map inside a shared "gameContainer" object and then
 * starts play, or restarts a boss level. InitGame runs as a coroutine: it goes through arMap row
 * by row, turns each entry into a typed tile with itemConversion, gives monkey, bunch, dynamite,
 * spray and bonus tiles their own child setup, and places each tile in the container. It then
 * calls updateHashGridObject and sets the move, launchable, startTime and tutorial state.
 * bossRestart reuses that closing logic after moving the level info and boss fade out of the way.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;
using UnityScript.Lang;

public partial class mapGenerator : MonoBehaviour
{

    //init gameGridGenerator prefab
    public System.Collections.IEnumerator InitGame()
    {

        // The container is reused if one already exists, so calling this again adds tiles to the
        // same parent.
        if(!GameObject.Find("gameContainer")){
			gameContainer = new GameObject();
			gameContainer.name = "gameContainer";
		} else {
			gameContainer = GameObject.Find("gameContainer");
		}
		
		Vector3 containerPosition = gameContainer.transform.position;
		// Centres the grid horizontally in the 0..1 GUI viewport: with widthMap 8 and
		// spacingElementX 0.1, x = (1 - 0.8) / 2 = 0.1, so the tiles span 0.1 to 0.9.
		containerPosition.x = (1-widthMap * spacingElementX)/2;
		gameContainer.transform.position = containerPosition;
		// Transform.position returns a copy, so each axis change is read, edited and written back.
		containerPosition = gameContainer.transform.position;
		containerPosition.y = 0.23f; // aller poru le petit decalef u conteneur
		gameContainer.transform.position = containerPosition;

        for (var y = 0; y < heightMap; y++)
        {
            for (var x = 0; x < widthMap; x++)
            {
				// arMap is indexed row first: arMap[y] is a row and [x] is the raw id array for
				// that cell.
				Array itemID = (Array)(arMap[y] as Array)[x];
				Array itemConv = itemConversion(itemID);
				// In itemConversion's result, slot 0 is the type string, slot 1 is the variant and
				// slot 2 is compared with 1 to mark a bonus tile.
				string itemType = itemConv[0] as string;
				
                float spawnX = spacingElementX / 2 + (spacingElementX * x);
                float spawnY = (spacingElementY / 2) + (spacingElementY * y);
                string nameObjectToInstantiate = null;
                
                if(itemType == "monkey")
                {
                	//play monkey laugh 
           			playSound("monkeyLaugh");
        			
                	nameObjectToInstantiate = "prefabs/monkey"+itemConv[1];
                	monkeyInGrid.Push(new Array(x,y,0));
                	
                }
                else if(itemType == "bananabunch")
                {
                 	nameObjectToInstantiate = itemConv[0]+"";
				}
				
				else if(itemType == "dynamite" || itemType == "spray")
                {
                 	nameObjectToInstantiate = itemConv[0]+"";
				}
                else
                {
                	// Plain tiles are keyed as variant, underscore, type, and that key reads the
                	// texture from obElement.
                	nameObjectToInstantiate = itemConv[1]+"_"+itemConv[0];
				}
				
				//preload elements
				Texture2D textureElement = null;
				GameObject accessMonkey = null;
				
				if(itemType != "monkey")
                {
				 	// Non-monkey tiles read their texture from obElement by the built name.
				 	textureElement = (Texture2D)obElement[nameObjectToInstantiate];
				 } else {
               		// Monkey types start at 1, so type 1 takes the first entry of monkeyItem.
               		accessMonkey = monkeyItem[(int)itemConv[1] - 1];
                 }
				//create plank
				GameObject plank = (GameObject)Instantiate(element, new Vector3(1000,1000,0), Quaternion.identity);
				// Only plain tiles receive setMyObject. whoIam, which gets both the converted and
				// the raw ids, is sent only when the fall animation is on.
				if(itemType != "monkey" && itemType != "bananabunch" && itemType != "dynamite" && itemType != "spray" ){
				 	plank.SendMessage("setMyObject",itemConv[1]);
					
          if(animateGridFall){
						Array data = new Array(itemConv[0],itemConv[1],itemID[0],itemID[1]);
						plank.SendMessage("whoIam",data);
          }
         
				}
				
				
				// Naming and tagging each tile "x_y" (cell 3,5 becomes "3_5") lets other code find
				// a tile by its coordinates.
				plank.name = x+"_"+y;
				plank.tag = x+"_"+y;
				
				//test if monkeyfruit
				if(itemType == "monkey" || itemType == "bananabunch")
                {
                	
					//setup blink monkey if monkeyfruit
					if(itemType == "monkey")
					{
						// The monkey tile's own texture is made fully transparent; the monkey
						// prefab added below as a child does the drawing.
						Color plankColor = plank.guiTexture.color;
						plankColor.a=0;
						plank.guiTexture.color = plankColor;
						monkeyOnScreen++;
						
						//set need in blink monkey set by constantmechante
						// Every monkey placed by this grid needs exactly one item.
						plank.SendMessage("setNeeded",1); //Stock la needed
					
					}
					else{
					
						bunchOnScreen++; // compteur de bunch
					
					}
					
					//add mask plank, fruit and mini mask
					foreach (Transform child in plank.transform) {
						// Each special type renames the prefab's "plank" child so it can later be
						// found by role, and clears or hides its texture.
						if(child.name == "plank")
						{
							//if monkeyfruit banana remove texture child regain banana
							if(itemType == "bananabunch")
							{
							 	child.name = "bananaGain";
							 	child.guiTexture.texture = null;
							} else if(itemType == "monkey") {
							 	child.name = "monkey";
							 	child.guiTexture.enabled = false;
							}
							
						}
					} 
				}
				else if(itemType == "dynamite") //cas particulier animation action
				{
				
					foreach (Transform child in plank.transform) {
						if(child.name == "plank")
						{
							child.name = "dynamite";
							child.guiTexture.texture = null;
						}
						
					} 
					// END CASE DYNAMITE
				}
				else if(itemType == "spray") //cas particulier animation action
				{
				
					var initPosSpray = new Vector3(1000,1000,1);
					
					GameObject sprayEffect = (GameObject) Instantiate(Resources.Load("prefabs/shiny_spray", typeof(GameObject)), initPosSpray , Quaternion.identity);
					sprayEffect.transform.parent = plank.transform;
					
					Vector3 sprayPosition = sprayEffect.transform.localPosition;
					// After parenting, the local x and y are zeroed so the spray effect sits on
					// the tile centre; its local z is kept.
					sprayPosition.x = 0;
					sprayEffect.transform.localPosition = sprayPosition;
					sprayPosition = sprayEffect.transform.localPosition;
					sprayPosition.y = 0;
					sprayEffect.transform.localPosition = sprayPosition;
					
					foreach (Transform child in plank.transform) {
						if(child.name == "plank")
						{
							child.name = "spray";
							child.guiTexture.texture = null;
						}
						
					} 
					// END CASE SPRAY
				}
				else if(Boo.Lang.Runtime.RuntimeServices.EqualityOperator(itemConv[2], 1)) //cas particulier patterru
				{
                
                	var initPosEffect = plank.transform.position;
                	// The bonus effect starts at the tile's position shifted 10 units in z before
                	// being parented to the tile.
                	initPosEffect.z +=10;
                	
					GameObject bonusEffect = (GameObject) Instantiate(Resources.Load("prefabs/bonusEffect", typeof(GameObject)), initPosEffect, Quaternion.identity);
					bonusEffect.transform.parent = plank.transform;
					
					foreach (Transform child in plank.transform) {
						if(child.name == "plank")
						{
							GUITexture guiT = child.guiTexture;
							// Setting a component's name renames its GameObject, so this child
							// becomes "bonus".
							guiT.name = "bonus";
							guiT.texture = null;
						}
						
					} 
                } else {
                	foreach (Transform child in plank.transform) {
						if(child.name == "plank")
						{
							child.guiTexture.texture = null;
						}
						
					}
				
				}
				
				// The tile is parented before it is positioned, so spawnX and spawnY below are
				// local to the centred container.
				plank.transform.parent = gameContainer.transform;
				
				//add texture fruit
				if(itemType != "monkey")
                {
					// Non-monkey tiles show their texture at half alpha.
					plank.guiTexture.texture = textureElement;
					Color fruitColor = plank.guiTexture.color;
					fruitColor.a = 0.5f;
					plank.guiTexture.color = fruitColor;
				} else {
					var blinkPosInit = plank.transform.position;
                    GameObject instantiatedItem = (GameObject) Instantiate(accessMonkey, blinkPosInit, Quaternion.identity);
                    instantiatedItem.transform.parent = plank.transform;
                    // The monkey prefab is placed at the tile's current position and told, along
                    // with its children, to play animation 3.
                    instantiatedItem.BroadcastMessage("setAnimation",3);
               }
				
				//update position
				Vector3 plankPosition = plank.transform.localPosition;
				// spawnX puts each tile at the centre of its column: spacing 0.1 and x = 2 give
				// 0.05 + 0.2 = 0.25.
				plankPosition.x = spawnX;
				plank.transform.localPosition = plankPosition;
				if(animateGridFall)
				{
					plankPosition = plank.transform.localPosition;
					plankPosition.y = 1.3f;
					plank.transform.localPosition = plankPosition;
					// Tiles drop from y 1.3 to their row over 0.3 s, and the 0.02 s wait per tile
					// staggers the drops: 80 tiles take about 1.6 s to all start falling.
					iTween.MoveTo(plank, iTween.Hash("y", spawnY,"easeType", "linear", "islocal", true , "time", 0.3f));
					yield return new WaitForSeconds(0.02f);
				} else {
					plankPosition = plank.transform.localPosition;
					plankPosition.y = spawnY;
					plank.transform.localPosition = plankPosition;
				}

            }
            

        }
        
        // The grid lookup is rebuilt only after every tile exists.
        updateHashGridObject();
        
 		//delay before letting play && bounce levelinfo
        if(!firstLaunchDone && typeLevel != "boss" && nameLevel != "lvl1" && nameLevel != "lvl2")
        {
			//fade out fade boss
			iTween.FadeTo(fadeBoss, iTween.Hash("alpha", 0.3f,"easeType", "linear","time", 0.2f));
			
			//move level name from top to down
			iTween.MoveTo(levelInfo, iTween.Hash("y", 0.5f,"easeType", "EaseOutBounce","time", 1));
			// The wait lets the level name's bounce play before input is enabled.
			yield return new WaitForSeconds(0.5f);
			
			//premier lancement
		    firstLaunchDone = true;
		    move = true;
		    launchable = true;
		} 
		else { //bonus lvl and regain
		    startTime = Time.time;
		    
			if(modeTutorial && tutoPhase == 0) // phase de lecture
			{
				tutoLength = hashTutorial.Count;
				if(currentTutoName != "boss") StartCoroutine( tutorial("")); //phase tuto, disable all
			} 
			
			if(!modeTutorial)
			{
				// Once the grid has been built outside tutorial mode, later rebuilds always
				// animate the fall.
				animateGridFall = true;
				// On boss levels move is not set here.
				if(!allDisable && typeLevel != "boss")
				{
					move = true;
				}
			}
		}
		
		yield return null;
    }
	
	//re init boss lvl
	public IEnumerator bossRestart()
	{
		
		move = false;
		// Any tween still running on levelInfo is stopped first so the upward move below is not
		// fought by an earlier one.
		iTween.Stop(levelInfo);
		
		
		iTween.FadeTo(fadeBoss, iTween.Hash("alpha", 0,"easeType", "linear","time", 0.2f));
		
		iTween.MoveTo(levelInfo, iTween.Hash("y", 1.5f,"easeType", "linear","time", 0.3f));
		// The 0.3 s wait matches the tween time, so the following state changes happen after
		// levelInfo has left.
		yield return new WaitForSeconds(0.3f);
		
		startTime = Time.time;
		
		if(modeTutorial && tutoPhase == 0) // phase de lecture
		{
			tutoLength = hashTutorial.Count;
			if(currentTutoName != "boss") StartCoroutine( tutorial("")); //phase tuto
		} 
		
		if(!modeTutorial)
		{
			animateGridFall = true;
			if(!allDisable && typeLevel != "boss")
			{
				move = true;
			}
		}
		// Unlike the first-launch path of InitGame, a boss restart leaves launchable false.
		launchable = false;
		
		yield return null;
	}
}
