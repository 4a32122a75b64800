/*
 * Each test seeds the saved values through Open, which then builds a fresh scene and sends Start,
 * so no scene object or save from an earlier test survives. The constructor puts the platform, the
 * language and both achievement services back to their starting values and points Console at this
 * instance's writer, so every line the engine and plug-ins print lands in output. Said drains that
 * writer, letting a test assert on exactly the lines one action printed. Items, Item and Press
 * reach list entries by index through the tag search, which returns objects in creation order.
 * Because the console and these statics are process-wide, the assembly attribute turns off
 * parallel test runs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the store, in the scene that example/ builds; the stand-ins' output is read from
/// the console. The engine stand-in and the saved values are shared by the run, so each test starts
/// them anew and sets the saved values that the store reads.
/// </summary>
public class StoreTests {

	/// <summary>
	/// xUnit makes a new class instance for each test, so each test captures into its own empty
	/// writer.
	/// </summary>
	StringWriter output = new StringWriter();

	/// <summary>
	/// These statics keep whatever the previous test set, so they go back to the values they start
	/// with before any test body runs.
	/// </summary>
	public StoreTests(){
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.systemLanguage = SystemLanguage.English;
		GooglePlayConnection.state = GPConnectionState.STATE_DISCONNECTED;
		GameCenterManager.IsInitialized = false;
		Console.SetOut(output);
	}

	/// <summary>
	/// Writes every key the store reads, so a value saved by an earlier test cannot leak in; a null
	/// array becomes 200 zeros, all locked. Whatever Start prints is already in output when Open
	/// returns, which is why most tests call Said once before acting.
	/// </summary>
	static ShopScript Open(int gems, int activeBall = 0, int activeFloor = 0, int unlockedItems = 0, int[] balls = null, int[] floors = null){
		CryptoPlayerPrefs.SetInt("GemCount", gems);
		CryptoPlayerPrefs.SetInt("ActiveBall", activeBall);
		CryptoPlayerPrefs.SetInt("ActiveFloor", activeFloor);
		CryptoPlayerPrefs.SetInt("UnlockedItems", unlockedItems);
		CryptoPlayerPrefsX.SetIntArray("StoreBallItems", balls ?? new int[200]);
		CryptoPlayerPrefsX.SetIntArray("StoreFloorItems", floors ?? new int[200]);
		ShopScript shop = StoreScene.Build();
		shop.gameObject.SendMessage("Start");
		return shop;
	}

	/// <summary>
	/// Only the given numbers become 1: Unlocked(2, 25) sets entries 2 and 25 and leaves the other
	/// 198 at 0; a number of 200 or more throws.
	/// </summary>
	static int[] Unlocked(params int[] numbers){
		int[] status = new int[200];
		foreach (int number in numbers) {
			status[number] = 1;
		}
		return status;
	}

	/// <summary>
	/// The tag search skips the prefab, which is an asset, and any inactive or destroyed object,
	/// and keeps creation order, so index n is the nth item the store instantiated.
	/// </summary>
	static GameObject[] Items(){ return GameObject.FindGameObjectsWithTag("ShopItem"); }

	static ShopItem Item(int number){ return Items()[number].GetComponent<ShopItem>(); }

	static void Press(int number){ Items()[number].SendMessage("PressedItemBtn"); }

	static GameController GameC(){ return GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>(); }

	/// <summary>
	/// Clearing the writer's builder makes each call start where the last one stopped; the empty
	/// entry after the final newline is dropped.
	/// </summary>
	string[] Said(){																						//the lines printed since the last call
		string[] lines = output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries);
		output.GetStringBuilder().Clear();
		return lines;
	}

	[Fact]
	public void OpeningTheStoreShowsTheBallTab(){
		ShopScript shop = Open(250, activeBall: 26, activeFloor: 3, balls: Unlocked(5));
		GameController gameC = GameC();

		// Start marks item 0 as unlocked in both saved arrays, although Open saved a 0 there for
		// each.
		Assert.Equal(1, CryptoPlayerPrefsX.GetIntArray("StoreBallItems", 0, 200)[0]);
		Assert.Equal(1, CryptoPlayerPrefsX.GetIntArray("StoreFloorItems", 0, 200)[0]);
		Assert.Equal(gameC.ballColors[26], shop.ballMat.color);
		Assert.True(shop.texturedBall.activeSelf);
		// Ball 26 takes texture index 2, because the textures start at ball 24: 26 - 24 = 2.
		Assert.Same(gameC.ballTextures[2], shop.texturedBall.GetComponent<Renderer>().material.mainTexture);
		Assert.Equal(gameC.floorColors[3], shop.floorMat.color);
		Assert.Equal(30, Items().Length);
		// Items 4 and 5 share the row at y = -1.7 * 2, one on each side of the centre.
		Assert.Equal(new Vector3(-1.1f, -1.7f * 2, 0), Items()[4].transform.localPosition);
		Assert.Equal(new Vector3(1.1f, -1.7f * 2, 0), Items()[5].transform.localPosition);
		Assert.Equal("100", Item(27).priceText.text);
		Assert.True(Item(27).lockedParts.activeSelf);
		Assert.Equal("FOLLOW\nTELBETOR!", Item(28).priceText.text);
		Assert.Equal("LIKE\nTELBETOR!", Item(29).priceText.text);
		Assert.False(Item(5).lockedParts.activeSelf);
		// The highlight follows the saved ActiveBall 26, although only balls 0 and 5 are marked
		// unlocked.
		Assert.True(Item(26).highlight.activeSelf);
		Assert.False(Item(0).highlight.activeSelf);
		Assert.Equal(38f, shop.scrollArea.ContentLength);
		Assert.True(shop.previewBall.activeSelf);
		Assert.False(shop.previewFloor.activeSelf);
		Assert.Equal(shop.buttonColors[1], shop.ballsBtnBGs[0].color);
	}

	[Fact]
	public void SwitchingTabsRebuildsTheListOnce(){
		ShopScript shop = Open(250, activeBall: 7);
		GameController gameC = GameC();
		// Discards what Start printed, so the next assertion sees only the tab switch.
		Said();

		shop.gameObject.SendMessage("PressedFloorsBtn");
		Assert.Equal(new[] { "PlayOneShot button 1" }, Said());
		Assert.Equal(19f, shop.scrollArea.ContentLength);
		GameObject[] floors = Items();
		Assert.Equal(20, floors.Length);
		Assert.Equal("100", Item(1).priceText.text);
		// A floor item previews the equipped ball, here ball 7, on its own floor color.
		Assert.Equal(gameC.ballColors[7], Item(1).ballRenderer.material.color);
		Assert.Equal(gameC.floorColors[1], Item(1).floorRenderer.material.color);
		Assert.Equal(shop.buttonColors[1], shop.floorsBtnBGs[0].color);
		Assert.True(shop.previewFloor.activeSelf);
		Assert.Same(shop.floorMat, shop.previewFloor.GetComponent<MeshRenderer>().material);
		Assert.Equal(0.9f, shop.floorMat.GetFloat("_Outline"));

		shop.gameObject.SendMessage("PressedFloorsBtn");
		Assert.Same(floors[0], Items()[0]);

		shop.gameObject.SendMessage("PressedBallsBtn");
		Assert.Equal(30, Items().Length);
		Assert.Equal(38f, shop.scrollArea.ContentLength);
	}

	[Fact]
	public void BuyingAnItemTakesItsPriceAndEquipsIt(){
		ShopScript shop = Open(250, unlockedItems: 2);
		Said();

		Press(3);
		Assert.Equal("PlayOneShot purchase 1", Said()[0]);
		// Item 3 costs 100 here: 250 - 100 = 150 on the text, in the controller and in the save,
		// and the unlocked count goes from 2 to 3.
		Assert.Equal("150 X", shop.gemText.text);
		Assert.Equal(150, GameC().gemCount);
		Assert.Equal(150, CryptoPlayerPrefs.GetInt("GemCount", 0));
		Assert.Equal(1, CryptoPlayerPrefsX.GetIntArray("StoreBallItems", 0, 200)[3]);
		Assert.Equal(3, CryptoPlayerPrefs.GetInt("UnlockedItems", 0));
		Assert.Equal(3, CryptoPlayerPrefs.GetInt("ActiveBall", 0));
		Assert.True(Item(3).highlight.activeSelf);
	}

	[Fact]
	public void TooFewGemsBuyNothing(){
		ShopScript shop = Open(50, unlockedItems: 2);
		Said();

		Press(3);
		// Exactly one line is expected: the error sound, with no purchase or equip output.
		Assert.Equal(new[] { "PlayOneShot error 1" }, Said());
		Assert.Equal(50, CryptoPlayerPrefs.GetInt("GemCount", 0));
		Assert.Equal(0, CryptoPlayerPrefsX.GetIntArray("StoreBallItems", 0, 200)[3]);
		Assert.Equal(2, CryptoPlayerPrefs.GetInt("UnlockedItems", 0));
		Assert.True(Item(3).lockedParts.activeSelf);
		Assert.Equal("", shop.gemText.text);
	}

	[Fact]
	public void LabelledFreeBallsOpenTheirPageThenUnlock(){
		Open(0);
		Said();

		Press(29);
		string[] said = Said();
		Assert.Equal("OpenURL https://www.facebook.com/telbetor", said[0]);
		Assert.Equal("PlayOneShot purchase 1", said[1]);
		Assert.True(Item(29).highlight.activeSelf);
		// The default of -1 tells a saved 0 apart from a missing key; the free item must leave the
		// count at 0.
		Assert.Equal(0, CryptoPlayerPrefs.GetInt("GemCount", -1));

		Press(28);
		Assert.Equal("OpenURL https://twitter.com/telbetor", Said()[0]);
		Assert.True(Item(28).highlight.activeSelf);
	}

	[Fact]
	public void EquippingATexturedBallThenAPlainOne(){
		// Zero gems are enough here because balls 2 and 25 are already unlocked; Start adds ball
		// 0, which holds the highlight at first.
		ShopScript shop = Open(0, balls: Unlocked(2, 25));
		GameController gameC = GameC();

		Press(25);
		Assert.True(Item(25).highlight.activeSelf);
		Assert.False(Item(0).highlight.activeSelf);
		Assert.Equal(25, CryptoPlayerPrefs.GetInt("ActiveBall", 0));
		Assert.Equal(gameC.ballColors[25], CryptoPlayerPrefsX.GetColor("ActiveBallColor"));
		Assert.Equal(gameC.ballColors[25], shop.gameBallMat.color);
		Assert.Equal(gameC.ballColors[25], shop.ballMat.color);
		Assert.True(shop.texturedBall.activeSelf);
		// Ball 25 uses texture 25 - 24 = 1.
		Assert.Same(gameC.ballTextures[1], shop.texturedBall.GetComponent<Renderer>().material.mainTexture);
		// SetupVariables copies the saved ActiveBallColor into the light, so the light matches
		// only once the store has saved that color.
		Assert.Equal(gameC.ballColors[25], gameC.bgLight.color);

		Press(2);
		Assert.False(shop.texturedBall.activeSelf);
		Assert.Equal(gameC.ballColors[2], gameC.bgLight.color);
		Said();
		Press(2);																							//a press on the equipped item does nothing
		Assert.Empty(Said());
	}

	[Fact]
	public void EquippingAFloor(){
		ShopScript shop = Open(0, floors: Unlocked(4));
		GameController gameC = GameC();
		// The floor items exist only once the floor tab is open, so Press(4) then reaches floor 4.
		shop.gameObject.SendMessage("PressedFloorsBtn");

		Press(4);
		Assert.True(Item(4).highlight.activeSelf);
		Assert.False(Item(0).highlight.activeSelf);
		Assert.Equal(gameC.floorColors[4], shop.floorMat.color);
		// The outline color is kept under the material's _OutlineColor key, apart from its main
		// color.
		Assert.Equal(gameC.floorOutlineColors[4], shop.floorMat.GetColor("_OutlineColor"));
		Assert.Same(shop.floorMat, shop.previewFloor.GetComponent<MeshRenderer>().material);
		Assert.Equal(0.9f, shop.floorMat.GetFloat("_Outline"));
		Assert.Equal(4, CryptoPlayerPrefs.GetInt("ActiveFloor", 0));
		Assert.Equal(gameC.floorColors[4], CryptoPlayerPrefsX.GetColor("ActiveFloorColor"));
	}

	[Fact]
	public void AchievementsGoToGooglePlayOnAndroidWhenConnected(){
		Application.platform = RuntimePlatform.Android;
		GooglePlayConnection.state = GPConnectionState.STATE_CONNECTED;
		GameCenterManager.IsInitialized = true;
		Open(100, unlockedItems: 24);

		// This first Said holds everything Start printed, and it must be exactly the thresholds
		// that 24 unlocked items already pass: 1, 5 and 10.
		Assert.Equal(new[] { "Google Play achievement achievement1Ball", "Google Play achievement achievement5Ball", "Google Play achievement achievement10Ball" }, Said());
		// Buying item 1 lifts the count from 24 to 25, which reaches the 25 achievement but not
		// 50.
		Press(1);
		string[] said = Said();
		Assert.Contains("Google Play achievement achievement25Ball", said);
		Assert.DoesNotContain("Google Play achievement achievement50Ball", said);
	}

	[Fact]
	public void AchievementsGoToGameCenterOnIPhoneWhenInitialised(){
		Application.platform = RuntimePlatform.IPhonePlayer;
		GooglePlayConnection.state = GPConnectionState.STATE_CONNECTED;
		GameCenterManager.IsInitialized = true;
		Open(100, unlockedItems: 49);

		// On iPhone the same rule goes to Game Center at 100 percent: 49 passes 1, 5, 10 and 25,
		// and the purchase that makes 50 adds the next.
		Assert.Equal(new[] { "Game Center achievement twist_unlock1 100", "Game Center achievement twist_unlock5 100", "Game Center achievement twist_unlock10 100", "Game Center achievement twist_unlock25 100" }, Said());
		Press(1);
		Assert.Contains("Game Center achievement twist_unlock50 100", Said());
	}

	[Fact]
	public void AchievementsGoNowhereElseButTheCountIsSaved(){
		// Both services report ready, but the platform stays LinuxPlayer from the constructor, so
		// only the saved count changes, from 12 to 13.
		GooglePlayConnection.state = GPConnectionState.STATE_CONNECTED;
		GameCenterManager.IsInitialized = true;
		Open(100, unlockedItems: 12);

		Press(1);
		Assert.DoesNotContain(Said(), line => line.Contains("achievement"));
		Assert.Equal(13, CryptoPlayerPrefs.GetInt("UnlockedItems", 0));
	}

	[Fact]
	public void BackHidesTheStoreAndShowsTheMainMenu(){
		ShopScript shop = Open(0, unlockedItems: 4);
		GameController gameC = GameC();
		Said();

		shop.gameObject.SendMessage("BackBtnPressed");
		Assert.Equal(new[] { "PlayOneShot button 1" }, Said());
		Assert.False(gameC.shopScreen.activeSelf);
		Assert.True(gameC.mainMenu.activeSelf);
		// BackFromShop stores the count the store hands back and swaps the two screens.
		Assert.Equal(4, gameC.unlockedItems);
	}

	[Fact]
	public void LikeAndFollowOpenTheirPages(){
		ShopScript shop = Open(0);
		Said();

		shop.gameObject.SendMessage("FacebookLike");
		shop.gameObject.SendMessage("TwitterTelbetor");
		Assert.Equal(new[] { "OpenURL https://www.facebook.com/telbetor", "OpenURL https://twitter.com/telbetor" }, Said());
	}

	[Fact]
	public void EachSoundNamePlaysItsOwnSource(){
		// Only the scene is built and Start is not sent, so the sound lines below are the whole
		// output.
		StoreScene.Build();
		SoundController soundC = GameObject.FindGameObjectWithTag("SoundController").GetComponent<SoundController>();

		// Ten names but nine expected lines: "Button" with a capital B plays nothing, so the name
		// match is case-sensitive; gem plays at volume 1.5, and moveSound goes through Play
		// instead of PlayOneShot.
		foreach (string name in new[] { "moveSound", "gemSound", "failSound", "changeColorSound", "startGame", "button", "purchase", "error", "equip", "Button" }) {
			soundC.PlaySound(name);
		}
		Assert.Equal(new[] { "Play move", "PlayOneShot gem 1.5", "PlayOneShot fail 1", "PlayOneShot changeColor 1", "PlayOneShot startGame 1", "PlayOneShot button 1", "PlayOneShot purchase 1", "PlayOneShot error 1", "PlayOneShot equip 1" }, Said());
	}

	[Theory]
	[InlineData(SystemLanguage.ChineseSimplified, true)]
	[InlineData(SystemLanguage.English, false)]
	public void ChineseTextsTakeTheChineseFont(SystemLanguage language, bool chinese){
		// Set before Open because the fonts change during the store's Start, and StartCoroutine
		// here runs CheckChinese to its end at once, so the fonts are already set when Open
		// returns.
		Application.systemLanguage = language;
		Open(0);
		GameController gameC = GameC();

		// For a Chinese language every listed text must hold the Chinese font; for English none
		// may.
		Assert.All(gameC.texts, text => Assert.Equal(chinese, text.font == gameC.chineseFont));
	}
}
