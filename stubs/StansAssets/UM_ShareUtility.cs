// Stand-in for Stan's Assets' Ultimate Mobile sharing (UM_ShareUtility): nothing is posted; each
// share is kept in a public list for tests to read and said on the console.
using System.Collections.Generic;
using UnityEngine;

public static class UM_ShareUtility
{
	public class Share
	{
		public string caption;
		public string message;
		public Texture2D image;
	}

	// Every share asked for, in order.
	public static List<Share> Shares = new List<Share>();

	public static void ShareMedia(string caption, string message, Texture2D image)
	{
		Shares.Add(new Share { caption = caption, message = message, image = image });
		Debug.Log("[Share] " + caption + ": " + message);
	}
}
