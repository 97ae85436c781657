using UnityEngine;

/// <summary>
/// Scrolls the texture of the object's material: its offset moves by speed (texture units a second).
/// </summary>
public class ScrollingTexture : MonoBehaviour
{
	public Vector2 speed;
	public string textureName = "_MainTex";

	private Vector2 offset;

	void Update()
	{
		offset += speed * TimeController.Instance.DeltaTime;
		offset.x = Mathf.Repeat(offset.x, 1f);
		offset.y = Mathf.Repeat(offset.y, 1f);
		GetComponent<Renderer>().material.SetTextureOffset(textureName, offset);
	}

	/// <summary>
	/// Back to the texture's start.
	/// </summary>
	public void Reset()
	{
		offset = Vector2.zero;
		GetComponent<Renderer>().material.SetTextureOffset(textureName, offset);
	}
}
