/*
 * Opens the given URL through Application.OpenURL when called from a UI event.
 */
using UnityEngine;

public class OpenURLButton : MonoBehaviour
{
	public void Open(string url)
	{
		Application.OpenURL(url);
	}
}
