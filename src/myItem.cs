/*
 * Runs an item-selection screen. It loads item definitions from a language-specific XML resource
 * into parallel arrays, builds a horizontal carousel of item tiles, and lets the player drag
 * between tiles and drop owned items into two option slots before starting a game or opening the
 * shop. Control flows from init to XMLdata to setItems, which may start the tutorial coroutines,
 * while Update handles presses, releases and dragging and calls tweenTo to move the carousel. Item
 * counts, the two option strings, unlock flags, the doublon total and the tutorial flags are all
 * kept in PlayerPrefs. The inMove flag is shared by every coroutine and blocks new input while an
 * animation runs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Boo.Lang.Runtime;
using UnityScript.Lang;
using Array = UnityScript.Lang.Array;

[System.Serializable]
public class myItem : MonoBehaviour
{
	public ReportHF HFmanager;
	public GameObject mainObject;
	public shopScript shopSc;
	/// <summary>
	/// Owned count per item, indexed like listName; it is filled from PlayerPrefs under each item's
	/// name and written back by saveArItemOwn.
	/// </summary>
	private Array arItemOwn = new Array(13);
	public GameObject coverFlow;
	public GameObject itemShop;
	/// <summary>
	/// listName, blastOrCharm, listRealName, lockLevel, arDescrItem and tabUnlocked are parallel
	/// arrays, so the same index always refers to the same item and the same "item"+index tile.
	/// </summary>
	public Array listName = new Array();
	public Array blastOrCharm = new Array();
	public Array listRealName = new Array();
	public GUITexture zoneDrag;
	public GUITexture play;
	public GUITexture shop;
	public GUITexture close;
	public Texture2D textureItemNormal;
	public Texture2D textureItemOver;
	public Texture2D textureItemJail;
	/// <summary>
	/// Set while a tween or tutorial step runs; Update ignores presses, releases and dragging until
	/// it is cleared.
	/// </summary>
	private  bool inMove ;
	private GameObject selectedItem;
	private  bool drag ;
	private  float initPos ;
	private  float initPosDrag ;
	private  float maxDrag ;
	/// <summary>
	/// Smoothed carousel x during a drag; zVelocity below is the running velocity that
	/// Mathf.SmoothDamp needs between frames.
	/// </summary>
	private  float lissage ;
	private  float zVelocity ;
	private  float oldPosition ;
	/// <summary>
	/// Index of the centred, enlarged tile, kept between 0 and listName.length - 1 by the drag
	/// code.
	/// </summary>
	private  int idItem ;
	private Vector3 initSizeItem;
	private string prefixResolution;
	private  bool clicked ;
	private GameObject fondu;
	public GUIText txtItemName;
	public GUITexture btOption1;
	public GUITexture btOption2;
	private string option1;
	private string option2;
	private string selectedStringOption;
	private Texture2D selectedTextureOption;
	/// <summary>
	/// Item index held by each option slot, where -1 means the slot is empty.
	/// </summary>
	private int btOption1ID = -1;
	private int btOption2ID = -1;
	/// <summary>
	/// Set when a press lands on an option slot, so a later release can tell a drop on the slot
	/// from a drag off it.
	/// </summary>
	private  bool onOption1 ;
	private  bool onOption2 ;
	private  int playerLevel ;
	public Array lockLevel = new Array();
	/// <summary>
	/// Holds "0"/"1" strings, one per item; in setItems a "0" never jails an item.
	/// </summary>
	private Array tabUnlocked = new Array();
	private Array arDescrItem = new Array();
	public GUIText descrText;
	public GUIText title;
	private  bool tutoMode ;
	/// <summary>
	/// Tutorial screens run from 1 to 4; tutoNextStep ends the tutorial once this reaches 5.
	/// </summary>
	private  int idTutoScreen = 1;
	private GameObject currentBubble;
	public GameObject txtDoublon;
	private int doublon;

	/// <summary>
	/// Clears both option slots in PlayerPrefs. On a first play or an unfinished tutorial it dims
	/// the shop button to alpha 0.3, which Update treats as disabled; play is dimmed only while the
	/// tutorial is unfinished.
	/// </summary>
	public void  Start (){
		PlayerPrefs.SetString ("option1", string.Empty);
		PlayerPrefs.SetString ("option2", string.Empty);
		playerLevel = PlayerPrefs.GetInt ("playerLevel");

		if (PlayerPrefs.GetInt ("firstPlay") == 0 ||
		    PlayerPrefs.GetInt ("tutoItemSelect") == 0) {
			Color shopColor = shop.color;
			shopColor.a = 0.3f;
			shop.color = shopColor;

			if (PlayerPrefs.GetInt ("tutoItemSelect") == 0) {
				Color playColor = play.color;
				playColor.a = 0.3f;
				play.color = playColor;
			}
		}
	}

	/// <summary>
	/// Loads item data once, builds or reads the unlock list, reloads owned counts and then starts
	/// setItems.
	/// </summary>
	public IEnumerator  XMLdata (){
		// With fewer than three names loaded, the XML is read and pushed; later calls skip the
		// pushes, so the arrays are not filled twice.
		if (listName.length < 3){
			TextAsset txtAsset = (TextAsset)Resources.Load( "gameData_"+PlayerPrefs.GetString("langueSelected") , typeof(TextAsset) );
			yield return txtAsset;
			
			XMLParser parser = new XMLParser();
			XMLNode node=parser.Parse(txtAsset.text);
			string strLengthShopItem = node.GetValue("allText>0>shopItem>0>@nb");
			int lengthShopItem = int.Parse(strLengthShopItem);
			title.text = node.GetValue("allText>0>shopItem>0>@titleChooseItem");
			
			for (int i = 0; i < lengthShopItem; i++){
				string nameItem = node.GetValue("allText>0>shopItem>0>item>"+i+">@name");
				string realNameItem = node.GetValue("allText>0>shopItem>0>item>"+i+">@realName");
				string descrItem = node.GetValue("allText>0>shopItem>0>item>"+i+">description>0>_text");
				string typeItem = node.GetValue("allText>0>shopItem>0>item>"+i+">@type");
				string strUnlockItem = node.GetValue("allText>0>shopItem>0>item>"+i+">@unlock");
				int unlockItem = int.Parse(strUnlockItem);
				
				listName.Push(nameItem);
				listRealName.Push(realNameItem);
				arDescrItem.Push(textSplitter(descrItem));
				blastOrCharm.Push(typeItem);
				lockLevel.Push(unlockItem);
			}
			
			string unlockData = PlayerPrefs.GetString ("unlocked");
			
			// A stored unlock string shorter than 5 characters is treated as absent and rebuilt
			// from lockLevel; for example levels 1,3,1 give "0,1,0".
			if (unlockData.Length < 5) {
				for (int i = 0; i < lockLevel.length; i++) {
					int l = (int)lockLevel[i];
					
					if (l > 1) {
						tabUnlocked.Push ("1"); }
					else {
						tabUnlocked.Push ("0"); 
					}
				}
				
				string strTab = Boo.Lang.Builtins.join(tabUnlocked, ",");
				PlayerPrefs.SetString ("unlocked", strTab);
			} else {
				string strUnlock = PlayerPrefs.GetString ("unlocked");
				// The stored string is split back into one "0"/"1" entry per item.
				tabUnlocked = strUnlock.Split (","[0]);
			}
			
		}
		// Counts are reread on every call, including when the XML step is skipped, so purchases
		// made elsewhere show up.
		for (int i = 0; i < listName.length; i++) {
			arItemOwn[i] = PlayerPrefs.GetInt ((string)listName[i]);
		}
		
		StartCoroutine (setItems ());
	}
	
	/// <summary>
	/// Turns '|' separators into line breaks: "a|b" becomes "a\nb\n", with a trailing newline,
	/// while text with no '|' is returned unchanged.
	/// </summary>
	public string textSplitter (string t){
		Array arrayText = t.Split ("|"[0]);
		string newT = null;
		string returnText;
		
		if (arrayText.length > 1) {
			for (int i = 0; i < arrayText.length; i++) {
				string strTit = (string)arrayText[i];
				newT += strTit+"\n";
			}
			returnText = newT;
		}else{
			returnText = t;
		}
		
		return returnText;
	}

	/// <summary>
	/// Prepares the screen and must run before the tiles exist. It resets both slots to empty and
	/// hidden (alpha 0), shows the doublon total and records the tile prefab's scale, which tweenTo
	/// later compares against to find enlarged tiles.
	/// </summary>
	public void  init () {
		fondu = GameObject.Find ("fondu");
		
		// Before the tutorial is done, two items are given a count of 1 so the slot steps of the
		// tutorial have something owned to drop.
		if (PlayerPrefs.GetInt ("tutoItemSelect") == 0) {
			PlayerPrefs.SetInt ("banana_blast", 1);
			PlayerPrefs.SetInt ("red_blast", 1);
		}
		
		prefixResolution = GetPrefixResolution.getPrefix ();
		PlayerPrefs.SetString ("option1", string.Empty);
		PlayerPrefs.SetString ("option2", string.Empty);
		btOption1ID = -1;
		btOption2ID = -1;
		
		Color option1Color = btOption1.color;
		option1Color.a = 0;
		btOption1.color = option1Color;
		Color option2Color = btOption2.color;
		option2Color.a = 0;
		btOption2.color = option2Color;
		
		setDoublon (PlayerPrefs.GetInt ("doublon"));
		initSizeItem = itemShop.transform.localScale;

		StartCoroutine (XMLdata ());
	}

	/// <summary>
	/// Shows nb on the txtDoublon text and on every child GUIText, then persists it under
	/// "doublon".
	/// </summary>
	public void  setDoublon ( int nb ){
		doublon = nb;
		txtDoublon.guiText.text = string.Empty+doublon;
		
		foreach (Transform child in txtDoublon.transform){
			GUIText text = child.guiText;
			text.text = string.Empty+doublon;
		}
		
		PlayerPrefs.SetInt ("doublon", doublon);
	}

	/// <summary>
	/// Writes every count to PlayerPrefs by item name, then reads all of them back so arItemOwn
	/// matches what was stored.
	/// </summary>
	public void  saveArItemOwn () {
		for (int i=0; i<listName.length; i++) {
			PlayerPrefs.SetInt ((string)listName[i], (int)arItemOwn [i]);
		}
		for (int i=0; i<listName.length; i++) {
			arItemOwn[i] = PlayerPrefs.GetInt ((string)listName[i]);
		}
	}

	public void  Update () {
		// The carousel's local y is forced to 0.6 every frame, so tweens and drags only ever
		// change x.
		Vector3 pv = coverFlow.transform.localPosition;
		pv.y = 0.6f;
		coverFlow.transform.localPosition = pv;
		
		if (Input.GetMouseButtonDown (0) && inMove == false) {
			// From tutorial screen 3 on, any press only advances the tutorial; on screens 1 and 2
			// only the option slots react, because every other branch needs tutoMode to be false.
			if (tutoMode && idTutoScreen > 2) {
				StartCoroutine (tutoNextStep ());
				
				return;
			} else if (zoneDrag.guiTexture.HitTest (Input.mousePosition) && tutoMode == false) {
				initPos = coverFlow.transform.position.x;
				oldPosition = initPos;
				initPosDrag = Input.mousePosition.x / Screen.width;
				lissage = initPos;
				drag = true;
			} else if (close.HitTest (Input.mousePosition) && tutoMode == false) {
				iTween.MoveTo (gameObject, iTween.Hash ("y", -1.1f, "easeType", "easeOutSine", "time", 0.3f));
				mainObject.SendMessage ("setShopHere", false);
				PlayerPrefs.SetInt ("idItemSelect", 0);
			} else if (shop.HitTest (Input.mousePosition) && clicked == false && shop.color.a > 0.3f && tutoMode == false) {
				StartCoroutine (buttonAnimationShop (shop.gameObject));
				clicked = true;
			} else if (play.HitTest (Input.mousePosition) && clicked == false && tutoMode == false) {
				clicked = true;
				
				// Items placed in slots are set to 0 owned before saving; for example, item 2 with
				// 3 owned in slot 1 is stored as 0, and its count travels in the "option1" string
				// instead.
				if (btOption1ID > -1) {
					arItemOwn [btOption1ID] = 0;
				}
				if (btOption2ID > -1) {
					arItemOwn [btOption2ID] = 0;
				}
				
				saveArItemOwn ();
				
				StartCoroutine (buttonAnimationPlay (play.gameObject));
			} else if (btOption1.HitTest (Input.mousePosition)) {
				onOption1 = true;
			} else if (btOption2.HitTest (Input.mousePosition)) {
				onOption2 = true;
			}
		} else if (Input.GetMouseButtonUp (0) && inMove == false) {
			// Releases only count while the panel sits at y 0, the value setItems tweens it to;
			// once close starts moving it to -1.1, releases are ignored.
			if (transform.position.y == 0) {
				if (drag) {
					// A drag that moved the carousel but never reached a full step snaps back to
					// initPos without changing the item.
					if (oldPosition == initPos && coverFlow.transform.position.x != initPos) {
						StartCoroutine (tweenTo (initPos, false));
					} else {
						drag = false;
					}
				}
				
				// Runs when the slot was both pressed and released on; the drop applies only if
				// the centred item is owned, meaning selectedStringOption is not empty.
				if ((btOption1.HitTest (Input.mousePosition) && onOption1) || (btOption1.HitTest (Input.mousePosition) && tutoMode && idTutoScreen == 1 && onOption1)) {
					string type = (string)blastOrCharm[idItem];

					if (selectedStringOption != string.Empty) {
						GameObject itemToScale = GameObject.Find ("item"+idItem);

						if (btOption1ID >= 0) {
							GameObject oldBtOption = GameObject.Find ("item"+btOption1ID);

							// The new tile's count is shown as emptied ("0" for blast, blank
							// otherwise) and, for non-blast items, a padlock marks it as taken.
							foreach (Transform child in itemToScale.transform) {
								if (child.name == "nb") {
									if (type != "blast") {
										child.guiText.text = string.Empty;
									} else {
										child.guiText.text = "0";
									}
								} else if (child.name == "cadenas") {
									// A visible padlock on the centred item stops the assignment.
									if (child.guiTexture.enabled == true) {
										onOption1 = false;
										return;
									}
									if (type != "blast") {
										child.guiTexture.enabled = true;
									}
								}
							}

							// The item previously in this slot gets its count text back ("L"
							// prefix for non-blast items) and its padlock hidden.
							foreach (Transform child in oldBtOption.transform) {
								if (child.name == "nb") {
									string typeOldItem = (string)blastOrCharm[btOption1ID];

									if (typeOldItem != "blast") {
										child.guiText.text = "L"+arItemOwn[btOption1ID]+string.Empty;
									} else {
										child.guiText.text = arItemOwn[btOption1ID]+string.Empty;
									}
								} else if (child.name == "cadenas") {
									child.guiTexture.enabled = false;
								}
							}
						}else{
							foreach (Transform child in itemToScale.transform) {
								if (child.name == "nb") {
									if (type != "blast") {
										child.guiText.text = string.Empty;
									}else{
										child.guiText.text = "0";
									}
								} else if (child.name == "cadenas") {
									if (child.guiTexture.enabled == true) {
										onOption1 = false;
										return;
									}
									if (type != "blast") {
										child.guiTexture.enabled = true;
									}
								}
							}
						}

						// The slot now shows the centred item's texture at alpha 0.5 and stores
						// its "name|count|type" string for the next scene.
						btOption1ID = idItem;
						Color optionColor = btOption1.color;
						optionColor.a = 0.5f;
						btOption1.color = optionColor;
						btOption1.texture = selectedTextureOption;

						PlayerPrefs.SetString ("option1", selectedStringOption);
						
						if (tutoMode == true) {
							StartCoroutine (tutoNextStep());
						}
					}
					
					onOption1 = false;
				} else if ((btOption2.HitTest (Input.mousePosition) && onOption2) || (btOption2.HitTest (Input.mousePosition) && tutoMode && idTutoScreen == 2 && onOption2)) {
					// Same drop logic as slot 1, applied to slot 2 and its own PlayerPrefs key.
					string type = (string)blastOrCharm[idItem];

					if (selectedStringOption != string.Empty) {
						GameObject itemToScale = GameObject.Find ("item"+idItem);

						if (btOption2ID >= 0) {
							GameObject oldBtOption = GameObject.Find ("item"+btOption2ID);

							foreach (Transform child in itemToScale.transform) {
								if (child.name == "nb") {
									if (type != "blast") {
										child.guiText.text = string.Empty;
									} else {
										child.guiText.text = "0";
									}
								} else if (child.name == "cadenas") {
									if (child.guiTexture.enabled == true) {
										onOption2 = false;
										return;
									}
									if (type != "blast") {
										child.guiTexture.enabled = true; 
									}
								}
							}

							foreach (Transform child in oldBtOption.transform) {
								if (child.name == "nb") {
									string typeOldItem = (string)blastOrCharm[btOption2ID];

									if (typeOldItem != "blast") {
										child.guiText.text = "L"+arItemOwn[btOption2ID]+string.Empty;
									} else {
										child.guiText.text = arItemOwn[btOption2ID]+string.Empty;
									}
								} else if (child.name == "cadenas") {
									child.guiTexture.enabled = false;
								}
							}
						}else{
							foreach (Transform child in itemToScale.transform) {
								if (child.name == "nb") {
									if (type != "blast") {
										child.guiText.text = string.Empty;
									} else {
										child.guiText.text = "0";
									}
								} else if (child.name == "cadenas") {
									if (child.guiTexture.enabled == true) {
										onOption2 = false;
										return;
									}
									if (type != "blast") {
										child.guiTexture.enabled = true;
									}
								}
							}
						}

						btOption2ID = idItem;
						Color optionColor = btOption2.color;
						optionColor.a = 0.5f;
						btOption2.color = optionColor;
						btOption2.texture = selectedTextureOption;
						
						PlayerPrefs.SetString ("option2", selectedStringOption);
						
						if (tutoMode) {
							StartCoroutine (tutoNextStep());
						}
					}
					
					onOption2 = false;
				} else if (onOption1 && btOption1ID >= 0) {
					// Pressing a filled slot 1 and releasing elsewhere empties it: the button is
					// hidden, the stored string is cleared and the item's tile is restored.
					Color optionColor = btOption1.color;
					optionColor.a = 0;
					btOption1.color = optionColor;
					PlayerPrefs.SetString ("option1", string.Empty);

					GameObject itemToScale = GameObject.Find ("item"+btOption1ID);

					foreach (Transform child in itemToScale.transform) {
						if (child.name == "nb") {
							string type = (string)blastOrCharm[btOption1ID];

							if (type != "blast") {
								child.guiText.text = "L"+arItemOwn[btOption1ID]+string.Empty;
							} else {
								child.guiText.text = arItemOwn[btOption1ID]+string.Empty;
							}
						} else if (child.name == "cadenas") {
							child.guiTexture.enabled = false;
						}
					}

					btOption1ID = -1;
					onOption1 = false;
				} else if (onOption2 && btOption2ID >= 0) { 
					Color optionColor = btOption2.color;
					optionColor.a = 0;
					btOption2.color = optionColor;
					PlayerPrefs.SetString ("option2", string.Empty);

					GameObject itemToScale = GameObject.Find ("item"+btOption2ID);

					foreach (Transform child in itemToScale.transform) {
						if (child.name == "nb") {
							string type = (string)blastOrCharm[btOption2ID];

							if (type != "blast") {
								child.guiText.text = "L"+arItemOwn[btOption2ID]+string.Empty;
							} else {
								child.guiText.text = arItemOwn[btOption2ID]+string.Empty;
							}
						} else if (child.name == "cadenas") {
							child.guiTexture.enabled = false;
						}
					}

					btOption2ID = -1;
					onOption2 = false;
				}
			}
		}

		// Dragging out of the zone snaps back and ends the drag, though this frame still finishes
		// the steps below.
		if (drag && inMove == false) {
			if (zoneDrag.guiTexture.HitTest (Input.mousePosition) == false){
				
				StartCoroutine (tweenTo (initPos, false));
				drag = false;
			}
			
			// Positive force means the pointer moved left of where the press started, measured in
			// screen widths.
			float force = initPosDrag - Input.mousePosition.x / Screen.width;
			
			// Movements under 5% of the screen width are treated as no drag.
			if (Mathf.Abs (force) < 0.05f) {
				return;
			}
			
			// The carousel follows the pointer at two thirds of its travel; for example, force
			// 0.15 eases x toward initPos - 0.1 over about 0.3 s.
			lissage = Mathf.SmoothDamp (lissage, (initPos + ((initPosDrag - Input.mousePosition.x / Screen.width) * -1 / 1.5f)), ref zVelocity, 0.3f);
			pv = coverFlow.transform.position;
			pv.x = lissage;
			coverFlow.transform.position = pv;
			
			// Past 20% of the screen width, the carousel steps one tile; 0.3 is one tile spacing
			// (0.25 local units times the 1.2 carousel scale set in setItems).
			if (Mathf.Abs (force) > 0.2f) {
				if (force > 0.2f) {
					if (idItem < listName.length - 1){
						// idItem changes after StartCoroutine because tweenTo runs to its first
						// yield first, shrinking the old tile, and only then looks up the new one.
						StartCoroutine (tweenTo (initPos - 0.3f, true));
						idItem++;
					}
				} else if (force < -0.2f) {
					if (idItem > 0){
						StartCoroutine (tweenTo (initPos + 0.3f, true));
						idItem --;
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds the carousel from the loaded arrays, slides the panel into view and centres the
	/// tile stored in idItemSelect.
	/// </summary>
	public IEnumerator  setItems (){
		idItem = 0;
		Vector3 pv = coverFlow.transform.position;
		pv.x = 0.5f;
		coverFlow.transform.position = pv;
		
		coverFlow.transform.localScale = new Vector3 (1, 1, 1);
		
		// Any previous tiles are destroyed so a rebuild does not duplicate them.
		foreach (Transform itemInCoverflow in coverFlow.transform) {
			Destroy (itemInCoverflow.gameObject);
		}

		Texture2D assetItem = null;
		
		for (int i=0; i<listName.length; i++){
			Vector3 pos = new Vector3(0.25f*i, 0.05f, 2005);
			// Each tile is created far off-screen and then moved to its slot under the carousel,
			// 0.25 local units apart.
			GameObject item = (GameObject)Instantiate (itemShop, new Vector3 (1000, 1000, 1000), Quaternion.identity);
			item.name = "item"+i;
			item.transform.parent = coverFlow.transform;
			item.transform.localPosition = pos;

			assetItem = (Texture2D)Resources.Load ("items"+prefixResolution+"/shopItem/"+"item_"+listName[i], typeof(Texture2D));

			int nbItem = (int)arItemOwn[i];
			string type = (string)blastOrCharm[i];
			bool jailed = false;
			int l = (int)lockLevel[i];
			
			// An item is jailed only when the player's level is below its unlock level and its
			// unlock flag is not "0".
			if (playerLevel < l) {
				if ((string)tabUnlocked[i] == "0") {
					jailed = false;
				} else {
					jailed = true;
				}
			}
			
			foreach (Transform obItem in item.transform) {
				if (obItem.name == "item") {
					obItem.guiTexture.texture = assetItem;
					selectedTextureOption = assetItem;
				}else if (obItem.name == "nb") {
					obItem.guiText.enabled = true;
					if (nbItem > 0) {
						if (type != "blast") {
							obItem.guiText.text = "L"+arItemOwn[i]+string.Empty;
						}else{
							obItem.guiText.text = arItemOwn[i]+string.Empty;
						}
					}else if (nbItem == 0 && jailed == false) {
						if (type == "blast") {
							obItem.guiText.text = "0";
						}else{
							obItem.guiText.text = string.Empty;
						}
					}else{
						obItem.guiText.text = string.Empty;
					}
				}else if (obItem.name == "cadenas") {
					// The padlock shows on jailed items, and on unowned non-blast items; unowned
					// blast items show "0" and no padlock.
					if (nbItem == 0 || jailed == true) {
						if (jailed == false) {
							if (type != "blast") {
								obItem.guiTexture.enabled = true;
							}
						}else{
							obItem.guiTexture.enabled = true;
						}
					}
				}else if (obItem.name == "purse") {
					obItem.SendMessage ("setId", i);
				}
			}
		}

		// The panel slides to y 0, which also enables release handling in Update.
		iTween.MoveTo(gameObject, iTween.Hash("y", 0, "easeType", "easeOutSine", "time", 0.3f));
		yield return new WaitForSeconds (0.3f);
		
		idItem =  PlayerPrefs.GetInt ("idItemSelect");
		// For 5 items this gives -(0.25*2 + 0.125) = -0.625.
		maxDrag = ((0.25f*(listName.length-3))+0.125f)*-1;
		
		GameObject itemToScale = GameObject.Find("item"+idItem);
		
		// For the first tile, the purse is half visible when none is owned and hidden otherwise,
		// but only if its unlock flag is "0".
		if (idItem == 0) {
			foreach (Transform child in itemToScale.transform) {
				if (child.name == "item") {
					Texture2D texItem = (Texture2D)child.guiTexture.texture;
					selectedTextureOption = texItem;
				}
			}
			
			if ((string)tabUnlocked[0] == "0") {
				foreach (Transform obItem in itemToScale.transform) {
					if (obItem.name == "purse") {
						if ((int)arItemOwn[0] == 0) {
							var purseColor = obItem.guiTexture.color;
							purseColor.a = 0.5f;
							obItem.guiTexture.color = purseColor;
						} else {
							var purseColor = obItem.guiTexture.color;
							purseColor.a = 0;
							obItem.guiTexture.color = purseColor;
						}
					}
				}
			}
		}
		
		// The centred tile grows by 25%; tweenTo later detects enlarged tiles by comparing against
		// initSizeItem.
		iTween.ScaleTo(itemToScale, iTween.Hash("x", itemToScale.transform.localScale.x*1.25f, "y", itemToScale.transform.localScale.y*1.25f, "easeType", "easeOutSine", "islocal", true, "time", 0.2f));
		
		itemToScale.guiTexture.texture = textureItemOver;
		
		selectedItem = itemToScale;
		var pv2 = coverFlow.transform.position;
		pv2.x = 0.5f;
		coverFlow.transform.position = pv2;
		
		// The name, description and option string start from item 0; when idItem is above 0,
		// tweenTo replaces them below.
		int nbItemOwn = (int)arItemOwn[0];

		if (nbItemOwn > 0) {
			selectedStringOption = listName[0]+"|"+nbItemOwn+"|"+blastOrCharm[0];
		}else{
			selectedStringOption = string.Empty;
		}
		
		txtItemName.text = (string)listRealName[0];
		descrText.text = (string)arDescrItem[0];
		coverFlow.transform.localScale = coverFlow.transform.localScale*1.2f;
		
		// An unfinished tutorial takes over here; otherwise the carousel is centred on the stored
		// item.
		if (PlayerPrefs.GetInt ("tutoItemSelect") == 0){
			tutoMode = true;
			StartCoroutine (tutorial ());
		}else{
			initPos = 0.5f;
			
			if (idItem > 0) {
				var pv3 = coverFlow.transform.position;
				pv3.x = initPos;
				coverFlow.transform.position = pv3;

				// For example, idItem 3 moves the carousel to 0.5 - 0.9 = -0.4.
				StartCoroutine (tweenTo (initPos - 0.3f*idItem, true));
			}else{
				var pv4 = coverFlow.transform.position;
				pv4.x = 0.5f;
				coverFlow.transform.position = pv4;

				yield return new WaitForSeconds (0.3f);
			}
		}

		// The stored position is reset, so the next visit starts at the first item unless goToShop
		// sets it again.
		PlayerPrefs.SetInt ("idItemSelect", 0);
	}

	/// <summary>
	/// Moves the carousel to x. When changeItem is true, it also shrinks the old enlarged item,
	/// grows the one at idItem, and refreshes the selection text and strings. inMove blocks input
	/// until it ends.
	/// </summary>
	public IEnumerator  tweenTo (float x, bool changeItem){
		// Clearing drag here ends any drag that triggered the step, so Update stops moving the
		// carousel meanwhile.
		inMove = true;
		drag = false;
		
		GameObject itemToScale = default(GameObject);

		if (changeItem) {
			for (int i=0; i<listName.length; i++) {
				// Finds the tile at idItem before the caller changes it, and shrinks it back to
				// normal only if it is larger than the prefab size.
				GameObject itemToInitScale = GameObject.Find ("item"+idItem);
				if (itemToInitScale.transform.localScale.x > initSizeItem.x){
					iTween.ScaleTo(itemToInitScale, iTween.Hash("x", itemToInitScale.transform.localScale.x/1.25f, "y", itemToInitScale.transform.localScale.y/1.25f, "easeType", "easeOutSine", "islocal", true, "time", 0.05f));
					itemToInitScale.guiTexture.texture = textureItemNormal;				

					foreach (Transform obItem in itemToInitScale.transform) {
						if (obItem.name == "purse") {
							var purseColor = obItem.guiTexture.color;
							purseColor.a = 0;
							obItem.guiTexture.color = purseColor;
						}
					}
				}
			}

			yield return new WaitForSeconds (0.05f);
			
			// After the wait, idItem holds the caller's new value, so this is the new tile.
			itemToScale = GameObject.Find ("item"+idItem);
		}

		iTween.MoveTo(coverFlow, iTween.Hash("x", x, "easeType", "easeOutSine", "time", 0.15f));

		if (changeItem) {
			iTween.ScaleTo(itemToScale, iTween.Hash("x", itemToScale.transform.localScale.x*1.25f, "y", itemToScale.transform.localScale.y*1.25f, "easeType", "easeOutSine", "islocal", true, "time", 0.15f));
			selectedItem = itemToScale;
			
			yield return new WaitForSeconds (0.15f);
			
			itemToScale.guiTexture.texture = textureItemOver;
			
			// A tile counts as buyable when its padlock is visible or none are owned; the purse is
			// then shown at half alpha.
			bool buyable  = false;

			foreach (Transform obItem in itemToScale.transform) {
				if (obItem.name == "item") {
					Texture2D texItem = (Texture2D)obItem.guiTexture.texture;
					selectedTextureOption = texItem;
				} else if (obItem.name == "cadenas") {
					if (obItem.guiTexture.enabled || (int)arItemOwn[idItem] == 0) {
						buyable = true;
					}
				}
			}
			
			if (buyable) {
				foreach (Transform obItem in itemToScale.transform) {
					if (obItem.name == "purse") {
						var purseColor = obItem.guiTexture.color;
						purseColor.a = 0.5f;
						obItem.guiTexture.color = purseColor;
					}
				}
			}

			txtItemName.text = (string)listRealName[idItem];
			descrText.text = (string)arDescrItem[idItem];

			// An empty option string marks an unowned item, which Update refuses to drop into a
			// slot.
			int nbItemOwn = (int)arItemOwn[idItem];
			print (listName[idItem]+"|"+nbItemOwn+"|"+blastOrCharm[idItem]);

			if (nbItemOwn > 0) {
				selectedStringOption = listName[idItem]+"|"+nbItemOwn+"|"+blastOrCharm[idItem];
			}else{
				selectedStringOption = string.Empty;
			}
		}else{
			yield return new WaitForSeconds (0.15f);
		}
		
		// The resting x becomes the baseline for the next drag and step.
		initPos = coverFlow.transform.position.x;
		inMove = false;
	}

	/// <summary>
	/// Pulses the play button, updates the daily streak and fades to the game scene.
	/// </summary>
	public IEnumerator  buttonAnimationPlay ( GameObject bt ){
		mainObject.SendMessage ("playClicSound", "defaut");
		iTween.ScaleTo(bt, iTween.Hash("x", bt.transform.localScale.x*0.8f, "y", bt.transform.localScale.y*0.8f, "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
		yield return new WaitForSeconds (0.2f);
		iTween.Stop (bt);
		
		// Only the day of the month is compared. Playing on the day after the one stored raises
		// the streak, playing again on the same day keeps it, and any other day resets it to 0.
		// At 10 or more, the "diehard" progress is reported as 100.
		int day = DateTime.Now.Day;
		int currentDay = PlayerPrefs.GetInt ("currentDay");

		// Using AddDays(-1) makes month ends count as consecutive: stored 31 with today 1 compares
		// equal.
		if (currentDay == DateTime.Now.AddDays (-1).Day) {
			int dayInRow = PlayerPrefs.GetInt ("dayInRow");
			dayInRow ++;

			if (dayInRow >=10){
				HFmanager.ReportProgress( "diehard", 100f);
			}

			PlayerPrefs.SetInt ("dayInRow", dayInRow);
			PlayerPrefs.SetInt ("currentDay", day);
		}else if (currentDay != day){
			PlayerPrefs.SetInt ("dayInRow", 0);
			PlayerPrefs.SetInt ("currentDay", day);
		}

		fondu.SendMessage ("fadeIn", "game");
	}

	/// <summary>
	/// Resets the stored item, flags that the shop was opened from here, pulses the button and
	/// fades to the shop.
	/// </summary>
	public IEnumerator  buttonAnimationShop ( GameObject bt ){
		PlayerPrefs.SetInt ("idItemSelect", 0);
		mainObject.SendMessage ("playClicSound", "defaut");
		PlayerPrefs.SetInt ("fromItemSelect", 1);
		iTween.ScaleTo(bt, iTween.Hash("x", bt.transform.localScale.x*0.8f, "y", bt.transform.localScale.y*0.8f, "easeType", "linear", "loopType", "pingPong", "time", 0.1f));
		yield return new WaitForSeconds (0.2f);
		iTween.Stop (bt);
		fondu.SendMessage ("fadeIn", "shop");
	}

	/// <summary>
	/// Removes the arrow and the current bubble, then shows the next screen or, after screen 4,
	/// ends the tutorial.
	/// </summary>
	public IEnumerator  tutoNextStep (){
		GameObject arrow1 = GameObject.Find("arrow");
		
		if (arrow1) {
			Destroy(arrow1);
		}
		
		inMove = true;
		idTutoScreen ++;
		iTween.MoveTo(currentBubble, iTween.Hash("y", 1, "easeType", "easeOutSine", "time", 0.3f));
		yield return new WaitForSeconds (0.5f);
		Destroy (currentBubble);
		
		if (idTutoScreen < 5) {			
			StartCoroutine (tutorial());
		}else{
			// Raising both buttons to alpha 0.5 passes the shop's > 0.3 test, and tutoMode false
			// opens all other input again.
			Color playColor = play.color;
			playColor.a = 0.5f;
			play.color = playColor;
			Color shopColor = shop.color;
			shopColor.a = 0.5f;
			shop.color = shopColor;
			tutoMode = false;
			PlayerPrefs.SetInt ("tutoItemSelect", 1);
			inMove = false;
		}
	}

	/// <summary>
	/// Shows the bubble text and optional arrow for the current screen, read from a
	/// language-specific tutorial XML.
	/// </summary>
	public IEnumerator  tutorial (){
		inMove = true;
		TextAsset txtAsset = ( TextAsset )Resources.Load(  "tuto_"+PlayerPrefs.GetString("langueSelected") ,  typeof(TextAsset) );
		
		XMLParser parser = new XMLParser();
		XMLNode node=parser.Parse(txtAsset.text);
		string text = node.GetValue ("tutorial>0>phaseItemSelect"+idTutoScreen+">0>texte>0>_text");
		string strCoord = node.GetValue ("tutorial>0>phaseItemSelect"+idTutoScreen+">0>position>0>_text");
		// The position text is "type,x,y"; a single field means the screen has no arrow.
		Array coordAr = strCoord.Split (","[0]);
		string typeArrow = null;
		string strXX = null;
		string strYY = null;

		if (coordAr.length > 1) {
			typeArrow = (string)coordAr[0];
			strXX = (string)coordAr[1];
			strYY = (string)coordAr[2];
		}

		float xx = 0.5f;
		float yy = 0.862f;
		GameObject isBubble = GameObject.Find ("bulle");

		// A remaining bubble is slid off and destroyed only when the new text is longer than one
		// character.
		if (text.Length > 1 && isBubble) {
			iTween.MoveTo(isBubble, iTween.Hash("y", -0.2f, "easeType", "easeOutSine", "time", 0.3f));
			yield return new WaitForSeconds (0.3f);
			Destroy (isBubble);
		}
		
		// A new bubble is built only when none was found; its close button is hidden and '|'
		// becomes a line break.
		if (!isBubble) {
			currentBubble = (GameObject)Instantiate (Resources.Load("prefabs/bulle4", typeof(GameObject)), new Vector3 (xx, 1, 2009), Quaternion.identity);
			currentBubble.name = "bulle";
			
			foreach (Transform texte in currentBubble.transform) {
				if (texte.name == "texte") {
					Array arText = text.Split ("|"[0]);
					string strText = null;
					
					for (int x=0; x<arText.length; x++) {
						strText += arText[x]+"\n";
					}
					
					texte.guiText.text = strText;
				} else if (texte.name == "btClose") {
					texte.guiTexture.enabled = false;
				}
			}
			
			iTween.MoveTo(currentBubble, iTween.Hash("y", yy, "easeType", "easeOutSine", "time", 0.3f));
			yield return new WaitForSeconds (0.3f);
		}
		
		// Screen 2 steps the carousel to the next item, with idItem raised after the coroutine
		// starts for the same reason as in Update.
		if (idTutoScreen == 2) {
			initPos = coverFlow.transform.position.x;
			StartCoroutine (tweenTo (initPos - 0.3f, true));
			idItem ++;
			yield return new WaitForSeconds(0.15f);
		}
		
		if (coordAr.length > 1) {
			GameObject arrow = (GameObject)Instantiate (Resources.Load("prefabs/arrow"+typeArrow, typeof(GameObject)), new Vector3 (float.Parse (strXX), float.Parse (strYY), 4000), Quaternion.identity);
			arrow.name = "arrow";
		}
		
		inMove = false;
	}

	/// <summary>
	/// Stores the item id so setItems centres that item on return, then fades to the shop.
	/// </summary>
	public void  goToShop ( int id ){
		PlayerPrefs.SetInt ("fromItemSelect", 1);
		PlayerPrefs.SetInt ("idItemSelect", id);
		fondu.SendMessage ("fadeIn", "shop");
	}

}
