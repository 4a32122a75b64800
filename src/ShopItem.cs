using UnityEngine;
using TMPro;

/// <summary>
/// One item of the store list, instantiated from the store's shopItem prefab. Its status is 1 (unlocked)
/// or 0 (locked); its button sends PressedItemBtn.
/// </summary>
public class ShopItem : MonoBehaviour {

	public Renderer ballRenderer;																			//the item's ball
	public Renderer floorRenderer;																			//the item's floor
	public GameObject lockedParts;																			//the lock and the price, shown while locked
	public TextMeshPro priceText;																			//the price, or the label, of a locked item
	public GameObject highlight;																			//shown while the item is equipped
	int number;																								//the item's index in the shown tab
	int status;																								//1 unlocked, 0 locked
	int price;																								//the price in gems
	bool isBall;																							//a ball item, else a floor item
	string label;																							//the label of the free items, else empty
	bool equipped;																							//the item is the active one

	/// <summary>
	/// The colors are written into the materials passed in, so each item needs its own; a material
	/// shared with another item would recolor both.
	/// </summary>
	public void Setup(int number, int status, int price, Color ballColor, Material ballMat, Texture ballTexture, bool isBall, Color floorColor, Color floorOutlineColor, Material floorMat, string label){
		this.number = number;
		this.status = status;
		this.price = price;
		this.isBall = isBall;
		this.label = label;

		ballMat.color = ballColor;																			//color the item's own materials
		// A null texture leaves the material's texture as it was.
		if (ballTexture != null) {
			ballMat.mainTexture = ballTexture;
		}
		floorMat.color = floorColor;
		floorMat.SetColor("_OutlineColor", floorOutlineColor);
		ballRenderer.material = ballMat;
		floorRenderer.material = floorMat;

		// For priced items the label must be "" rather than null, since a press calls StartsWith
		// on it; price 100 with no label shows "100".
		priceText.text = label == "" ? price.ToString() : label;											//a locked item shows its price, or its label
		// Only status 0 shows the lock; any other value counts as unlocked.
		lockedParts.SetActive(status == 0);
	}

	public void SetActive(){																				//the item is equipped (and unlocked, when just bought)
		equipped = true;
		status = 1;
		lockedParts.SetActive(false);
		highlight.SetActive(true);
	}

	public void SetInactive(){																				//the item is no longer equipped
		equipped = false;
		highlight.SetActive(false);
	}

	void PressedItemBtn(){																					//called when the item is pressed
		ShopScript shop = FindObjectOfType<ShopScript>();													//the prefab can't hold the store, so it is found
		if (status == 0) {																					//a locked item is bought
			if (label.StartsWith("LIKE")) {																	//the free items open their page first
				shop.FacebookLike();
			} else if (label.StartsWith("FOLLOW")) {
				shop.TwitterTelbetor();
			}
			shop.PurchaseItem(number, price);
		} else if (!equipped) {																				//an unlocked item is equipped
			if (isBall) {
				shop.EquipBall(number);
			} else {
				shop.EquipFloor(number);
			}
		}
	}
}
