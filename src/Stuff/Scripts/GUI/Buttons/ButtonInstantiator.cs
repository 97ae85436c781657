using UnityEngine;

/// <summary>
/// Places a button prefab shared by several menus: Init() instantiates it under this object (once) and gives its ButtonBase.
/// </summary>
public class ButtonInstantiator : MonoBehaviour
{
	public GameObject buttonPrefab;

	private ButtonBase button;

	public ButtonBase Init()
	{
		if (button == null && buttonPrefab != null)
		{
			GameObject obj = (GameObject)Instantiate(buttonPrefab);
			obj.transform.SetParent(transform);
			obj.transform.localPosition = Vector3.zero;

			button = obj.GetComponent<ButtonBase>();
		}
		return button;
	}
}
