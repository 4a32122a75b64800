using UnityEngine;
using System.Collections;
using TMPro;

/// <summary>
/// The game's controller, as far as the store calls it: the palette of balls and floors, the gem count,
/// the Chinese font, the background light and the way back to the main menu.
/// </summary>
public class GameController : MonoBehaviour {

	public Color[] ballColors;																				//colors of all the balls
	/// <summary>
	/// Index 0 is ball 24's texture, so ball 26 takes index 2.
	/// </summary>
	public Texture[] ballTextures;																			//textures of the balls from index 24 up
	public Color[] floorColors;																				//colors of all the floor backgrounds
	public Color[] floorOutlineColors;																		//outline colors of all the floor backgrounds
	public TextMeshPro gemCountText;																		//text showing how many gems you have
	public int gemCount;																					//int to track how many gems you have
	public TextMeshPro[] texts;																				//the game's texts that take the chinese font
	public TMP_FontAsset chineseFont;																		//the font for chinese
	public Light bgLight;																					//the light of the background, in the active ball's color
	public GameObject shopScreen;																			//the store screen
	public GameObject mainMenu;																				//the main menu screen
	public int unlockedItems;																				//the amount of unlocked items, handed back by the store

	IEnumerator CheckChinese(){																				//started by its name from the store
		SystemLanguage language = Application.systemLanguage;
		// Only these three languages switch the fonts; any other leaves every text in its current
		// font.
		if (language == SystemLanguage.Chinese || language == SystemLanguage.ChineseSimplified || language == SystemLanguage.ChineseTraditional) {
			for (int i = 0; i < texts.Length; i++) {														//switch every text to the chinese font
				texts[i].font = chineseFont;
			}
		}
		yield return null;
	}

	public void SetupVariables(){																			//called after a ball is equipped
		// The store must save ActiveBallColor before calling this, or the light keeps an earlier
		// color.
		bgLight.color = CryptoPlayerPrefsX.GetColor("ActiveBallColor");										//the background light takes the saved ball color
	}

	public void BackFromShop(int unlockedItems){															//called when the store's back button is pressed
		// The count comes from the store and replaces whatever was here; the screens switch only
		// after it is kept.
		this.unlockedItems = unlockedItems;
		shopScreen.SetActive(false);																		//hide the store
		mainMenu.SetActive(true);																			//show the main menu
	}

	public void FacebookLike(){																				//open the facebook page
		Application.OpenURL("https://www.facebook.com/telbetor");
	}

	public void TwitterFollow(){																			//open the twitter page
		Application.OpenURL("https://twitter.com/telbetor");
	}
}
