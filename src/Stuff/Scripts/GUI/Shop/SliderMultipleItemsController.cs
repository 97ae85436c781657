using UnityEngine;
using TMPro;
using System.Collections.Generic;
using System;

/// <summary>
/// Per-screen overrides passed to Configure and then to every item's Init.
/// </summary>
[Serializable]
public class SliderSettings
{
    public float separationOffset = -1f;
    public bool showItemShadows = true;
    public bool allowItemFloating = true;
    public bool useItemPositionOffset = true;
    public bool allowSelection = true;
    public float titleFontSize = -1;
    public Material itemSelectedMaterial;
    public string defaultDescriptionKey;
    
    public SliderSettings() { }
}

/// <summary>
/// Lays out shop items in a row of itemPrefab instances, spaced separationOffset apart along local
/// X.
/// </summary>
public class SliderMultipleItemsController : MonoBehaviour
{     
	public delegate void OnSelectionChangedHandler(SliderMultipleItemsController itemsController, SliderMultipleItem lastSelected);
	public event OnSelectionChangedHandler onSelectionChanged;

    public int currentPage;     
    public int itemsPerPage = 5;
    public float separationOffset = 20.0f;
    public GameObject itemPrefab;
    public float moveAnimationTime = 1.0f; //the time to take when moving to the next page
    public iTween.EaseType moveAnimationEase = iTween.EaseType.linear; //the curve type 
    public bool animating;

    private SliderSettings settings;
    private List<SliderMultipleItem> items = new List<SliderMultipleItem>();
    private float speedScale = 1.0f;

    public event Action<IItemToBuy> OnItemButtonClick;

    /// <summary>
    /// Must run before Init; CreateItems reads settings and throws if it is null.
    /// </summary>
    public void Configure(SliderSettings settings) //only component configuration, not items yet
    {
        // A separationOffset of zero or less keeps the controller's own spacing.
        if (settings.separationOffset > 0)
            separationOffset = settings.separationOffset;

        this.settings = settings;
    }


    //only items init; Concretely, this is called exclusively because the equipment screen relies on this to update after the player buys/equips a shopable.
    public void Init(List<IItemToBuy> items, TextMeshPro descriptionText, Color errorTextColor)
    {
        // Old items are destroyed and rebuilt, then positioned before paging.
        CreateItems(items, descriptionText, errorTextColor);
        SetPositions();

        //refresh items
        int pageAux = currentPage;
        // Set to -1 so GoToPage can never take its same-page early return.
        currentPage = -1;
        GoToPage(pageAux);
    }


    private void HandleOnItemSelectionChanged(SliderMultipleItem item) 
    {
        if (onSelectionChanged != null)
            onSelectionChanged(this, item);
    }

    private void CreateItems(List<IItemToBuy> itemToLoad, TextMeshPro descriptionText, Color errorTextColor)
    {
        // Destroy takes effect at the end of the frame, so the old objects still exist this frame;
        // clearing the list right away means only the new items are tracked.
        for (int i = 0; i < items.Count; i++)
            Destroy(items[i].gameObject);
        items.Clear();

        for (int i = 0; i < itemToLoad.Count; i++)
        {
            GameObject gObj = Instantiate(itemPrefab) as GameObject;
            gObj.transform.SetParent(transform); //set the items controller as the container (not the slider itself)
            gObj.transform.localPosition = Vector3.zero;

            SliderMultipleItem sliderMultipleItem = gObj.GetComponent<SliderMultipleItem>();

            //configure the component used for texts in the items (the title or the error message eg. item locked, require levels...)
            sliderMultipleItem.descriptionText = descriptionText;
            sliderMultipleItem.errorTextColor = errorTextColor;
            // Items created here always check their coin cost.
            sliderMultipleItem.checkCoinsCost = true;
            sliderMultipleItem.Init(itemToLoad[i], settings.showItemShadows, settings.allowItemFloating, settings.useItemPositionOffset, settings.allowSelection, settings.itemSelectedMaterial, settings.titleFontSize);
            sliderMultipleItem.OnSelectionChanged += HandleOnItemSelectionChanged;
            sliderMultipleItem.OnButtonClick += HandleOnItemButtonClick;

            items.Add(sliderMultipleItem);
        }
    }

    private void HandleOnItemButtonClick(IItemToBuy item)
    {
        if(OnItemButtonClick != null) //don't let the menu screen (eg. equipment screen) bubble up the event, receptor methods will be invoked directly.
            OnItemButtonClick(item); //let the shop controller know that an item was clicked, so that it can open the confirmation (or whatever...) popup accordingly.
    }

    public void Refresh()
    {
        for (int i = 0; i < items.Count; i++)
        {
            SliderMultipleItem sliderMultipleItem = items[i];
            sliderMultipleItem.Refresh();
        }
    }

    /// <summary>
    /// Deselects every item and refreshes each one so its visuals match.
    /// </summary>
    public void ClearSelection()
    {
        for (int i = 0; i < items.Count; i++)
        {
            SliderMultipleItem sliderMultipleItem = items[i];
            sliderMultipleItem.SetSelected(false, false);
            sliderMultipleItem.Refresh();
        }
    }

    private void SetPositions()
    {
        Vector3 pos = Vector3.zero;

        for (int i = 0; i < items.Count; i++)
        {
            GameObject gObj = items[i].gameObject;
            // Item i sits at separationOffset * i: with 20 the X positions are 0, 20, 40, 60, 80.
            gObj.transform.localPosition = new Vector3(pos.x,pos.y,pos.z)
                + ((Vector3.right * separationOffset) * i);
        }
    }

    public void NextPage()
    {
    }

	public void PreviousPage()
    {
    }

    private Vector3 GetDistanceBetweenItems()
    {
        Vector3 dist
                = items[1].transform.localPosition
                - items[0].transform.localPosition;
        return dist;
    }

    public void GoToPage(int page)
    {
        if (page == currentPage)
            return;

        // Shifts left by half the row width; 5 items at 20 spacing move 40 units, putting the
        // middle item at the origin.
        transform.localPosition += Vector3.left * (separationOffset) * ((items.Count - 1)/2f);
    }

    public void SelectItem(int itemIndex)
    {

        // itemIndex must be within items, or this throws ArgumentOutOfRangeException. Other items
        // keep their current selection.
        SliderMultipleItem item = items[itemIndex];

        item.SetSelected(true, false);
    }

    public void CollectSelectedItems(ref List<IItemToBuy> selectedItems)
    {
        selectedItems.Clear(); //avoid the array accumulates previous clicks results.
        for (int i = 0; i < items.Count; i++)
        {
            SliderMultipleItem item = items[i];

            if (item.selected && !item.Item.IsDisabled() && !item.Item.IsBought()) //if an item is disabled but it's selected we don't want to show the player the buy now button
                selectedItems.Add(item.Item);
        }
    }

    /// <summary>
    /// The first selected item in list order, or null when none is selected or the list is empty.
    /// </summary>
    public SliderMultipleItem GetFirstSelectedItem()
    {
        for (int i = 0; i < items.Count; i++)
        {
            SliderMultipleItem item = items[i];

            if (item.selected)
                return item;
        }

        return null;
    }
}
