/*
 * Raises OnButtonClick when this object's collider is clicked, and does nothing when no handler is
 * subscribed.
 */
using UnityEngine;

public class ButtonCollider : MonoBehaviour
{
	public delegate void ButtonEventHandler();
	public event ButtonEventHandler OnButtonClick;

	void OnMouseDown()
	{
		if(OnButtonClick != null)
		{
			OnButtonClick();
		}
	}
}
