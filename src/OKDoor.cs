/*
 * Shows a running count on this object's Text; Reset fetches the Text itself if it is called
 * before Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class OKDoor : MonoBehaviour
{
	public int count;

	private Text gText;

	private void Start()
	{
		gText = GetComponent<Text>();
	}

	public void Add()
	{
		count++;
		gText.text = count.ToString();
	}

	public void Reset()
	{
		if (gText == null)
		{
			gText = GetComponent<Text>();
		}
		count = 0;
		gText.text = count.ToString();
	}
}
