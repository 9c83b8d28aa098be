using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class OpPanel : MonoBehaviour
{
	[SerializeField]
	private Text gText;

	[SerializeField]
	private Color32 firstColor;

	[SerializeField]
	private Color32 secondColor;

	private Image image;

	private Coroutine co;

	private int i;

	public float interval = 1f;

	private void Start()
	{
	}

	/// <summary>
	/// i restarts at 0, so the first tick (i = 1) always shows secondColor.
	/// </summary>
	private void OnEnable()
	{
		i = 0;
		image = GetComponent<Image>();
		co = StartCoroutine("Blink");
	}

	private void OnDisable()
	{
		// The coroutine stops with the object; OnEnable starts a new one.
		StopCoroutine(co);
	}

	private IEnumerator Blink()
	{
		while (true)
		{
			i++;
			if (i % 2 == 0)
			{
				if (image)
				{
					image.color = firstColor;
				}
				if (gText)
				{
					gText.color = firstColor;
				}
			}
			else
			{
				if (image)
				{
					image.color = secondColor;
				}
				if (gText)
				{
					gText.color = secondColor;
				}
			}
			yield return new WaitForSeconds(interval);
		}
	}
}
