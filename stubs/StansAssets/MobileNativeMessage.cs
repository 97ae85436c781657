// Stand-in for Stan's Assets' native message box (MobileNativeMessage): the box is said on the
// console and its OK is pressed on the next frame, which calls OnComplete.
using System;
using UnityEngine;

public class MobileNativeMessage
{
	public Action OnComplete;

	public MobileNativeMessage(string title, string message)
	{
		Debug.Log("[NativeMessage] " + title + ": " + message);
		new GameObject("MobileNativeMessage").AddComponent<MobileNativeMessageBox>().message = this;
	}

	internal void Close()
	{
		if (OnComplete != null)
		{
			OnComplete();
		}
	}
}

// The open box: its OK is pressed on the next frame.
internal class MobileNativeMessageBox : MonoBehaviour
{
	internal MobileNativeMessage message;

	private void Update()
	{
		Destroy(gameObject);
		message.Close();
	}
}
