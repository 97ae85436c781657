/*
 * Shows one carousel entry: its sprite (or a disabled sprite with a lock icon when the item is
 * locked) and a title that is visible only while the entry is selected. Refresh swaps the sprite
 * and tint, then repositions sprite and title from the new sprite's size.
 */
using UnityEngine;

public class SliderItem : MonoBehaviour 
{
	public SpriteRenderer spriteRender;
	public SpriteRenderer lockRender;
	public TMPro.TextMeshPro titleText;
	private MeshRenderer titleTextRenderer;
	[System.NonSerialized]
	public Color disabledSpriteColor = Color.grey;
	public Sprite disabledSprite;
	private Vector3 titleOffset = new Vector3(0, 6f, 0);
	private FloatingMov floatingMov;
	public bool selected = false;

	public IItemToBuy Item {get;set;}

	Vector3 defaultSpritePos;
	Vector3 defaultTitlePos;

	void Awake()
	{
		floatingMov = spriteRender.GetComponent<FloatingMov>();
		defaultSpritePos = spriteRender.transform.localPosition;
		defaultTitlePos = titleText.transform.localPosition;
	}

	public void Init(IItemToBuy iItemToBuy)
	{
		this.Item = iItemToBuy;
		Refresh();
		SetSelected(false);
	}

	private void UpdatePosition()
	{
		// The disabled sprite is centred at x = 0; any other sprite takes the item's own
		// horizontal offset.
		Vector3 maxSpritePos = defaultSpritePos;
		if(spriteRender.sprite != disabledSprite)
		{
			maxSpritePos.x = Item.GetPositionOffset().x;
		}
		else
		{
			maxSpritePos.x = 0;
		}

		// The sprite centre goes half its rendered height plus one unit below the origin, and the
		// title twice the sprite height above that plus 6. With both heights 4, the sprite sits at
		// y = -3 and the title at y = 11.
		float bottomSprPos = 
			-(spriteRender.bounds.size.y / 2f) - 1f;
		maxSpritePos.y = bottomSprPos;

		spriteRender.transform.localPosition = maxSpritePos;

		// title position
		Vector3 titlePos = defaultTitlePos;
		titlePos.y = bottomSprPos + spriteRender.sprite.bounds.size.y * 2f;
		titleText.transform.localPosition = titlePos + titleOffset;
	}

	public void Refresh()
	{
		spriteRender.sprite = Item.GetSprite();
		if(Item.IsLocked()) 
		{
			lockRender.enabled = true;
			spriteRender.color = disabledSpriteColor;

			if(disabledSprite != null)
			{
				spriteRender.sprite = disabledSprite;
			}
		}
		else
		{
			lockRender.enabled = false;
			spriteRender.color = Color.white;
		}

		if(titleText != null)
		{
			titleText.text = Item.GetName();
			// The title renderer is cached here, so SetSelected can show or hide the title only
			// after a Refresh, which Init runs first.
			titleTextRenderer = titleText.GetComponent<MeshRenderer>();
		}

		UpdatePosition();
	}

	public void SetSelected(bool selected)
	{
		this.selected = selected;

		if(floatingMov != null)
		{
			floatingMov.enabled = selected;
		}

		if(titleTextRenderer != null)
		{
			titleTextRenderer.enabled = selected;
		}
	}
}
