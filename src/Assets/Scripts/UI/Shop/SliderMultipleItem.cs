/*
 * Shows one shop item that toggles on and off when its collider is clicked. It has a lock icon,
 * title, cost, count, currency and a purchase button. The button is locked when the item is locked
 * or, with checkCoinsCost, when coins fall short. Update turns the button's pressed flag into
 * OnButtonClick, and a click on a locked button shows the reason in the description text. Init
 * applies per-slider options and calls Refresh, which reloads the item and redraws each optional
 * part. SetSelected refuses locked items and reports changes through OnSelectionChanged.
 */
using UnityEngine;
using System;

public class SliderMultipleItem : MonoBehaviour 
{
	public SpriteRenderer spriteRender;
	public SpriteRenderer lockRender;
	public TMPro.TextMeshPro titleText;
	public TMPro.TextMeshPro costText;
	public bool titleIsNumber;
	public bool buttonIsNumber;
	
	public GameObject costPanel;

	public TMPro.TextMeshPro countText;

	public MeshRenderer titleBgRenderer;
	
	public delegate void OnSelectionChangedHandler(SliderMultipleItem itemScript);
	public event OnSelectionChangedHandler OnSelectionChanged;

	public event Action<IItemToBuy> OnButtonClick;

	[System.NonSerialized]
	public Color disabledSpriteColor = Color.grey;

	public bool selected = false;

	public Transform selectedSprite;
	public Transform boughtSprite;

	public IItemToBuy Item {get;set;}

	private long disabledRemainingTime;
	public TMPro.TextMeshPro descriptionText;
	[System.NonSerialized]
	public Color errorTextColor = Color.white;
	private FadeTextScript fadeDescriptionText;
	private FadeTextScript descriptionTextFade;

	public Transform shadow;

	private bool allowSelection = true;

	public Material disabledTitleMaterial;

	void Awake()
	{
		// The button is optional; without it no click handling is attached.
		if(button != null)
		{
			button.EventClick += HandleButtonClick;
		}
	}

	private float defaultTitleFontSize;
	private float defaultButtonTextFontSize;

	void Start()
	{
		defaultTitleFontSize = titleText.fontSize;
		// The button size may already have been captured by a Refresh that ran before Start.
		if(button != null && defaultButtonTextFontSize <= 0f)
		{
			defaultButtonTextFontSize = button.textMesh.fontSize;
		}
	}

	public void Init(IItemToBuy iItemToBuy, bool showShadows, 
	                 bool allowFloating, bool usePositionOffset,
	                 bool allowSelection, Material selectedMaterial,
	                 float titleFontSize)
	{
		this.Item = iItemToBuy;

		// A positive size is converted with Utils.RelativeScreenFontSize and also becomes the
		// default; zero or less keeps the prefab size.
		if(titleFontSize > 0f)
		{
			titleFontSize = Utils.RelativeScreenFontSize(titleFontSize);
			defaultTitleFontSize = titleFontSize;
			titleText.fontSize = titleFontSize;
		}

		if(usePositionOffset)
		{
			// The offset is added to the sprite's current world position.
			spriteRender.transform.position += Item.GetPositionOffset();
		}

		this.allowSelection = allowSelection;

		if(selectedMaterial != null)
		{
			selectedSprite.GetComponent<MeshRenderer>().material = selectedMaterial;
		}

		// A non-selectable item shows the selected marker permanently when a material is given,
		// and its collider is disabled so clicks cannot toggle it.
		if(!allowSelection)
		{
			if(selectedMaterial != null)
			{
				selectedSprite.gameObject.SetActive(true);
			}
			GetComponent<BoxCollider2D>().enabled = false;
		}

		Refresh();
		SetSelected(false);

		if(!allowFloating)
		{
			spriteRender.GetComponent<FloatingMov>().enabled = false;
		}

		if(!showShadows)
		{
			shadow.gameObject.SetActive(false);
		}

		if(descriptionText != null)
		{
			fadeDescriptionText = 
					descriptionText.GetComponent<FadeTextScript>();
		}
	}

	private void HandleButtonClick(ButtonBase btn)
	{
		// Only a locked button reacts here. A locked item explains its unlock condition; otherwise
		// the not-enough-coins message is shown.
		if(btn.IsLocked())
		{
			if(Item.IsLocked())
			{
				ShowLockInfo();
			}
			else
			{
				ShowErrorText("ERROR_NOT_ENOUGH_COINS");
			}
		}
	}
	
	[System.NonSerialized]
	public bool checkCoinsCost;
	public Button2 button;
	public int buttonTextDefaultCharCount;
	public TMPro.TextMeshPro currencyCode;
	
	public void Refresh()
	{
		Item.Refresh();
		spriteRender.sprite = Item.GetSprite();
		if(Item.IsLocked()) 
		{
			lockRender.enabled = true;
			spriteRender.color = disabledSpriteColor;
		}
		else
		{
			lockRender.enabled = false;
			spriteRender.color = Color.white;
		}

		if(titleText != null)
		{
			if(!titleIsNumber)
			{
				LocalizeText.SetLocalizedText(titleText,
				                              Item.GetName());
			}
			else
			{
				titleText.text = Item.GetName();
				titleText.font = Localization.DefaultNumbersFont;
			}
		}

		if(Item.GetTitleMaterial() != null)
		{
			// The title background takes the disabled material while the item is locked or
			// disabledRemainingTime is positive.
			if(Item.IsLocked() || disabledRemainingTime > 0)
			{
				titleBgRenderer.sharedMaterial = disabledTitleMaterial;
			}
			else
			{
				titleBgRenderer.sharedMaterial = Item.GetTitleMaterial();
			}
		}

		if(boughtSprite != null)
		{
			boughtSprite.gameObject.SetActive(Item.IsBought());
		}

		if(button != null)
		{
			// Refresh can run from Init before Start, so the default button size is captured here
			// as well.
			if(defaultButtonTextFontSize <= 0f)
			{
				defaultButtonTextFontSize = button.textMesh.fontSize;
			}
			if(!buttonIsNumber)
			{
				LocalizeText.SetLocalizedText(button.textMesh, 
				                              Item.GetButtonText());
			}
			else
			{
				button.textMesh.text = Item.GetButtonText();
				button.textMesh.font = Localization.DefaultNumbersFont;
				// Number texts are resized from the default size and buttonTextDefaultCharCount; a
				// count of zero keeps the current size.
				if(buttonTextDefaultCharCount > 0)
				{
					button.textMesh.fontSize =
							Utils.GetFontSizeForText(button.textMesh.text,
							                         defaultButtonTextFontSize,
							                         buttonTextDefaultCharCount,
							                         buttonTextDefaultCharCount);
				}
			}
			
			if(checkCoinsCost)
			{
				// With 50 coins and a cost of 80 the button locks, and clicking it then shows the
				// not-enough-coins message.
				int unlockedCoins = GameStateManager.Instance.GetTotalCoins();
				button.SetLocked(unlockedCoins < Item.GetCost() 
				                      || Item.IsLocked());
			}
			else
			{
				button.SetLocked(Item.IsLocked());
			}
		}


		if(countText != null)
		{
			countText.text = Item.GetCount().ToString();
			// The count shows only for an unlocked item with a count above zero.
			countText.gameObject.SetActive(!Item.IsLocked() && Item.GetCount() > 0);
		}

		if(costPanel != null)
		{
			costPanel.SetActive(!Item.IsLocked());
		}

		if(costText != null)
		{
			costText.text = Utils.CostToString(Item.GetCost());
		}

		if(currencyCode != null)
		{
			currencyCode.text = Item.GetCurrencyCode();
		}
	}

	void Update()
	{
		if(button != null && button.pressed)
		{
			button.pressed = false;
			if(OnButtonClick != null)
				OnButtonClick(Item);
		}
	}

	
	private void ShowLockInfo()
	{
		if(Item.IsLocked())
		{
			ShowErrorText(Item.GetLockDescription(), 
			              Item.GetLockDescriptionParams());
		}
	}
	
	private void ShowErrorText(string errorKey, params object[] args)
	{
		LocalizeText.SetLocalizedText(descriptionText, errorKey, args);
		descriptionText.color = errorTextColor;
		if(fadeDescriptionText != null)
		{
			fadeDescriptionText.FadeIn();
			fadeDescriptionText.FadeOut(true);
		}
	}
	
	public void SetSelected(bool selected, bool playSound = false)
	{
		if(!allowSelection)
			return;

		if(playSound)
		{
			AudioController.Instance.PlayMenuItemTooltip();
		}
		
		// Locked or disabled items keep their state and show their lock information instead, so
		// clicking one only explains why it cannot be chosen.
		if(Item.IsLocked() || disabledRemainingTime > 0)
		{
			ShowLockInfo();
			return;
		}
		
		this.selected = selected;

		if(selectedSprite != null)
		{
			selectedSprite.gameObject.SetActive(selected);
		}

		if(OnSelectionChanged != null)
		{
			OnSelectionChanged(this);
		}
	}

	public void ToggleSelected()
	{
		// Toggling plays the tooltip sound.
		SetSelected(!selected,true);
	}

	/// <summary>
	/// Unity calls this when the item's collider is clicked, which is why disabling the collider in
	/// Init blocks selection.
	/// </summary>
	void OnMouseDown()
	{
		ToggleSelected();
	}
}
