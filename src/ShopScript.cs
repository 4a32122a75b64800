using UnityEngine;
using DG.Tweening;
using ArabicSupport;
using TMPro;

/// <summary>
/// Store screen for balls and floor schemes. Only one tab's items exist at a time: switching tabs
/// destroys the list and rebuilds it from the colour arrays. Unlock state is kept per index as 1
/// (unlocked) or 0 (locked) under "StoreBallItems" and "StoreFloorItems".
/// </summary>
public class ShopScript : MonoBehaviour {

	//arrays to hold the data of all the store items
	public Color[] sphereColors;																			//colors of all the balls
	public Texture[] sphereTextures;																		//textures of all the balls needing textures
	public Color[] floorColors;																				//colors of all the floor backgrounds
	public Color[] floorOutlineColors;																		//outline colors of all the floor backgrounds
	public GameObject shopItem;																				//prefab of the individual shop item
	public Vector3 spawnPosition;																			//the individual items spawn position in local space (offset by their individual index)
	public GameObject listContent;																			//the parent object that all the shop items are placed under
	ShopItem[] items;																						//array to hold the individual shop items
	int[] itemStatusBall;																					//array of all the ball's status
	int[] itemStatusFloor;																					//array of all the floor's status
	public TextMeshPro gemText;																				//text showing how many gems you have
	int gems;																								//int to track how many gems you have
	GameController gameC;																					//reference to the game controller instance
	SoundController soundC;																					//reference to the sound controller instance
	public SpriteRenderer[] ballsBtnBGs;																	//the colored around the ball button icon
	public SpriteRenderer[] floorsBtnBGs;																	//the colored around the floor button icon
	public Color[] buttonColors;																			//the highlighted(selected) and normal(unselected) colors
	public TextMeshPro[] buttonLabels;																		//the labels on the buttons located above the balls and floor button
	int activeBall;																							//the active ball
	int activeFloor;																						//the active floor
	public SpriteRenderer[] backBtnBGs;
	public Material gameBallMat;
	public Material ballMat;																				//reference to the balls rendered material
	public GameObject texturedBall;																			//reference to the balls texture
	public Material floorMat;																				//reference to the floors material (in game scene, and also the one to show in the store)
	public GameObject previewBall;																			//reference to the balls in the gameplay scene
	public GameObject previewFloor;																			//reference to the floors in the gameplay scene
	bool showingBallShop = true;																			//bool to check if the current shown items are the ball models or floors
	int unlockedItems;																						//the amount of unlocked balls, used specifically for achievements
	public tk2dUIScrollableArea scrollArea;

	void Start () {

		// Both controllers are looked up by tag, so objects tagged "GameController" and
		// "SoundController" must exist when the store starts.
		gameC = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();			//reference to the scripts instances
		soundC = GameObject.FindGameObjectWithTag("SoundController").GetComponent<SoundController>();

		// The coroutine is started on the game controller by its string name, so a rename there
		// silently stops this call.
		gameC.StartCoroutine("CheckChinese");																//check if the language is chinese in case the user changed the language
		sphereColors = gameC.ballColors;																	//reference to the ball colors stored in the game controller
		sphereTextures = gameC.ballTextures;																//reference to the ball textures stored in the game controller
		floorColors = gameC.floorColors;																	//reference to the floor colors stored in the game controller
		floorOutlineColors = gameC.floorOutlineColors;

		// Index i here matches index i in the colour arrays. A value of 1 is written only on
		// purchase or for index 0.
		itemStatusBall = CryptoPlayerPrefsX.GetIntArray("StoreBallItems", 0, 200);
		// Index 0 is forced unlocked. It is then written back below, so the stored arrays always
		// include it.
		itemStatusBall[0] = 1;																				//first item is always unlocked
		itemStatusFloor = CryptoPlayerPrefsX.GetIntArray("StoreFloorItems", 0, 200);
		itemStatusFloor[0] = 1;																				//first item is always unlocked


		// This writes the forced index-0 unlock back to storage, so it persists even before any
		// purchase.
		CryptoPlayerPrefsX.SetIntArray ("StoreBallItems", itemStatusBall);									//update the storage data with the new values
		CryptoPlayerPrefsX.SetIntArray ("StoreFloorItems", itemStatusFloor);

		gems = CryptoPlayerPrefs.GetInt ("GemCount", 0);													//get the amount of gems you have
		activeBall = CryptoPlayerPrefs.GetInt ("ActiveBall", 0);											//get the active ball
		activeFloor = CryptoPlayerPrefs.GetInt ("ActiveFloor", 0);											//get the active floor

		ballMat.color = sphereColors[activeBall];															//update the balls color
		// Ball indices from 24 up use a texture at index - 24. For example, ball 26 shows
		// sphereTextures[2]. The colour is still applied for every index.
		if (activeBall > 23) {																				//if the ball has a one of the picture textures
			texturedBall.SetActive(true);																	//show the textured ball
			texturedBall.GetComponent<Renderer>().material.mainTexture = sphereTextures[activeBall - 24];	//set its textured
		}
		floorMat.color = floorColors[activeFloor];															//update the floors color

		for (int i = 0; i < ballsBtnBGs.Length; i++) {														//update the store menu tabs to show which shop is active
				ballsBtnBGs[i].color = buttonColors[1];														//in this case, the balls shop is active, so the balls tab is highlighted
		}
		buttonLabels [0].color = new Color(1f, 1f, 1f, 1f);													//update the tabs buttons texts colors
		buttonLabels [1].color = new Color(1f, 1f, 1f, 1f);													//update the tabs buttons texts colors
		buttonLabels [2].color = new Color(1f, 1f, 1f, 1f);													//update the tabs buttons texts colors


		unlockedItems = CryptoPlayerPrefs.GetInt("UnlockedItems", 0);										//the amount of unlocked items for the achievements
		CheckUnlockedItems();																				//update the number of unlocked items in the storage

		previewBall.SetActive (true);																		//enable the ball preview instead of the floor preview
		previewFloor.SetActive (false);

		// The floor shop is built first and the ball shop second, so the ball tab is what stays on
		// screen. ShowFloorShop also assigns floorMat and the outline width to the preview floor,
		// which lets the floor preview start configured. The ball shop's scroll length of 38 stays
		// in force because ShowFloorShop never sets one.
		ShowFloorShop ();																					//setup the shop items
		ShowBallShop ();																					
	}

	void SetupItems(){																						//used to intialize all the shop items

		Material newBallMat;																				//the materials created for the created items
		Material newFloorMat;

		if (showingBallShop) {																				//if were showing the ball shop
			// items only ever holds the currently shown tab. EquipBall and EquipFloor index into
			// it, so each must only run while its own tab is showing. PurchaseItem picks between
			// them by showingBallShop.
			items = new ShopItem[sphereColors.Length];														//the array of ball items is 1 long per ball

			for (int i = 0; i < sphereColors.Length; i++) {													//instantiate the ball items

				Transform item = Instantiate(shopItem).transform;											//create the item and get its transform component
				item.transform.parent = listContent.transform;												//set the items parent as the content parent to be child of the content in the scrolling list

				
				// Two columns are laid out. Even indices go left at x = -1.1 and odd indices go
				// right at x = 1.1.
				if (i % 2 == 0) {																			//add some padding to the top of items in the list, since the first 
					spawnPosition = new Vector3(-1.1f, spawnPosition.y, 0);									//column of items has their origins roughly 50px lower than the origins of the second column
				} else {
					spawnPosition = new Vector3(1.1f, spawnPosition.y, 0);
				}
				
				// Integer division puts each pair on the same row, spaced 1.7 apart. For example,
				// i = 5 gives row 2, so x = 1.1 and y = -3.4.
				spawnPosition = new Vector3(spawnPosition.x, -1.7f * (i / 2), 0);							//by dividing the index by 2 in the y offset, both items in the two rows will have the same y position offset

				item.localPosition = spawnPosition;															//set the items position based on the calculations above
				item.localEulerAngles = new Vector3(-20f, 0, 0);											//set the rotation
				items[i] = item.gameObject.GetComponent<ShopItem>();										//get the items instance

				// Each item gets its own copy of the materials, so colouring an item never changes
				// the shared ballMat and floorMat used by the previews.
				newBallMat = Instantiate(ballMat);															//create new materials for the floor and ball item graphics
				newFloorMat = Instantiate(floorMat);

				// Ball indices fall into four ranges. 0 to 23 are plain colours at price 100. From
				// 24 up to the third-last index, balls are textured at price 100. The last two are
				// textured, free and carry a label. The list therefore needs at least 26 colours,
				// with one texture for every index from 24 up. For example, with 30 colours,
				// indices 24 to 27 use sphereTextures[0] to [3] and are sold, while 28 and 29 are
				// free.
				if (i < 24) {																				//if this ball has no picture texture
					items[i].Setup(i, itemStatusBall[i], 100, sphereColors[i], newBallMat, null, showingBallShop, floorColors[activeFloor], floorOutlineColors[activeFloor], newFloorMat, "");
				} else if (i < sphereColors.Length - 2) {													//ball is setup with inputed values based on those in arrays or variables, such as the price(100)
					items[i].Setup(i, itemStatusBall[i], 100, sphereColors[i], newBallMat, sphereTextures[i - 24], showingBallShop, floorColors[activeFloor], floorOutlineColors[activeFloor], newFloorMat, "");
				} else if (i < sphereColors.Length - 1) {
					items[i].Setup(i, itemStatusBall[i], 0, sphereColors[i], newBallMat, sphereTextures[i - 24], showingBallShop, floorColors[activeFloor], floorOutlineColors[activeFloor], newFloorMat, "FOLLOW\nTELBETOR!");
				} else if (i < sphereColors.Length) {
					items[i].Setup(i, itemStatusBall[i], 0, sphereColors[i], newBallMat, sphereTextures[i - 24], showingBallShop, floorColors[activeFloor], floorOutlineColors[activeFloor], newFloorMat, "LIKE\nTELBETOR!");
				}
			}

			// activeBall must be a valid index into this list, or highlighting the equipped item
			// fails.
			items[activeBall].SetActive();																	//set the ball as highlighted, and unable to be selected/purchased

		} else {																							//if were showing the floor shop
			items = new ShopItem[floorColors.Length];														//the array of floor items is 1 long per floor

			for (int i = 0; i < floorColors.Length; i++) {													//instantiate the floor items

				Transform item = Instantiate(shopItem).transform;											//create the item and get its transform component
				item.transform.parent = listContent.transform;												//set the items parent as the content parent to be child of the content in the scrolling list

				if (i % 2 == 0) {																			//add some padding to the top of items in the list, since the first 
					spawnPosition = new Vector3(-1.1f, spawnPosition.y, 0);									//column of items has their origins roughly 50px lower than the origins of the second column
				} else {
					spawnPosition = new Vector3(1.1f, spawnPosition.y, 0);
				}
				
				spawnPosition = new Vector3(spawnPosition.x, -1.7f * (i / 2), 0);							//by dividing the index by 2 in the y offset, both items in the two rows will have the same y position offset

				item.localPosition = spawnPosition;															//set the items position based on the calculations above
				item.localEulerAngles = new Vector3(-20f, 0, 0);											//set the rotation
				items[i] = item.gameObject.GetComponent<ShopItem>();										//get the items instance

				newBallMat = Instantiate(ballMat);															//create new materials for the floor and ball item graphics
				newFloorMat = Instantiate(floorMat);

				// Every floor item shows the currently equipped ball, so the preview matches what
				// will be played.
				items[i].Setup(i, itemStatusFloor[i], 100, sphereColors[activeBall], newBallMat, null, showingBallShop, floorColors[i], floorOutlineColors[i], newFloorMat, "");
																											//floor is setup with inputed values based on those in arrays or variables, such as the price(100)
			}

			items[activeFloor].SetActive();																	//set the floor as highlighted, and unable to be selected/purchased
		}
	}

	/// <summary>
	/// number is the item's index in the shown tab. The price comes from the item's Setup call. A
	/// price of 0 always passes the check. Each successful call adds one to unlockedItems, free
	/// items included.
	/// </summary>
	public void PurchaseItem(int number, int price){														//function called when the player purchases an item with the purchase button on that item


		if (showingBallShop) {																				//if were showing the ball shop
			if(gems >= price){																				//if the player has enough gems to purchase
				// The count is raised and saved before the gems are deducted. Achievements are
				// checked against the new total.
				unlockedItems ++;																			//increase the unlocked number of item (for achievements)
				CheckUnlockedItems();																		//update the stored number of unlocked items
				soundC.PlaySound("purchase");																//play the purchase sound
				gems -= price;																				//subtract the price of the item
				gameC.gemCountText.text = gems.ToString() + " X";											//update the gem text
				gameC.gemCount = gems;																		//update the gem count
				CryptoPlayerPrefs.SetInt("GemCount", gems);													//update the stored gem count

				// The unlock is stored before equipping. EquipBall then persists the new active
				// ball.
				itemStatusBall[number] = 1;																	//set the item stored status as unlocked
				CryptoPlayerPrefsX.SetIntArray ("StoreBallItems", itemStatusBall);							//update the stored status' of the balls

				EquipBall(number);																			//equip the newly purchased ball

			} else {
				soundC.PlaySound("error");																	//play the error sound if the player can not afford the item
			}
		}

		else {																								//if were showing the floor shop
			if(gems >= price){																				//if the player has enough gems to purchase
				unlockedItems ++;																			//increase the unlocked number of item (for achievements)
				CheckUnlockedItems();																		//update the stored number of unlocked items
				soundC.PlaySound("purchase");																//play the purchase sound
				gems -= price;																				//subtract the price of the item  
				gameC.gemCountText.text = gems.ToString() + " X";											//update the gem text
				gameC.gemCount = gems;																		//update the gem count
				CryptoPlayerPrefs.SetInt("GemCount", gems);													//update the stored gem count

				itemStatusFloor[number] = 1;																//set the item stored status as unlocked
				CryptoPlayerPrefsX.SetIntArray ("StoreFloorItems", itemStatusFloor);						//update the stored status' of the floors

				EquipFloor(number);																			//equip the newly purchased floor

			} else {
				soundC.PlaySound("error");																	//play the error sound if the player can not afford the item
			}
		}
	}

	public void EquipBall(int number){																		//equip a ball

		soundC.PlaySound ("equip");																			//play the equip sound

		// The textured ball is hidden first and only shown again for indices above 23. Switching
		// from a textured ball to a plain one therefore leaves no texture behind.
		texturedBall.SetActive(false);																		//disable the textured ball

		// The old item is cleared while activeBall still holds its index. Reassigning first would
		// skip clearing it.
		items [activeBall].SetInactive ();																	//disbale the old ball
		items [number].SetActive ();																		//enable the new ball

		activeBall = number;																				//set the activeball as the new one
		CryptoPlayerPrefs.SetInt ("ActiveBall", activeBall);												//update the stored activated ball
		// Both the gameplay material and the store preview material are recoloured, since they are
		// separate materials.
		gameBallMat.color = sphereColors[activeBall];														//update the balls color in the ingame preview
		ballMat.color = sphereColors[activeBall];															//update the balls color in the store preview

		if (number > 23) {																					//if the ball is one of the textured models
			texturedBall.SetActive(true);																	//show the textured ball
			texturedBall.GetComponent<Renderer>().material.mainTexture = sphereTextures[number - 24];		//update its texture from the textured list
		}

		// The colour itself is stored alongside the index, for the background light.
		CryptoPlayerPrefsX.SetColor ("ActiveBallColor", sphereColors [activeBall]);							//save the active ball color so that the BGs light color can be updated

		soundC.PlaySound ("equip");																			//play the equip sound
		gameC.SetupVariables();																				//update the game controllers variables
	} 

	public void EquipFloor(int number){																		//equip a floor

		soundC.PlaySound ("equip");																			//play the equip sound

		items [activeFloor].SetInactive ();																	//disbale the old floor
		items [number].SetActive ();																		//enable the new floor

		activeFloor = number;																				//set the activefloor as the new one
		
		floorMat.color = floorColors[activeFloor];															//update the floors color in the ingame preview
		// The outline colour is a separate shader property from the main colour, so it is set on
		// its own.
		floorMat.SetColor("_OutlineColor", floorOutlineColors[activeFloor]);								//update outline color in the ingame preview
		previewFloor.GetComponent<MeshRenderer> ().material = floorMat;										//update floor mat in floor shop preview scene
		previewFloor.GetComponent<MeshRenderer> ().material.SetFloat ("_Outline", .9f);						//update floor outline in floor shop preview scene

		CryptoPlayerPrefsX.SetColor ("ActiveFloorColor", floorColors [activeFloor]);						//save the active floor color so that the BGs light color can be updated
		// ShowFloorShop reloads activeFloor from this key, so the stored value has to be current
		// before the tab is rebuilt.
		CryptoPlayerPrefs.SetInt ("ActiveFloor", activeFloor);												//update the stored activated floor

		soundC.PlaySound ("equip");																			//play the equip sound
	} 


	void DestroyItems(){																					//destroy all shop items
		// The scroll content is reset so a rebuilt list starts at its top.
		listContent.transform.localPosition = new Vector3(0, 0, 0);											//reset the content position
		// Items are found by tag, so the shop item prefab must carry the "ShopItem" tag or old
		// items pile up. Unity defers Destroy to the end of the frame.
		GameObject[] items = GameObject.FindGameObjectsWithTag("ShopItem");									//find all the instances of shop items
		for (int i = 0; i < items.Length; i++) {															//destroy all the found shop items
			Destroy(items[i]);
		}
	}

	void PressedBallsBtn(){																					//called when the balls tab in the store is presed
		soundC.PlaySound("button");																			//play the button sound
		if (!showingBallShop) {																				//if the balls shop isnt already showing
			ShowBallShop();																					//show the balls shop
		}
	}

	void ShowBallShop(){																					//show the ball shop

		scrollArea.ContentLength = 38f;

		for (int i = 0; i < ballsBtnBGs.Length; i++) {														//update the store menu tabs to show which shop is active
			ballsBtnBGs[i].color = buttonColors[1];															//in this case, the balls shop is active, so the balls tab is highlighted
		}
		// floorsBtnBGs is looped over with ballsBtnBGs.Length as the bound, so it must have at
		// least as many entries.
		for (int i = 0; i < ballsBtnBGs.Length; i++) {
			floorsBtnBGs[i].color = buttonColors[0];
		}

		DestroyItems ();																					//destroy old shop items
		// The active index is re-read from storage because every equip persists it there.
		activeBall = CryptoPlayerPrefs.GetInt ("ActiveBall", 0);											//get the stored id of the last active ball
		showingBallShop = true;																				//update the value to know that the balls shop is being shown

		SetupItems ();																						//initialize the shop items

		previewBall.SetActive (true);																		//show the ball in the store preview							
		previewFloor.SetActive (false);																		//hide the floor in the store preview
	}

	void PressedFloorsBtn(){																				//called when the floors tab in the store is presed

		// The scroll length is set before the tab check, so it applies even when the floor tab is
		// already showing.
		scrollArea.ContentLength = 19f;

		soundC.PlaySound ("button");																		//play the button sound
		if (showingBallShop) {																				//if the floors shop isnt already showing
			ShowFloorShop ();																				//show the floors shop
		}
	}

	void ShowFloorShop(){																					//show the floor shop

		for (int i = 0; i < ballsBtnBGs.Length; i++) {														//update the store menu tabs to show which shop is active
			ballsBtnBGs[i].color = buttonColors[0];															//in this case, the floors shop is active, so the floors tab is highlighted
		}
		for (int i = 0; i < ballsBtnBGs.Length; i++) {														
			floorsBtnBGs[i].color = buttonColors[1];
		}

		DestroyItems ();																					//destroy old items
		activeFloor = CryptoPlayerPrefs.GetInt ("ActiveFloor", 0);											//get the stored id of the last active floor
		showingBallShop = false;																			//update the value to know that the floors shop is being shown
		SetupItems ();																						//initialize the shop items

		previewBall.SetActive (false);																		//hide the ball in the store preview
		previewFloor.SetActive (true);																		//show the floor in the store preview

		previewFloor.GetComponent<MeshRenderer> ().material = floorMat;										//update the floor mat
		previewFloor.GetComponent<MeshRenderer> ().material.SetFloat ("_Outline", .9f);						//set the outline to a fixed size
	}

	/// <summary>
	/// The thresholds are cumulative. For example, a count of 12 submits the 1, 5 and 10
	/// achievements. Achievements already reached are submitted again on every call. On each
	/// platform this only happens while its service is connected or initialised.
	/// </summary>
	void CheckUnlockedItems(){																				//this function is used to check if any new achievements are gained from purchasing and equiping balls and floors
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && Application.platform == RuntimePlatform.Android){ //only if were on android
		if(unlockedItems >= 1){																				//if there is at least one item unlocked
			GooglePlayManager.instance.UnlockAchievement("achievement1Ball");								//unlock the achievement for having at least 1 item unlocked
		}
		if(unlockedItems >= 5){																				//if there are at least five items unlocked
			GooglePlayManager.instance.UnlockAchievement("achievement5Ball");								//unlock the achievement for having at least 5 items unlocked
		}
		if(unlockedItems >= 10){																			//if there are at least ten items unlocked
			GooglePlayManager.instance.UnlockAchievement("achievement10Ball");								//unlock the achievement for having at least 10 items unlocked
		}
		if(unlockedItems >= 25){																			//if there are at least 25 items unlocked
		   GooglePlayManager.instance.UnlockAchievement("achievement25Ball");								//unlock the achievement for having at least 25 items unlocked
		}
		if(unlockedItems >= 50){																			//if there are at least 50 items unlocked
			GooglePlayManager.instance.UnlockAchievement("achievement50Ball");								//unlock the achievement for having at least 50 items unlocked
		}
		}

		if (GameCenterManager.IsInitialized && Application.platform == RuntimePlatform.IPhonePlayer) {		//only if were on IOS
			if(unlockedItems >= 1){																			//if there is at least one item unlocked
				GameCenterManager.SubmitAchievement(100f, "twist_unlock1", true);							//unlock the achievement for having at least 1 item unlocked
			}
			if(unlockedItems >= 5){																			//if there are at least five items unlocked
				GameCenterManager.SubmitAchievement(100f, "twist_unlock5", true);							//unlock the achievement for having at least 5 items unlocked
			}
			if(unlockedItems >= 10){																		//if there are at least ten items unlocked
				GameCenterManager.SubmitAchievement(100f, "twist_unlock10", true);							//unlock the achievement for having at least 10 items unlocked
			}
			if(unlockedItems >= 25){																		//if there are at least 25 items unlocked
				GameCenterManager.SubmitAchievement(100f, "twist_unlock25", true);							//unlock the achievement for having at least 25 items unlocked
			}
			if(unlockedItems >= 50){																		//if there are at least 50 items unlocked
				GameCenterManager.SubmitAchievement(100f, "twist_unlock50", true);							//unlock the achievement for having at least 50 items unlocked
			}
		}
		// The count is saved on every call, including when no service is available, so
		// achievements can be granted on a later call.
		CryptoPlayerPrefs.SetInt("UnlockedItems", unlockedItems);											//save the amount of items that are unlocked
	}

	void BackBtnPressed(){																					//called when the back button in the shop is pressed
		soundC.PlaySound("button");																			//play the button sound
		// The current unlock count is handed back to the game controller on leaving the store.
		gameC.BackFromShop(unlockedItems);																	//go to the main menu
	}

	public void FacebookLike(){																				//called when the facebook button is pressed
		gameC.FacebookLike();																				//use the same facebook function in the game controller script
	}
	

	public void TwitterTelbetor() {																			//called when the twitter button is pressed
	    gameC.TwitterFollow();																				//use the same twitter function in the game controller script
	}

}
