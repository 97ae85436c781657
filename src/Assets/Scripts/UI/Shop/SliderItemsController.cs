/*
 * Lays out one SliderItem per list entry in a row. It shows a selection by sliding the whole row
 * so the chosen item is centred, scaling that item up, and tinting two renderer lists with a
 * colour that cycles each step. SelectItem is the single path for changing selection: it shrinks
 * the old item, starts the iTween move, colour and scale animations, and raises the change event.
 * animating stays true from a selection until the move tween's completion callback clears it.
 */
using UnityEngine;
using System.Collections.Generic;

public class SliderItemsController : MonoBehaviour 
{
	public int selectedIndex;

	public GameObject itemPrefab;

	public float separationOffset = 20f;

	public float moveAnimationTime = 1;
	public iTween.EaseType moveAnimationEase = iTween.EaseType.linear;
	
	public List<MeshRenderer> toAnimateColor;
	public List<MeshRenderer> toAnimateColor2;
	public float scaleAnimationAmount = 1.5f;
	public float scaleAnimationTime = .5f;
	public iTween.EaseType scaleAnimationEase = iTween.EaseType.linear;

	public Color[] colors;
	public Color disableColor;
	private int currentColor;
	public Color[] colors2;
	public Color disableColor2;
	
	public bool animating;
	private float speedScale = 1f;

	private List<SliderItem> items = new List<SliderItem>();

	public delegate void OnChangeSelectedItemHandler(IItemToBuy item);
	public event OnChangeSelectedItemHandler onChangeSelectedItemEvent;

	public void Configure(SliderSettings settings)
	{
		// Zero or negative spacing in the settings keeps the inspector value.
		if(settings.separationOffset > 0)
		{
			separationOffset = settings.separationOffset;
		}
	}
	
	public void Init(List<IItemToBuy> items)
	{
		CreateItems(items);
		SetPositions();
		// Setting selectedIndex to -1 lets SelectItem accept the previous index again and skip
		// shrinking an old item, so the row jumps there without animation. If that index is
		// outside the new list, nothing is selected and selectedIndex stays -1.
		int prevSelected = selectedIndex;
		selectedIndex = -1;
		SelectItem(prevSelected, false);
	}

	private void CreateItems(List<IItemToBuy> itemToLoad)
	{
		// Entry i here is built from entry i of the input list, so selectedIndex indexes both
		// lists.
		items.Clear();

		for(int i = 0; i < itemToLoad.Count; i++)
		{
			GameObject item = Instantiate(itemPrefab) as GameObject;
			item.transform.SetParent(transform);
			item.transform.localPosition = Vector3.zero;
			SliderItem script = item.GetComponent<SliderItem>();
			script.Init(itemToLoad[i]);
			items.Add(script);
		}
	}

	public void Refresh()
	{
		for (int i = 0; i < items.Count; i++) 
		{
			SliderItem item = items[i];
			item.Refresh();
		}
	}

	private void SetPositions()
	{
		// Items are spaced separationOffset apart along x from this object's local position at
		// layout time; with a spacing of 20, the third item sits 40 units right of the first.
		Vector3 itemsOffset = transform.localPosition;

		for(int i = 0; i < items.Count; i++)
		{
			GameObject item = items[i].gameObject;
			item.transform.localPosition = itemsOffset + Vector3.right * separationOffset * i;
		}
	}

	public bool SelectNext()
	{
		return SelectItem(selectedIndex + 1);
	}

	public bool SelectPrevious()
	{
		return SelectItem(selectedIndex - 1);
	}

	/// <summary>
	/// Regrows the current item from unit scale and reapplies the current colour without advancing
	/// the cycle.
	/// </summary>
	public void Reselect()
	{
		items[selectedIndex].transform.localScale = Vector3.one;
		AnimateScaleIn(items[selectedIndex].gameObject, true);
		AnimateColor(true, false, false);
	}

	/// <summary>
	/// A running slide restarts toward the same item with the new duration.
	/// </summary>
	public void UpdateAnimationSpeed(float speedScale)
	{
		this.speedScale = speedScale;
		if(animating)
		{
			AnimatePosition(true, items[selectedIndex].gameObject);
		}
	}

	public bool SelectItem(int itemToSelect, bool animate = true)
	{
		// Returns false for an out-of-range or unchanged index, which the slider treats as hitting
		// an end.
		if(itemToSelect < 0 || 
		   itemToSelect >= items.Count)
		{
			return false;
		}

		if(itemToSelect == selectedIndex)
			return false;
		
		bool movingForward = true;
		
		if(selectedIndex >=0)
		{
			AnimateScaleDown(items[selectedIndex].gameObject, animate);
			items[selectedIndex].SetSelected(false);
			// The direction only decides whether the colour cycle steps forward or back.
			movingForward = (selectedIndex <= itemToSelect);
		}
		
		selectedIndex = itemToSelect;
		SliderItem itemToSelectScript = items[selectedIndex];

		// Set before the tweens start; only SelectionCompletedHandler clears it.
		animating = true;
		AnimatePosition(animate, itemToSelectScript.gameObject);
		AnimateColor(animate, movingForward);
		AnimateScaleIn(itemToSelectScript.gameObject, animate);
		itemToSelectScript.SetSelected(true);

		if(onChangeSelectedItemEvent != null)
		{
			onChangeSelectedItemEvent(itemToSelectScript.Item);
		}

		return true;
	}

	private void SelectionCompletedHandler()
	{
		animating = false;
	}

	private void AnimateColor(bool animate, bool movingForward, bool changeColor = true)
	{
		if(changeColor)
		{
			// The colour index wraps both ways: with three colours, forward from 2 gives 0 and
			// back from 0 gives 2. colors2 is read with the same index, so it needs at least as
			// many entries as colors.
			if(movingForward)
			{
				currentColor = (currentColor + 1) % colors.Length;
			}
			else
			{
				--currentColor;
				if (currentColor < 0)
				{
					currentColor = colors.Length-1;
				}
			}
		}

		// A locked selection shows the disable colours while currentColor still advances.
		bool selectedItemLocked = items[selectedIndex].Item.IsLocked();

		Color selectedColor = 
				((selectedItemLocked) ? disableColor : colors[currentColor]);
		Color selectedColor2 = 
				((selectedItemLocked) ? disableColor2 : colors2[currentColor]);
		
		foreach(MeshRenderer rend in toAnimateColor)
		{
			// Stopping the named tween first keeps successive selections from running competing
			// fades; each fade takes half the move time.
			iTween.StopByName(rend.gameObject,"ColorTo");
			
			if(animate)
			{
				iTween.ColorTo(rend.gameObject, 
				               iTween.Hash("name","ColorTo", "color", selectedColor, 
				                           "time", (animate) ? 
				                                moveAnimationTime * speedScale * 0.5f : 0f, 
				                           "NamedColorValue", 
				                                iTween.NamedValueColor._TintColor, 
				                                "ignoretimescale", true));
			}
			else
			{
				SetTintColor(rend, selectedColor);
			}
		}

		foreach(MeshRenderer rend in toAnimateColor2)
		{
			iTween.StopByName(rend.gameObject,"ColorTo");
			
			if(animate)
			{
				iTween.ColorTo(rend.gameObject, 
				               iTween.Hash("name","ColorTo", "color", selectedColor2, 
				                           "time", (animate) ? 
				                                moveAnimationTime * speedScale * 0.5f : 0f, 
				                           "NamedColorValue", 
				                                iTween.NamedValueColor._TintColor, 
				                                "ignoretimescale", true));
			}
			else
			{
				SetTintColor(rend, selectedColor2);
			}
		}
	}

	private void SetTintColor(MeshRenderer mesh, Color color)
	{
		mesh.material.SetColor("_TintColor", color);
	}

	/// <summary>
	/// The row moves to the negative of the item's local position, which brings that item to the
	/// parent's origin while the row is unscaled and unrotated.
	/// </summary>
	private void AnimatePosition(bool animate, GameObject selecteObject)
	{
		iTween.StopByName(gameObject,"MoveToSelected");
		
		if(animate)
		{	
			// ignoretimescale keeps the slide running under a paused or slowed time scale, and the
			// completion callback clears animating.
			iTween.MoveTo(gameObject, 
			              iTween.Hash(
							"name","MoveToSelected",
			              	"position", -selecteObject.transform.localPosition, 
							"time", (animate) ? moveAnimationTime * speedScale : 0f, 
			              	"easetype", moveAnimationEase, 
							"islocal", true, 
			              	"ignoretimescale", true,
			              	"oncomplete","SelectionCompletedHandler", 
			              	"oncompletetarget",gameObject));
		}
		else
		{
			gameObject.transform.localPosition = -selecteObject.transform.localPosition;
		}
	}
	
	private void AnimateScaleIn(GameObject obj, bool animate)
	{
		// Scale-in and scale-down share one tween name, so starting either cancels the other on
		// the same object.
		iTween.StopByName(obj,"ScaleItem");
		
		if(animate)
		{	
			iTween.ScaleTo(obj,
			               iTween.Hash(
							"name","ScaleItem",
			               	"scale",Vector3.one * scaleAnimationAmount,
							"time",(animate) ? scaleAnimationTime * speedScale : 0f, 
			               	"easetype",scaleAnimationEase, 
			               	"ignoretimescale",true));
		}
		else
		{
			obj.transform.localScale = Vector3.one * scaleAnimationAmount;
		}
	}

	private void AnimateScaleDown(GameObject obj, bool animate)
	{
		iTween.StopByName(obj,"ScaleItem");
		
		if(animate)
		{	
			iTween.ScaleTo(obj,
			               iTween.Hash(
							"name","ScaleItem",
			               	"scale",Vector3.one,
							"time",(animate) ? scaleAnimationTime * speedScale : 0f, 
			               	"easetype",scaleAnimationEase,
			               	"ignoretimescale",true));
		}
		else
		{
			obj.transform.localScale = Vector3.one;
		}
	}
}
