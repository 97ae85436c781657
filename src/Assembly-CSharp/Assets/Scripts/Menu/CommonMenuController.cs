/*
 * Shared menu overlay with sound and music toggles, an add-coins button that opens the shop, and a
 * total-coin counter. Show and Hide do nothing if already in the requested state. Show caches the
 * game info that Update reads, and Update returns early until Show has run. The counter text is
 * rewritten only when the total changes and updateCoins is true.
 */
using UnityEngine;
using TMPro;

public class CommonMenuController : MonoBehaviour {
	
	public ButtonOnOff soundButton;
	public ButtonOnOff musicButton;
	public Button2 addCoinsButton;
	public Transform totalCoinsContainer;
	public TextMeshPro numTotalCoins;

	private GameStateInfo info;
	private bool visible;
	/// <summary>
	/// Starts at -1 so the first visible Update writes the counter for any non-negative total.
	/// </summary>
	private int totalCoins = -1;
	[System.NonSerialized]
	public bool updateCoins = true;

	public void Show () {
		
		if (visible) return;
		
		if (!gameObject.activeSelf) gameObject.SetActive(true);
		
		info = GameStateManager.Instance.GetGameInfo();
		
		if (soundButton != null) {
			soundButton.Show();
			// The toggle is on when sound is not muted.
			soundButton.SetState(!AudioController.Instance.MuteSfx);
		}
		
		if (musicButton != null) {
			musicButton.Show();
			musicButton.SetState(!AudioController.Instance.MuteMusic);
		}

		if (addCoinsButton != null) {
			ShowAddCoins();
		}
		
		totalCoinsContainer.gameObject.SetActive(true);
		
		visible = true;
	}
		
	public void Hide () {
		
		if (!visible) return;

		totalCoinsContainer.gameObject.SetActive(false);

		if (soundButton != null){
			soundButton.Hide();
		}
		 
		if (musicButton != null){
			musicButton.Hide();
		}

		if (addCoinsButton != null){
			HideAddCoins();
		}
		
		visible = false;
	}
	
	public void Update () {
		
		if (!visible) return;
		
		if (totalCoins != info.TotalCoins && updateCoins) {
			numTotalCoins.text = Utils.NumToString(info.TotalCoins);
			totalCoins = info.TotalCoins;
		}

		if (soundButton != null && soundButton.visible && soundButton.pressed){
			// When pressed, mute is set to the opposite of the toggle's on flag.
			AudioController.Instance.SetMuteSfx(!soundButton.on);
		}

		if (musicButton != null && musicButton.visible && musicButton.pressed){
			AudioController.Instance.SetMuteMusic(!musicButton.on);
		}

		if (addCoinsButton != null && addCoinsButton.visible && addCoinsButton.pressed ){
			MenusController.Instance.ShowShopMenu();
		}
		
		// Clears presses so each acts only once.
		ReleaseButtons();
	}
	
	public void ShowAddCoins(){		
		addCoinsButton.gameObject.SetActive(true);
	}
	
	public void HideAddCoins(){		
		addCoinsButton.gameObject.SetActive(false);
	}

	public void ReleaseButtons () {
		if (soundButton != null) soundButton.pressed = false;
		if (musicButton != null) musicButton.pressed = false;
		if (addCoinsButton != null) addCoinsButton.pressed = false;
	}
}
