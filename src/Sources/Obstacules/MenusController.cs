/*
 * Coordinates the game's menus. On Awake it subscribes to the show and hide events of each
 * MenuController among its children, keeps the last shown one as currentMenu, and toggles the
 * add-coins control. Callers reach it through a lazily found singleton to open gift, skin and shop
 * screens with a menu to return to, and to switch the menu camera.
 */
using UnityEngine;

public class MenusController : MonoBehaviour {

	public CameraBaseController menuCamera;
	public CommonMenuController commonMenu;
	public BonusController bonusController;
	public SkinsMenuController skinsMenuController;
	public ShopController shopController;

	public MenuController currentMenu;

	private static MenusController _instance = null;
	public static MenusController Instance
	{
		get
		{
			// The instance is looked up by the "Menus" tag on first access and then cached, so a
			// GameObject with that tag and this component must exist.
			if (_instance == null)
			{
				_instance = GameObject.FindGameObjectWithTag("Menus").GetComponent<MenusController>();
			}

			return _instance;
		}
	}

	private void Awake()
	{
		MenuController[] menus = GetComponentsInChildren<MenuController>();
		foreach (var menu in menus)
		{
			menu.EventShow += OnShowMenu;
			menu.EventHide += OnHideMenu;
		}
	}

	private void OnShowMenu(MenuController obj)
	{
		currentMenu = obj;
		if (obj is ShopMenuController || obj is PauseMenuController)
		{
			commonMenu.HideAddCoins();
		}
		else
		{
			commonMenu.ShowAddCoins();
		}
	}

	private void OnHideMenu(MenuController obj)
	{
		// Only the current menu is cleared, so a late hide of an older menu does not wipe a newer
		// one.
		if (currentMenu == obj)
		{
			currentMenu = null;
		}
	}

	public void ShowGiftMenu(MenuController previousMenu)
	{
		GiftState giftState = GameStateManager.Instance.GetGiftState();
		if (giftState.IsGiftAvailable())
		{
			// An available gift is consumed at once. Otherwise the gift follows a video when one
			// exists, or is shown directly.
			giftState.ConsumeGift();
			ShowGift(previousMenu);
		}
		else
		{
			if (VideoAdsController.Instance.ExistsVideoAvailable())
			{
				VideoAdsController.Instance.ShowVideo(() => ShowGift(previousMenu));
			}
			else
			{
				ShowGift(previousMenu);
			}
		}
	}

	private void ShowGift(MenuController previousMenu)
	{
		bonusController.previousMenu = previousMenu;
		bonusController.ShowBonus(BonusType.GIFT, 0.0f);
	}

	public void ShowSkinsMenu(MainMenuController previousMenu)
	{
		skinsMenuController.previousMenu = previousMenu;
		skinsMenuController.Show();
	}

	public void ShowSkinBonus(MenuController previousMenu, float delay = 0.75f, IItemToBuy skinToUnlock = null)
	{
		bonusController.previousMenu = previousMenu;
		bonusController.ShowBonus(BonusType.SKIN, delay, skinToUnlock);
	}

	public void ShowShopMenu()
	{
		// The shop returns to the last shown menu, which may be null.
		shopController.previousMenu = currentMenu;
		shopController.ShowShop();
	}

	public void EnableMenus()
	{
		menuCamera.cam.enabled = true;
	}

	public void EnableMenus(bool showCommonMenu)
	{
		menuCamera.cam.enabled = true;
		if (showCommonMenu)
		{
			commonMenu.Show();
		}
		else
		{
			commonMenu.Hide();
		}
	}

    public void DisableMenus()
    {
        menuCamera.cam.enabled = false;
		commonMenu.Hide();
    }
}
