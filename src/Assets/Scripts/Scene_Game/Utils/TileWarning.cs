using UnityEngine;

/// <summary>
/// The warning shown over the column that is going to shut on the player (with the slow motion powerup).
/// Found by the tag "TileWarning"; it stays active and shows or hides its warning object.
/// </summary>
public class TileWarning : MonoBehaviour
{
	// the sign; it holds a RelativeScreenSize to take the width of a tile
	public GameObject warning;

	void Awake()
	{
		Hide();
	}

	public void UpdateSize(float tileWidth)
	{
		RelativeScreenSize size = warning.GetComponent<RelativeScreenSize>();
		size.width = tileWidth;
		size.UpdateSize();
	}

	/// <summary>
	/// Shows the warning over the column at this position (its own height and depth are kept).
	/// </summary>
	public void Show(Vector3 position)
	{
		Vector3 pos = transform.position;
		pos.x = position.x;
		transform.position = pos;

		warning.SetActive(true);
	}

	public void Hide()
	{
		warning.SetActive(false);
	}

	public bool IsVisible()
	{
		return warning.activeSelf;
	}
}
