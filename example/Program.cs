// The project's start: it does the engine's part. It builds the store scene as the scene file would hold
// it, sends Start, then each press given on the command line, and prints what the store shows after each.
// Usage: dotnet run --project example -- GEMS [PRESS ...], where a press is an item's number on the tab
// shown, or a message to the store (PressedFloorsBtn, PressedBallsBtn, BackBtnPressed, FacebookLike,
// TwitterTelbetor).
using System;
using UnityEngine;
using TMPro;

public static class StoreScene {

	public static ShopScript Build(){																		//builds the store scene, and returns its store
		// Clears what an earlier build left, so building twice in one run gives one controller and
		// one item list.
		GameObject.NewScene();

		GameController gameC = Add<GameController>("GameController", null);
		gameC.gameObject.tag = "GameController";
		gameC.ballColors = new Color[30];
		gameC.ballTextures = new Texture[6];
		for (int i = 0; i < gameC.ballColors.Length; i++) {
			// Each ball gets its own color: ball 0 is (0, 1, 0.5), ball 15 is (0.5, 0.5, 0.5).
			gameC.ballColors[i] = new Color(i / 30f, 1f - i / 30f, 0.5f, 1f);
		}
		// Texture i belongs to ball i + 24, so ball 26 takes texture 2.
		for (int i = 0; i < gameC.ballTextures.Length; i++) {												//blank placeholders for balls 24 to 29
			gameC.ballTextures[i] = new Texture { name = "ball" + (i + 24) };
		}
		gameC.floorColors = new Color[20];
		gameC.floorOutlineColors = new Color[20];
		for (int i = 0; i < gameC.floorColors.Length; i++) {
			gameC.floorColors[i] = new Color(0.5f, i / 20f, 1f - i / 20f, 1f);
			gameC.floorOutlineColors[i] = new Color(0.25f, i / 40f, 0.5f - i / 40f, 1f);
		}
		gameC.gemCountText = Add<TextMeshPro>("GemText", null);
		gameC.texts = new TextMeshPro[] { gameC.gemCountText, Add<TextMeshPro>("Title", null) };
		gameC.chineseFont = new TMP_FontAsset { name = "ChineseFont" };
		gameC.bgLight = Add<Light>("BGLight", null);
		gameC.shopScreen = new GameObject("ShopScreen");
		gameC.mainMenu = new GameObject("MainMenu");
		gameC.mainMenu.SetActive(false);

		SoundController soundC = Add<SoundController>("SoundController", null);
		soundC.gameObject.tag = "SoundController";
		soundC.moveSound = Sound(soundC, "move");
		soundC.gemSound = Sound(soundC, "gem");
		soundC.failSound = Sound(soundC, "fail");
		soundC.changeColorSound = Sound(soundC, "changeColor");
		soundC.startGameSound = Sound(soundC, "startGame");
		soundC.buttonSound = Sound(soundC, "button");
		soundC.purchaseSound = Sound(soundC, "purchase");
		soundC.errorSound = Sound(soundC, "error");
		soundC.equipSound = Sound(soundC, "equip");

		// As an asset, the prefab and its children are never found by tag; only its instantiated
		// copies count as items.
		GameObject prefab = GameObject.CreateAsset("ShopItem");											//the shop item prefab, with its parts
		prefab.tag = "ShopItem";
		ShopItem item = prefab.AddComponent<ShopItem>();
		item.ballRenderer = Add<MeshRenderer>("Ball", prefab);
		item.floorRenderer = Add<MeshRenderer>("Floor", prefab);
		item.lockedParts = Child("Locked", prefab);
		item.priceText = Add<TextMeshPro>("Price", item.lockedParts);
		item.highlight = Child("Highlight", prefab);
		item.highlight.SetActive(false);

		// Under shopScreen, so hiding that screen hides the store while the store's own flag stays
		// on.
		ShopScript shop = Add<ShopScript>("Shop", gameC.shopScreen);
		shop.shopItem = prefab;
		shop.listContent = Child("ListContent", shop.gameObject);
		shop.gemText = gameC.gemCountText;																	//the store shows the game's gem text
		shop.gameBallMat = new Material { name = "GameBall" };
		shop.ballMat = new Material { name = "Ball" };
		shop.floorMat = new Material { name = "Floor" };
		shop.texturedBall = Child("TexturedBall", shop.gameObject);
		shop.texturedBall.AddComponent<MeshRenderer>().material = new Material { name = "TexturedBall" };
		shop.texturedBall.SetActive(false);
		shop.previewBall = Child("PreviewBall", shop.gameObject);
		shop.previewFloor = Add<MeshRenderer>("PreviewFloor", shop.gameObject).gameObject;
		shop.ballsBtnBGs = new SpriteRenderer[] { Add<SpriteRenderer>("BallsBtnBG", shop.gameObject) };
		shop.floorsBtnBGs = new SpriteRenderer[] { Add<SpriteRenderer>("FloorsBtnBG", shop.gameObject) };
		shop.buttonColors = new Color[] { new Color(0.5f, 0.5f, 0.5f, 1f), new Color(1f, 0.8f, 0f, 1f) };	//normal, highlighted
		shop.buttonLabels = new TextMeshPro[] { Add<TextMeshPro>("BallsLabel", shop.gameObject), Add<TextMeshPro>("FloorsLabel", shop.gameObject), Add<TextMeshPro>("BackLabel", shop.gameObject) };
		shop.scrollArea = Add<tk2dUIScrollableArea>("ScrollArea", shop.gameObject);
		return shop;
	}

	static GameObject Child(string name, GameObject parent){
		GameObject child = new GameObject(name);
		child.transform.parent = parent == null ? null : parent.transform;
		return child;
	}

	static T Add<T>(string name, GameObject parent) where T : Component, new(){						//a new object holding one component
		return Child(name, parent).AddComponent<T>();
	}

	static AudioSource Sound(SoundController soundC, string clip){
		AudioSource source = soundC.gameObject.AddComponent<AudioSource>();
		source.clip = new AudioClip { name = clip };
		return source;
	}
}

public static class Program {

	public static void Main(string[] args){
		// args[0] must be present and an integer, or this throws; it is saved before the store
		// starts.
		CryptoPlayerPrefs.SetInt("GemCount", int.Parse(args[0]));
		ShopScript shop = StoreScene.Build();
		shop.gameObject.SendMessage("Start");
		Show(shop);
		for (int i = 1; i < args.Length; i++) {
			Console.WriteLine("> " + args[i]);
			int number;
			if (int.TryParse(args[i], out number)) {														//a number presses that item
				// The number indexes the shown tab's items in creation order; outside 0 to count −
				// 1 it throws.
				GameObject.FindGameObjectsWithTag("ShopItem")[number].SendMessage("PressedItemBtn");
			} else {
				// A name that no script of the store has only logs that it has no receiver.
				shop.gameObject.SendMessage(args[i]);
			}
			Show(shop);
		}
	}

	static void Show(ShopScript shop){																		//prints what the store shows
		// Back hides the parent screen, so only the hierarchy check sees it.
		if (!shop.gameObject.activeInHierarchy) {
			Console.WriteLine("store hidden");
			return;
		}
		Console.WriteLine("gem text: " + shop.gemText.text + " | tab: " + (shop.previewBall.activeSelf ? "balls" : "floors"));
		GameObject[] items = GameObject.FindGameObjectsWithTag("ShopItem");
		for (int i = 0; i < items.Length; i++) {
			ShopItem item = items[i].GetComponent<ShopItem>();
			// Six items per line; equipped is reported over locked, and "FOLLOW\nTELBETOR!" prints
			// as "FOLLOW TELBETOR!".
			Console.Write(i + ": " + (item.highlight.activeSelf ? "equipped" : item.lockedParts.activeSelf ? "locked " + item.priceText.text.Replace("\n", " ") : "unlocked") + (i % 6 == 5 || i == items.Length - 1 ? "\n" : " | "));
		}
	}
}
