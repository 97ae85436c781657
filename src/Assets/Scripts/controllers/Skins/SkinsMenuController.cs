/*
 * Shows a slider of skins from SkinsManager and keeps the play button, unlock button and cost
 * panel in step with whether the selected skin is locked. Awake builds the slider once; Init then
 * fills it, so Awake must have run first. Each Update polls the button flags: an unlocked skin is
 * chosen through HandleSelectItem, while a locked one opens the skin bonus screen through
 * MenusController. ReleaseButtons clears the flags every frame. Show turns music off, and Hide
 * turns it back on only after a Show and when isPreviousMenuOfCurrent is false.
 */
using UnityEngine;
using System.Collections;
using TMPro;
using System.Collections.Generic;

public class SkinsMenuController : MenuController {
	public delegate void OnChangeSkinHandler(Skin skin);
	/// <summary>
	/// Raised with item as Skin, so listeners get null if the chosen item is not a Skin.
	/// </summary>
	public event OnChangeSkinHandler onChangeSkinEvent;

	public Button backButton;			// Back button.
	public Button playButton;
	public ButtonBase unlockSkinButton;

	public IMainMenuCallback callback;	// Callback.

	public Transform images = null;

	public GameObject sliderPrefab;
	public Transform sliderContainer;
	private SliderController sliderCtrl;

	public SliderSettings sliderSettings = new SliderSettings();

	List<Skin> skins;

	public GameObject costPanel;
	public TextMeshPro costNumber;
	public FadeTextScript costErrorText;

	/// <summary>
	/// Set by UpdateCost. It stays true until the first cost check runs.
	/// </summary>
	private bool enoughCoins = true;
	/// <summary>
	/// Set on the first Show and never cleared, so Hide re-enables music only if the menu has been
	/// shown at least once.
	/// </summary>
	private bool wasShown = false;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	public override void Awake(){
		// The null guard keeps a second Awake from creating another slider or adding the handlers
		// twice.
		if(sliderCtrl == null){
			GameObject obj = (GameObject)Instantiate(sliderPrefab);
			obj.transform.SetParent(sliderContainer);
			obj.transform.localPosition = Vector3.zero;

			sliderCtrl = obj.GetComponent<SliderController>();
			sliderCtrl.onChangeSelectedItemEvent += HandleChangeSelectedItem;
			sliderCtrl.buyButton = null;
			sliderCtrl.Configure(sliderSettings);
			sliderCtrl.onBuyItemEvent += HandleSelectItem;
		}

		if(unlockSkinButton != null)
		{
			unlockSkinButton.EventClick += HandleUnlockSkinButton;
		}
	}
	
	private void HandleUnlockSkinButton (ButtonBase btn)
	{
		if(sliderCtrl.GetSelectedItem().IsLocked())
		{
			// The error text fades in and out only for a locked skin the player cannot afford.
			if(!enoughCoins)
			{
				costErrorText.gameObject.SetActive(true);
				costErrorText.FadeIn();
				costErrorText.FadeOut(true);
			}
		}
	}
	
	private void HandleSelectItem(IItemToBuy item)
	{
		// Listeners get the new skin before the callback's play handler runs.
		if(onChangeSkinEvent != null)
			onChangeSkinEvent(item as Skin);

		if(callback != null)
			callback.OnButtonPlayPressed();
	}

	private void InitSkins()
	{
		List<IItemToBuy> items = new List<IItemToBuy>();
		skins = SkinsManager.Instance.GetSkins();
		// Items are copied one by one because a List<Skin> cannot be passed where a
		// List<IItemToBuy> is expected.
		for (int i = 0; i < skins.Count; i++)
		{
			Skin item = skins[i];
			items.Add(item);	
		}
		sliderCtrl.Init(items);
		sliderCtrl.AddRenderToAnimateColor(bg.GetComponent<MeshRenderer>());
	}

	/// <summary>
	/// Init the instance.
	/// </summary>
	public override void Init(){
		//init from base controller
		base.Init();
		
		if(images  != null)
			images.gameObject.SetActive(false);

		InitSkins();
	}
	
	/// <summary>
	/// This method is called only when user change from stage menu to play game
	/// to do some operations like in slider menus that are alwasy visible
	/// </summary>
	public override void ShowContent(){
		if(images  != null)
			images .gameObject.SetActive(true);
		// The stored skin is selected before reading the selection, so the buttons match the saved
		// skin, not the last one browsed.
		sliderCtrl.SelectItem(SkinsManager.Instance.GetSelectedSkinIndex());
		
		IItemToBuy item = sliderCtrl.GetSelectedItem();
		UpdateButtonsState(item);

		sliderCtrl.Show();

		StartCoroutine(ShowButtons());
	}
	
	public override void Show(){
		base.Show();

		wasShown = true;
		
		AudioController.Instance.DisableMusic();
		
		if(GameStateManager.Instance.GetGameInfo().CurrentState == GameStateType.MAIN_MENU)
		{
			// ShowUnlockSkin hides the player in the main menu, and this brings it back.
			PlayerController.Instance.GetPlayerInstance().gameObject.SetActive(true);
		}
		
		UpdateButtonsState(sliderCtrl.GetSelectedItem());

		costErrorText.gameObject.SetActive(false);

		GameStateManager.Instance.GetGameInfo().NewSkinUnlocked = false;
	}
	
	// Return the buttons.
	private IEnumerator ShowButtons(){
		ReleaseButtons();
		backButton.Show();
		playButton.Show();
		yield break;
	}

	public void HideContent(){
		
		// A coroutine cannot be started on an inactive GameObject, so that case hides everything
		// at once.
		if(gameObject.activeInHierarchy && init){
			StartCoroutine(HideContentWithDelay());
		} else {
			sliderCtrl.Hide();
			
			//hide buttons
			backButton.Hide();
			playButton.Hide();
			SetUnlockVisible(false);
			if(costPanel != null)
				costPanel.SetActive(false);
		}
	}

	private IEnumerator HideContentWithDelay(){
		SetUnlockVisible(false);

		backButton.Hide();
		yield return StartCoroutine(Utils.WaitForRealSeconds(0.1f));
		playButton.Hide();

		if(costPanel != null)
			costPanel.SetActive(false);
		
		if(images  != null)
			images .gameObject.SetActive(false);

		yield return StartCoroutine(Utils.WaitForRealSeconds(0.1f));
		// The selection goes back to the stored skin, so a skin browsed but not chosen is not kept
		// when the menu opens again.
		sliderCtrl.SelectItem(SkinsManager.Instance.GetSelectedSkinIndex());
		sliderCtrl.Hide();
	}
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public override void Hide(){
		base.Hide();
		
    	HideContent();

		if(images  != null)
			images .gameObject.SetActive(false);
		
		if(wasShown && !isPreviousMenuOfCurrent){
			AudioController.Instance.EnableMusic();
		}
		
		if (costErrorText != null)
		{
			costErrorText.Hide();
		}
	}
	
	/// <summary>
	/// Hides the base menu and the images but leaves the slider and buttons as they are.
	/// </summary>
	public void HideButNoContent()
	{
		base.Hide();
		if(images  != null)
			images .gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	public override void Update(){
		//only if the menu is visible, and allow input (after animations) can read input
		if(!visible || !allowInput) return;
		
		//back button
		if(backButton.pressed || Input.GetKeyDown(KeyCode.Escape)){
			if(callback != null){
				callback.OnButtonBackPressed();
			}
		}
		// Return works like the play button only while play is unlocked, and the selected item is
		// checked again before it is used.
		if(playButton != null && !playButton.IsLocked())
		{
			//instantly buy this item if it is not locked
			if(playButton.pressed || Input.GetKeyDown(KeyCode.Return)){
				IItemToBuy item = sliderCtrl.GetSelectedItem();
				if(item != null &&!item.IsLocked()){
					HandleSelectItem(item);
				}
			}
		}
		
		// Unlocking needs all three: an unlocked button, which means enough coins, a press, and a
		// locked skin selected.
		if(unlockSkinButton != null && !unlockSkinButton.IsLocked() && unlockSkinButton.pressed && sliderCtrl.GetSelectedItem().IsLocked())
		{
			ShowUnlockSkin();
		}
		
		// Clearing the flags every frame makes each press act only once.
		ReleaseButtons();
	}

	private void ShowUnlockSkin()
	{
		if(GameStateManager.Instance.GetGameInfo().CurrentState == GameStateType.MAIN_MENU)
		{
			PlayerController.Instance.GetPlayerInstance().gameObject.SetActive(false);
		}
		MenusController.Instance.ShowSkinBonus(this,0,sliderCtrl.GetSelectedItem());
	}

	/// <summary>
	/// Release user's buttons. Use this before turn on a button, to avoid input overlap.
	/// </summary>
	public override void ReleaseButtons (){
		base.ReleaseButtons();
		
		backButton.pressed = false;
		playButton.pressed = false;
		if(unlockSkinButton != null)
			unlockSkinButton.pressed = false;

	}

	private void UpdateCost(IItemToBuy item)
	{
		// Every skin has the same cost. For example, a cost of 100 with 100 coins passes the <=
		// test, so enoughCoins is true.
		int itemsCost = Constants.UNLOCK_SKIN_COST;
		
		costNumber.text = Utils.CostToString(itemsCost);
		
		enoughCoins = (itemsCost <= GameStateManager.Instance.GetGameInfo().TotalCoins);
	}

	private void SetUnlockVisible(bool visible){
		if(unlockSkinButton == null) return;

		// The parent is switched first. Show or Hide is then called only when the button's visible
		// flag differs from the state asked for.
		unlockSkinButton.transform.parent.gameObject.SetActive(visible);
		if(visible){
			if(!unlockSkinButton.visible){
				unlockSkinButton.Show();
			}
		} else {
			if(unlockSkinButton.visible){
				unlockSkinButton.Hide();
			}
		}
	}
	
	private void UpdateButtonsState(IItemToBuy item)
	{
		// Play is locked exactly when the skin is locked. The unlock button starts out as the
		// reverse, and for a locked skin it is locked again below when coins run short.
		playButton.SetLocked(item.IsLocked());
		
		if(unlockSkinButton != null)
			unlockSkinButton.SetLocked(!item.IsLocked());
		
		costPanel.SetActive(item.IsLocked());
		
		UpdateCost(item);

		if(unlockSkinButton != null){
			if(!item.IsLocked()){
				SetUnlockVisible(false);

				this.costErrorText.Hide();
			} else {
				SetUnlockVisible(true);

				unlockSkinButton.SetLocked(!enoughCoins);

				// While the player cannot afford the skin, the error text stays hidden until
				// HandleUnlockSkinButton shows it.
				if(unlockSkinButton.IsLocked()){
					costErrorText.Hide();
				}
			}
		}
	}
	
	private void HandleChangeSelectedItem(IItemToBuy item)
	{
		UpdateButtonsState(item);
	}
}
