/*
 * Menu screen that lists every powerup from PowerupsManager in a slider and equips one when its
 * item button is clicked. Awake builds the slider once from a prefab and subscribes to it; Init
 * fills it and hides it; ShowContent reveals the slider, the images and the buttons. Update polls
 * the play and back buttons and the Return and Escape keys, forwards presses to the callback, then
 * clears the pressed flags. Hiding is staggered with short delays when the object is active and
 * initialized; otherwise everything is hidden at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class PowerupsMenuController : MenuController
{
    public Button backButton;
    public Button playButton;
    public IMainMenuCallback callback;
    public Transform images;
    public SliderSettings sliderSettings = new SliderSettings();

    public GameObject sliderPrefab;

    private SliderMultipleController sliderCtrl;

    public Transform sliderContainer;

    public override void Awake()
    {
        base.Awake();

        // This guard makes the slider get created and subscribed only once, even if Awake runs
        // again.
        if (sliderCtrl == null)
        {
            GameObject obj = (GameObject)Instantiate(sliderPrefab);
            obj.transform.SetParent(sliderContainer);
            // After SetParent, zeroing the local position places the slider at the container's
            // origin.
            obj.transform.localPosition = Vector3.zero;
            sliderCtrl = obj.GetComponent<SliderMultipleController>();
            sliderCtrl.Configure(sliderSettings);
            sliderCtrl.OnItemButtonClick += HandleEquipPower;
        }
    }

    public override void Init()
    {
        base.Init();

        if (images != null) images.gameObject.SetActive(false);

        List<IItemToBuy> items = new List<IItemToBuy>();
        List<Powerup> powerups = PowerupsManager.Instance.GetPowerups();
        for (int i = 0; i < powerups.Count; i++)
        {
            Powerup p = powerups[i];
            items.Add(p);            
        }

        // The slider is filled while hidden; ShowContent makes it visible later.
        sliderCtrl.Init(items);
        sliderCtrl.Hide();
    }

    public override void ShowContent()
    {
        if (images != null) images.gameObject.SetActive(true);
        sliderCtrl.Show() ;
        ShowButtons();
    }

    void ShowButtons()
    {
        // Stale presses are cleared before the buttons appear, so an earlier press does not fire
        // at once.
        ReleaseButtons();
        backButton.Show();
        playButton.Show();
    }

    public override void Hide()
    {
        base.Hide();
        HideContent();
    }

    public void HideButNoContent()
    {
        base.Hide();
        if (images != null) images.gameObject.SetActive(false);
    }

    public void HideContent()
    {
        // Coroutines need an active object, so an inactive or uninitialized menu hides everything
        // immediately.
        if (gameObject.activeInHierarchy && init)
        {
            StartCoroutine(HideContentWithDelay());
        }
        else { 
            sliderCtrl.Hide();
            backButton.Hide();
            playButton.Hide();
            if (images != null) images.gameObject.SetActive(false);
        }
    }


    System.Collections.IEnumerator HideContentWithDelay()
    {
        sliderCtrl.Refresh();
        backButton.Hide();
        // The 0.1 s gaps hide the back button first, then the play button and images, then the
        // slider.
        yield return StartCoroutine(Utils.WaitForRealSeconds(0.1f));
        playButton.Hide();
        if (images != null) images.gameObject.SetActive(false);
        yield return StartCoroutine(Utils.WaitForRealSeconds(0.1f));
        sliderCtrl.Hide();
    }

    public override void Update()
    {
        // Input is ignored unless the menu is visible and allowInput is set.
        if (!visible || !allowInput) return;

        if (playButton.pressed || Input.GetKeyDown(KeyCode.Return))
        {
            if(callback != null) callback.OnButtonPlayPressed();
        }

        if (backButton.pressed || Input.GetKeyDown(KeyCode.Escape))
        {
            if (callback != null) callback.OnButtonBackPressed();
        }

        // Flags are cleared every frame, so each press is handled once.
        ReleaseButtons();
    }

    void UpdateCost()
    {
    }

    private void HandleEquipPower(IItemToBuy obj)
    {
        (obj as Powerup).Equip();
        // The cost is taken by adding its negative to the coins, and the slider is refreshed
        // afterwards.
        GameStateManager.Instance.AddCoins(-obj.GetCost());
        PowerupsManager.Instance.OnPowerUpBought((obj as Powerup));
        sliderCtrl.Refresh();
    }

    public override void ReleaseButtons()
    {
        base.ReleaseButtons();
        backButton.pressed = false;
        playButton.pressed = false;
    }
}
