/*
 * Drives a horizontal shop carousel from mouse drags, arrow keys and on-screen arrow buttons, and
 * raises a buy event for the centred item. Each frame, Update first checks the buy button or the
 * Return key. UpdateMouseInput then turns horizontal drag distance into a queue of whole steps in
 * accMoves. UpdateMovingDirectionSwipe turns that queue, or held input, into one step direction,
 * which Update hands to the SliderItemsController. Init must run before Show, because Show
 * reselects the stored index.
 */
using UnityEngine;
using System.Collections.Generic;

public class SliderController : MonoBehaviour 
{
	public SliderItemsController itemsController;

	public Button buyButton;
	public Button leftButton;
	public Button rightButton;
	private float movingDirection;
	private float touchNavigationCooldown = 0.1f;
	private float startNavigationCooldown = 0.5f;
	private bool forceMovement = true;

	private bool breakTouch;

	private float currentNavCooldown;

	public TMPro.TextMeshPro descriptionText;

	[System.NonSerialized]
	public Color errorTextColor = Color.white;

	[System.NonSerialized]
	public bool showArrows = true;

	public delegate void OnBuyItemHandler(IItemToBuy item);
	public event OnBuyItemHandler onBuyItemEvent;
	public delegate void OnChangeSelectedItemHandler(IItemToBuy item);
	public event OnChangeSelectedItemHandler onChangeSelectedItemEvent;
	/// <summary>
	/// Relays the new selection, then locks the buy button when the item is locked or already
	/// bought, so Update can buy only an unlocked, unowned item.
	/// </summary>
	private void HandleChangeSelectedItems(IItemToBuy item) 
	{
		if(onChangeSelectedItemEvent != null)
		{
			onChangeSelectedItemEvent(item);
		}

		if(buyButton == null)
			return;
		
		if(item.IsLocked())
		{
			buyButton.SetLocked(true);
		}
		else if(item.IsBought())
		{
			buyButton.SetLocked(true);
		}
		else
		{
			buyButton.SetLocked(false);
		}
	}

	void Awake()
	{
		itemsController.onChangeSelectedItemEvent += HandleChangeSelectedItems;
	}

	public void Configure(SliderSettings settings)
	{
		itemsController.Configure(settings);
		
		// The arrows sit one and a half item spacings either side of centre; with a spacing of 20
		// they land at x = -30 and x = 30.
		leftButton.transform.localPosition = itemsController.separationOffset * Vector3.left * 3f / 2f;
		rightButton.transform.localPosition = itemsController.separationOffset * Vector3.right * 3f / 2f;

		currentNavCooldown = 0;
	}

	public void AddRenderToAnimateColor(MeshRenderer rend)
	{
		itemsController.toAnimateColor2.Add(rend);
	}

	public void Init(List<IItemToBuy> items)
	{
		// Update and GetSelectedItem index this list with the items controller's selectedIndex,
		// which lines up because that controller builds one entry per element in the same order.
		this.items = items;
		itemsController.Init(items);

		// showArrows is read here, so it must be set before Init.
		leftButton.gameObject.SetActive(showArrows);
		rightButton.gameObject.SetActive(showArrows);
	}

	public void Show()
	{
		gameObject.SetActive(true);
		itemsController.Reselect();
		itemsController.Refresh();
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// accMoves holds whole steps not yet performed, positive for rightward drags; accumulatedDelta
	/// holds the leftover pixels below one step.
	/// </summary>
	private bool mousePressed;
	private float minDeltaToMove = 75f;
	private Vector3 mousePosition = Vector3.zero;
	private float accumulatedDelta = 0f;
	private int accMoves = 0;
	private int prevAccMoves = 0;
	private bool firstMove = false;

	private void UpdateMouseInput()
	{

		bool prevMousePressed = mousePressed;
		mousePressed = Input.GetMouseButton(0);

		Vector3 mousePos = Input.mousePosition;

		float delta = 0;
		// The press frame adds no movement, because mousePosition still holds the pointer position
		// from before the press.
		if(!prevMousePressed && mousePressed)
		{
			delta = 0f;
		}
		else if(prevMousePressed || mousePressed)
		{
			delta = mousePos.x - mousePosition.x;
		}

		mousePosition = mousePos;

		if(mousePressed)
		{
			accumulatedDelta += delta;

			// Whole 75-pixel steps move into accMoves and the signed remainder carries over: a
			// 160-pixel rightward drag adds 2 and leaves 10, and the same drag leftward adds -2
			// and leaves -10.
			int sign = (accumulatedDelta > 0) ? 1 : -1;
			float absAcc = Mathf.Abs(accumulatedDelta);
			
			accMoves += Mathf.FloorToInt(absAcc / minDeltaToMove) * sign;
			accumulatedDelta = ((Mathf.Abs(accumulatedDelta) % minDeltaToMove) * sign);
		}
		else
		{
			accumulatedDelta = 0;
		}
	}

	private void UpdateMovingDirectionSwipe()
	{
		movingDirection = 0;
		forceMovement = false;
	
		bool inputHeld = Input.GetMouseButton(0) || Input.GetKey(KeyCode.LeftArrow)
		   || Input.GetKey(KeyCode.RightArrow);
		bool inputDown = Input.GetMouseButtonDown(0) || Input.GetKeyDown(KeyCode.LeftArrow)
		   || Input.GetKeyDown(KeyCode.RightArrow);

		// Zeroing the cooldown when a new queue starts lets its first step happen on this frame.
		if(prevAccMoves == 0 && accMoves != 0)
		{
			firstMove = true;
			currentNavCooldown = 0;
		}
		
		if(accMoves != 0)
		{
			currentNavCooldown -= TimeController.Instance.RealDeltaTime;
			if(currentNavCooldown > 0f)
			{
				return;
			}

			// A rightward drag selects the previous item, so the strip follows the finger.
			movingDirection = (accMoves > 0) ? -1 : 1;
			if(accMoves < 0)
			{
				accMoves++;
			}
			else
			{
				accMoves--;
			}

			int absAccMoves = Mathf.Abs(accMoves);

			// The wait before the next queued step shrinks as the queue grows. It is 0.1 s with at
			// most one step left, 0.05 s with two or three, and none with four or more, so a long
			// fling catches up quickly.
			if(absAccMoves <= 1)
			{
				currentNavCooldown = 0.1f;
			}
			else if(absAccMoves >= 4)
			{
				currentNavCooldown = 0f;
			}
			else
			{
				currentNavCooldown = 0.05f;
			}

			// Forcing movement lets queued steps interrupt a running slide in Update. Clearing the
			// arrows' pressed flags stops them adding a step of their own.
			forceMovement = true;
			firstMove = false;
			leftButton.pressed = false;
			rightButton.pressed = false;
			
		}
		else
		{
			bool leftButtonPressed = (leftButton.pressed && mousePressed);
			bool rightButtonPressed = (rightButton.pressed && mousePressed);
			
			if(Input.GetKey(KeyCode.LeftArrow) || leftButtonPressed)
			{
				movingDirection = -1;
			}
			
			if(Input.GetKey(KeyCode.RightArrow) || rightButtonPressed)
			{
				movingDirection = 1;
			}

			leftButton.pressed = leftButtonPressed;
			rightButton.pressed = rightButtonPressed;
			
			// A fresh press moves once at once and then waits startNavigationCooldown (0.5 s);
			// while the input is held, repeats follow every touchNavigationCooldown (0.1 s).
			if(inputDown)
			{
				currentNavCooldown = startNavigationCooldown;
			}

			forceMovement = (inputDown && movingDirection != 0);
			
			if(inputHeld 
			   && movingDirection != 0 
			   && (!inputDown))
			{
				currentNavCooldown -= TimeController.Instance.RealDeltaTime;
				if(inputDown || currentNavCooldown <= 0f)
				{
					currentNavCooldown = touchNavigationCooldown;
					forceMovement = true;
				}
			}
		}

		// After a step was refused at an end of the list, movement stays blocked and queued drag
		// steps are dropped while that input is held; a release or a new press ends the block.
		if(breakTouch)
		{
			if(inputHeld && !inputDown)
			{
				forceMovement = false;
				movingDirection = 0;
			}
			else
			{
				breakTouch = false;
			}

			accMoves = 0;
			accumulatedDelta = 0;
		}

		prevAccMoves = accMoves;
	}

	void Update()
	{
		UpdateMouseInput();
		if(buyButton != null && !buyButton.IsLocked())
		{
			if(buyButton.pressed || Input.GetKeyDown(KeyCode.Return))
			{
				if(onBuyItemEvent != null && items != null)
				{
					onBuyItemEvent(items[itemsController.selectedIndex]);
				}
				buyButton.pressed = false;
			}
		}

		UpdateMovingDirectionSwipe();

		// A step normally waits for the slide to finish; forced movement goes through at once.
		if(!itemsController.animating || forceMovement)
		{
			if(movingDirection < 0)
			{
				if(itemsController.SelectPrevious()) 
				{
					AudioController.Instance.PlayMenuSlice();
				}
				else
				{
					// Selection returns false past either end, which plays the locked sound and
					// starts the breakTouch block.
					breakTouch = true;
					AudioController.Instance.PlayMenuButtonLocked();
				}
			}
			else if(movingDirection > 0)
			{
				if(itemsController.SelectNext()) 
				{
					AudioController.Instance.PlayMenuSlice();
				}
				else
				{
					breakTouch = true;
					AudioController.Instance.PlayMenuButtonLocked();
				}
			}
		}
	
	}

	public void SelectItem(int i)
	{
		itemsController.SelectItem(i,false);
	}

	public IItemToBuy GetSelectedItem()
	{
		return items[itemsController.selectedIndex];
	}

	private List<IItemToBuy> items;

	public void ShowErrorMessage(string msg)
	{
		descriptionText.text = msg;
		descriptionText.color = errorTextColor;
	}

	public void HideErrorMessage()
	{
		descriptionText.text = string.Empty;
		descriptionText.color = Color.white;
	}
}
