/*
 * Wraps a SliderMultipleItemsController whose items can be selected together, forwarding its item
 * button clicks and selection changes. It also manages one description line. That line shows a
 * default text after Init, the chosen item's localized description with a fade-in then fade-out on
 * each change, and error messages in errorTextColor. Configure must run before Init for the
 * default text to be set.
 */
using UnityEngine;
using System.Collections.Generic;

public class SliderMultipleController : MonoBehaviour 
{
	public SliderMultipleItemsController itemsController;
	
	public delegate void OnBuyItemHandler(IItemToBuy item);
	public event OnBuyItemHandler onBuyItemEvent;
	public delegate void OnSelectionChangedHandler(
	                                        SliderMultipleController sliderController);
	public event OnSelectionChangedHandler onSelectionChanged;

	public event System.Action<IItemToBuy> OnItemButtonClick;

	private List<IItemToBuy> items;

	public TMPro.TextMeshPro descriptionText;

	public string defaultDescriptionKey;
	private string defaultDescription;
	
	[System.NonSerialized]
	public Color errorTextColor = Color.white;

	private FadeTextScript fadeDescriptionText;

	void Awake()
	{
		itemsController.onSelectionChanged += HandleChangeSelectedItems;
		itemsController.OnItemButtonClick += HandleItemButtonClick;
		if(descriptionText != null)
		{
			fadeDescriptionText = 
					descriptionText.GetComponent<FadeTextScript>();
		}
	}

	private void HandleItemButtonClick(IItemToBuy obj)
	{
		if(OnItemButtonClick != null)
		{
			OnItemButtonClick(obj);
		}
	}

	private void HandleChangeSelectedItems(SliderMultipleItemsController itemsController,
	                                       SliderMultipleItem lastSelected) 
	{
		// Uses the item's description as the localization key, with its localized name as the
		// argument.
		LocalizeText.SetLocalizedText(descriptionText, 
		                              lastSelected.Item.GetDescription(), 
		                              lastSelected.Item.GetLocalizedName());
		descriptionText.color = Color.white;
		FadeDescription();
		if(onSelectionChanged != null)
		{
			onSelectionChanged(this);
		}
	}

	private void FadeDescription()
	{
		if(fadeDescriptionText != null)
		{
			fadeDescriptionText.FadeIn();
			fadeDescriptionText.FadeOut(true);
		}
	}

	public void Configure(SliderSettings settings)
	{
		// A non-empty key from the settings replaces the inspector key. The text is resolved here,
		// so Init shows whatever the last Configure produced.
		if(!string.IsNullOrEmpty(settings.defaultDescriptionKey))
			defaultDescriptionKey = settings.defaultDescriptionKey;

		if(!string.IsNullOrEmpty(defaultDescriptionKey))
			defaultDescription = Localization.GetText(defaultDescriptionKey, true);

		itemsController.Configure(settings);
	}

	public void Init(List<IItemToBuy> items)
	{
		this.items = items;
		// errorTextColor is handed down so item-level messages use the same error colour.
		itemsController.Init(items, descriptionText, errorTextColor);
		descriptionText.text = defaultDescription;
		descriptionText.color = Color.white;
	}

	public void ShowErrorMessage(string msg)
	{
		descriptionText.text = msg;
		descriptionText.color = errorTextColor;
	}

	public void Refresh()
	{
		itemsController.Refresh();
	}

	public void Show()
	{
		gameObject.SetActive(true);
		// Showing clears every selection and empties the description.
		itemsController.ClearSelection();
		descriptionText.text = string.Empty;
	}

	public void Hide()
	{
		gameObject.SetActive(false);
		if(fadeDescriptionText != null)
		{
			fadeDescriptionText.Hide();
		}
	}

	public void SelectItem(int i)
	{
		itemsController.SelectItem(i);
	}

	public void CollectSelectedItems(ref List<IItemToBuy> selectedItems)
	{
		itemsController.CollectSelectedItems(ref selectedItems);
	}
}
