using UnityEngine;
using UnityEngine.UI;

// A top's button on the player selection screen.
public class Table : MonoBehaviour {

	public Text NameText;
	public Text PriceText;
	public GameObject Highlight;

	private TableProperties Top;
	private int Index;
	private PlayerSelector Selector;

	public void SetProperties (TableProperties top, int index, GameObject unused, PlayerSelector selector) {
		Top = top;
		Index = index;
		Selector = selector;
		ShowTop();
	}

	void ShowTop () {
		NameText.text = Top.Name;
		PriceText.text = SaveData.Instance.isTopUnlocked[Index] ? "UNLOCKED" : Top.Price.ToString();
	}

	public void ResetButton () {
		Highlight.SetActive(false);
	}

	// The button's OnClick: an unlocked top becomes the player, a locked one is bought when the coins cover it.
	public void OnClickTop () {
		Selector.ResetHighlightTop();
		Highlight.SetActive(true);
		if (SaveData.Instance.isTopUnlocked[Index]) {
			Selector.SetPlayerTop(Index);
			SaveData.Instance.CurrentTop = Index;
		} else if (SaveData.Instance.Coins >= Top.Price) {
			SaveData.Instance.Coins -= Top.Price;
			SaveData.Instance.isTopUnlocked[Index] = true;
			RB_AIManager.Instance.TablePurchasedSFX();
			ShowTop();
		}
		GDK_SaveLoad.SaveProgress();
	}
}
