/*
 * Fills every grid cell that holds 0, row by row, and drops a new piece into each one; it is a
 * coroutine, so Unity must run it with StartCoroutine. For each cell it picks a colour and type
 * from a monkey drop, a banana bunch, a dynamite or cheese drop, a pirate reward, condition loot
 * or a random roll. It writes a three-slot array of colour, type and extra into arMap and updates
 * the on-screen counters. It then clones the element prefab, sets it up for its kind, parents it
 * to gameContainer and tweens it down into place.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang.Runtime;
using UnityScript.Lang;

public partial class mapGenerator : MonoBehaviour {

	private IEnumerator placeElements() {

		for(int y = 0; y < heightMap; y++) {

				for(int x = 0; x < widthMap; x++) {

					// Only cells holding 0 are filled. A filled cell gets no new piece and causes
					// no wait.
					if(RuntimeServices.EqualityOperator((arMap[y] as Array)[x], 0)) {
		
		int colorPower = 0;
		int typePower = 0;
		bool extra = false;
		string elementName = null;
		// The counters are clamped before this cell adds to them, so a negative value can't loosen
		// the limits checked below.
		if(monkeyOnScreen < 0) {monkeyOnScreen = 0;}
		if(bunchOnScreen < 0) {bunchOnScreen = 0;}
		if(sprayOnScreen < 0) {sprayOnScreen = 0;}
		if(dynamiteOnScreen < 0) {dynamiteOnScreen = 0;}
		
		string drop = dropRate();
		
		if(drop == "monkey" && y > 2 && !monkeyRepellent && currentBlastInAction != "cheese_blast") {
			colorPower = 10;
			// Random.Range with ints excludes the maximum, so this gives 1 or 2. Mapping 2 to 4
			// makes monkeys type 1 or 4. Their cell is written here and, unlike other pieces, is
			// never pushed to addedElements.
			typePower = Random.Range(1, 3);
			if(typePower == 2) {typePower = 4;}
			Array cell = new Array(3);
			(arMap[y] as Array)[x] = cell;
			cell[0] = colorPower;
			cell[1] = typePower;
			cell[2] = 0;
			monkeyOnScreen++;
		} else {

			// This gives a value from 0 to 3, so the collectBanana bunch roll below passes one
			// time in four.
			int superMonkeyBunSpawn = Random.Range(0,4);
		
			if((typeLevel == "collectBanana" && bunchForNextScreen > 0 && bunchOnScreen < 3 && superMonkeyBunSpawn == 0) || (typeLevel != "collectBanana" && nbItemInLastChain >= 10 && enableWildLootCollection == "true" && isTutorial == 1 && bunchOnScreen <= 0 && !pirateHere)) {
				colorPower = 11;
				typePower = 0;
				bunchForNextScreen--;
				bunchOnScreen++;
			} else if(drop == "dynamite" && isTutorial == 1) {
				colorPower = 12;
				typePower = 0;
				dynamiteOnScreen++;
			} else if(drop == "cheese" && isTutorial == 1) {
				colorPower = 13;
				typePower = 0;
				sprayOnScreen++;
			} else {
				// ifBonus is 0 or 1, so a pirate reward comes half the time. rewardChance is a
				// percentage roll.
				int ifBonus = Random.Range(0,2);
				float rewardChance = Random.Range(0f, 100f);
				if(ifBonus == 0 && pirateHere) {
					// Every reward's names are turned into indices, but only the one at the random
					// choice is kept. A name with no match leaves index 0, and if a name appears
					// twice the last match wins.
					int choice = Random.Range(0,arReward.length);
					for(int lr = 0; lr < arReward.length; lr++) {
						Array elem = ( arReward[lr] as Array );
						string type2 = ( elem[2] as string );
						string color2 = ( elem[3] as string );
						int typeID2 = 0;
						int colorID2 = 0;
						for(int colors = 0; colors < colorName.Length; colors++) {
							string col = colorName[colors];
							if(color2 == col) {colorID2 = colors;}
						}
						for (int types = 0; types < itemName.Length; types++) {
							string ty = itemName[types];
							if(type2 == ty) {typeID2 = types;}
						}
						if(lr == choice) {
							colorPower = colorID2;
							typePower = typeID2;
						}
					}
				} else if(rewardChance < chanceToObtainLootForCondition && nbCheese < maxCheese || rewardChance < chanceToObtainLootForCondition && maxCheese == -1) {
					typePower = typeCondition;
					colorPower = colorCondition;
				} else {
					// Setting multiplierInGrid stops later cells from getting another multiplier
					// while the flag is true. extra makes this cell's third slot carry
					// multiplierPower.
					if(nbItemInLastChain >= 5 && !multiplierInGrid && isTutorial == 1) {
						multiplierPower = setMultiplier(nbItemInLastChain);
						extra = true;
						multiplierInGrid = true;
					}
					// Both ranges exclude the upper bound; for example, a colorID of 5 gives
					// colours 0 to 4.
					colorPower = Random.Range(0, colorID);
					typePower = Random.Range(0, typeID);
				}
		}
			Array cell = new Array(3);
			(arMap[y] as Array)[x] = cell;
			cell[0] = colorPower;
			cell[1] = typePower;
			if(extra) {cell[2] = multiplierPower;}
			else {cell[2] = 0;}
			// Entries are stored as column, row, colour, type: the column first, unlike the row-first
			// arMap indexing.
			addedElements.Push(new int[]{x, y, colorPower, typePower});
		}
				// Entry 0 of the conversion is the kind tested below, entry 1 builds the prefab or
				// texture name, and entry 2 equal to 1 marks a bonus.
				Array tempElem = ( (arMap[y] as Array)[x] as Array );
				Array simplifyConversion = itemConversion(tempElem);
				// Pieces sit at cell centres: with a spacing of 10, column 2 lands at 5 + 20 = 25.
				float xPosition = spacingElementX/2 + spacingElementX*x;
				float yPosition = spacingElementY/2 + spacingElementY*y;

				if(Equals(simplifyConversion[0], "monkey")) {
					playSound("monkeyLaugh");
					elementName = "prefabs/monkey" + simplifyConversion[1];
					monkeyInGrid.Push(new Array(x, y, 0));
				} else if(Equals(simplifyConversion[0], "bananabunch")) {
					elementName = simplifyConversion[0] + "";
				} else if(Equals(simplifyConversion[0], "dynamite")) {
					elementName = simplifyConversion[0] + "";
				} else if(Equals(simplifyConversion[0], "spray")) {
					elementName = simplifyConversion[0] + "";
				} else {
					elementName = simplifyConversion[1] + "_" + simplifyConversion[0];
				}
				
				Texture2D elementTexture = null;
				GameObject monkeyPrefab = null;
				if(!Equals(simplifyConversion[0], "monkey")) {
					elementTexture = obElement[elementName] as Texture2D;
				} else {
					// Monkey types start at 1, so they index monkeyItem from 0, and type 4 reads
					// its fourth entry.
					monkeyPrefab = monkeyItem[(typePower - 1)];
				}
				
				// The clone is spawned far off screen and is only placed after it has been
				// parented to gameContainer further down.
				GameObject elementClone = Instantiate(element, new Vector3(1000,1000,0), Quaternion.identity) as GameObject;
				// Only ordinary items receive setMyObject and whoIam. elemInfo pairs the two kind
				// names with the colour and type stored in the cell.
				if(!Equals(simplifyConversion[0], "monkey") && !Equals(simplifyConversion[0], "bananabunch") && !Equals(simplifyConversion[0], "dynamite") && !Equals(simplifyConversion[0], "spray")) {
					elementClone.SendMessage("setMyObject", simplifyConversion[1]);
				
				Array elemInfo = new Array(simplifyConversion[0],simplifyConversion[1],tempElem[0],tempElem[1]);
				elementClone.SendMessage("whoIam", elemInfo);
				}
				
				elementClone.name = x + "_" + y;
				elementClone.tag = x + "_" + y;
				
				if(Equals(simplifyConversion[0], "monkey") || Equals(simplifyConversion[0], "bananabunch")) {
					int nbInside;
					int randTimer;
					// Monkeys need (difficulty+1)*10, so difficulty 2 gives 30, or 60 with
					// doubleMonkeyBanana. For bunches the float Random.Range includes its maximum,
					// so a chain of 6 gives 4 to 6 after the cast, or 7 only on an exact
					// upper-bound roll.
					if(Equals(simplifyConversion[0], "monkey")) {nbInside = ((difficulty+1)*10);} 
					else {
						if(turn == 0) {randTimer = 0;} else {randTimer = turn/20;}
						if(randTimer < 1) {randTimer = 0;}
						nbInside = (int)Random.Range((1  + Mathf.Floor(nbItemInLastChain/2)), (4 + Mathf.Floor(nbItemInLastChain/2)));
						}
					if(nbInside < 1) {nbInside = 1;}
					if(doubleMonkeyBanana && Equals(simplifyConversion[0], "monkey")) {nbInside = nbInside *2;}
					if(nbInside > 100) {nbInside = 99;}
					// The "plank" child is renamed after the piece kind, and bunches also lose its
					// texture.
					foreach(Transform child in elementClone.transform) {
						if(child.name == "plank") {
							if(Equals(simplifyConversion[0], "bananabunch")) {
								child.name = "bananaGain";
								child.guiTexture.texture = null;
							} else if(Equals(simplifyConversion[0], "monkey")) {
								child.name = "monkey";
							}
						}	
					}
					
					elementClone.SendMessage("setNeeded", nbInside);
				} else if(Equals(simplifyConversion[0], "dynamite")) {
					foreach(Transform child in elementClone.transform) {
						if(child.name == "plank") {
							child.name = "dynamite";
							child.guiTexture.texture = null;
						}	
					}
				
				} else if(Equals(simplifyConversion[0], "spray")) {
					Vector3 sprayPos = new Vector3(1000, 1000, 1);
					GameObject spray = Instantiate(Resources.Load("prefabs/shiny_spray", typeof(GameObject)), sprayPos, Quaternion.identity) as GameObject;
					// After parenting, local x and y are zeroed to centre the spray on the piece.
					// Vector3 is a struct, so each change is made on a copy and written back.
					spray.transform.parent = elementClone.transform;
					Vector3 sprayLocal = spray.transform.localPosition;
					sprayLocal.x = 0f;
					spray.transform.localPosition = sprayLocal;
					sprayLocal = spray.transform.localPosition;
					sprayLocal.y = 0f;
					spray.transform.localPosition = sprayLocal;

					foreach(Transform child in elementClone.transform) {
						if(child.name == "plank") {
							child.name = "spray";
							child.guiTexture.texture = null;
						}	
					}
				} else if(RuntimeServices.EqualityOperator(simplifyConversion[2], 1)) {
					// A bonus piece gets an effect 10 units further along z as its child. It then
					// receives the cell's third slot, the multiplier power, through setBonus.
					Vector3 bonusEffectPos = elementClone.transform.position;
					bonusEffectPos.z = bonusEffectPos.z + 10;
					GameObject bonusEffect = Instantiate(Resources.Load("prefabs/bonusEffect", typeof(GameObject)), bonusEffectPos, Quaternion.identity) as GameObject;
					bonusEffect.transform.parent = elementClone.transform;

					foreach(Transform child in elementClone.transform) {
						if(child.name == "plank") {
							child.name = "bonus";
							child.guiTexture.texture = null;
						}
					}
					elementClone.SendMessage("setBonus", tempElem[2]);
				} else {
					foreach(Transform child in elementClone.transform) {
						if(child.name == "plank") {
							child.guiTexture.texture = null;
						} else if(child.name == "multiplier") {
							child.name = "bonus";
							child.guiText.text = "";
						}
					}
				}

				// Parenting comes before the localPosition writes, so the column and row offsets
				// are relative to gameContainer.
				elementClone.transform.parent = gameContainer.transform;
				
				if(!Equals(simplifyConversion[0], "monkey")) {
					// Non-monkey pieces get the texture looked up earlier, at half alpha. Monkeys
					// instead get their body prefab as a child, and animation 3 is broadcast to
					// the clone and its children.
					elementClone.guiTexture.texture = elementTexture;
					Color pieceColor = elementClone.guiTexture.color;
					pieceColor.a = 0.5f;
					elementClone.guiTexture.color = pieceColor;
				} else {
					Vector3 coordMonkey = elementClone.transform.position;
					GameObject monkeyCorpsClone = Instantiate(monkeyPrefab, coordMonkey, Quaternion.identity) as GameObject;
					monkeyCorpsClone.transform.parent = elementClone.transform;
					elementClone.BroadcastMessage("setAnimation", 3);
				}
								
				Vector3 piecePosition = elementClone.transform.localPosition;
				// The piece starts at its column's x and a local y of 1.3, then tweens linearly to
				// its row's y over 0.35 s, so it drops into place.
				piecePosition.x = xPosition;
				
				elementClone.transform.localPosition = piecePosition;
				
				piecePosition = elementClone.transform.localPosition;
				piecePosition.y = 1.3f;
				
				elementClone.transform.localPosition = piecePosition;
				
				iTween.MoveTo (elementClone, iTween.Hash("y", yPosition, "easeType", "linear", "islocal", true, "time", 0.35f));
				
					// The short wait after each new piece staggers the drops, starting at row 0
					// and moving left to right.
					yield return new WaitForSeconds(0.01f);
					}
				}
		}
	}
}
