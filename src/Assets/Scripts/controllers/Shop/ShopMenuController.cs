using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ShopMenuController : MenuController {
	public Button backButton;			// Back button.
	
	public IMainMenuCallback callback;	// Callback.

	public Transform images = null;

	public GameObject sliderPrefab;
	public Transform sliderContainer;
	private SliderMultipleController sliderCtrl;

	public SliderSettings sliderSettings = new SliderSettings();

	public override void Awake(){
		base.Awake();

		// Ensures the slider is created from the prefab only once, even if Awake runs again.
		if(sliderCtrl == null){
			GameObject obj = (GameObject)Instantiate(sliderPrefab);
			obj.transform.SetParent(sliderContainer);
			obj.transform.localPosition = Vector3.zero;

			sliderCtrl = obj.GetComponent<SliderMultipleController>();
			sliderCtrl.Configure(sliderSettings);
			sliderCtrl.OnItemButtonClick += HandleBuyInapp;
		}
	}

	private void HandleBuyInapp(IItemToBuy obj)
	{
		// Init fills the slider only with CoinsInapp items, so this cast holds for anything it
		// reports.
		InappsManager.Instance.PurchaseCoinsPack((CoinsInapp)obj);
	}
	
	/// <summary>
	/// Init the instance.
	/// </summary>
	public override void Init(){
		//init from base controller
		base.Init();

		if(images  != null)
			images .gameObject.SetActive(false);

		List<IItemToBuy> buildInapps = new List<IItemToBuy>();

		List<CoinsInapp> coinsInapps = InappsManager.Instance.GetCoinsInapps();

		for (int i = 0; i < coinsInapps.Count; i++)
		{
			CoinsInapp item = coinsInapps[i];
			buildInapps.Add(item);	
		}

		sliderCtrl.Init(buildInapps);



		sliderCtrl.Hide();

		// This compounds on every Init call. For example, two calls give 1.2 * 1.2 = 1.44 times
		// the prefab scale.
		sliderCtrl.transform.localScale *= 1.2f;
	}
	
	/// <summary>
	/// This method is called only when user change from stage menu to play game
	/// to do some operations like in slider menus that are alwasy visible
	/// </summary>
	public override void ShowContent(){
		if(images  != null)
			images .gameObject.SetActive(true);

		sliderCtrl.Show();

		ShowButtons();
	}
	
	// Return all the buttons.
	private void ShowButtons(){
		ReleaseButtons();
		backButton.Show();
	}
	
	/// <summary>
	/// Hide this instance.
	/// </summary>
	public override void Hide(){
		base.Hide();
		
		// Coroutines cannot start on an inactive object, so in that case everything is hidden at
		// once.
		if(gameObject.activeInHierarchy && init){
			StartCoroutine(HideContentWithDelay());
		} else {
			sliderCtrl.Hide();
			
			//hide buttons
			backButton.Hide();

			if(images  != null)
				images .gameObject.SetActive(false);
		}

	}
	
	public void HideContent(){
		
		if(gameObject.activeInHierarchy && init){
			StartCoroutine(HideContentWithDelay());
		} else {
			sliderCtrl.Hide();
			
			//hide buttons
			backButton.Hide();

			if(images  != null)
				images .gameObject.SetActive(false);
		}
		
	}
	
	private IEnumerator HideContentWithDelay(){
		sliderCtrl.Refresh();

		backButton.Hide();

		// The back button hides first, then the images after 0.1s, then the slider after another
		// 0.1s.
		yield return StartCoroutine(Utils.WaitForRealSeconds(0.1f));
		if(images  != null)
			images .gameObject.SetActive(false);

		yield return StartCoroutine(Utils.WaitForRealSeconds(0.1f));
		sliderCtrl.Hide();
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

		// Clearing the flags every frame keeps a single press from firing the callback on later
		// frames.
		ReleaseButtons();
	}
	
	/// <summary>
	/// Release user's buttons. Use this before turn on a button, to avoid input overlap.
	/// </summary>
	public override void ReleaseButtons (){
		base.ReleaseButtons();
		
		backButton.pressed = false;
	}
}
