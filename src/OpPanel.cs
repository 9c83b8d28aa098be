/*
 * While enabled, it blinks the Image and an optional Text between two colours every interval
 * seconds. OnEnable restarts the count and the coroutine, and OnDisable stops it, so each enable
 * begins a fresh cycle.
 */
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

	private int blinkCount;

	public float interval = 1f;

	private void Start()
	{
	}

	/// <summary>
	/// blinkCount restarts at 0, so the first tick (blinkCount = 1) always shows secondColor.
	/// </summary>
	private void OnEnable()
	{
		blinkCount = 0;
		image = GetComponent<Image>();
		// The handle is kept so OnDisable can stop exactly this coroutine.
		co = StartCoroutine("Blink");
	}

	private void OnDisable()
	{
		StopCoroutine(co);
	}

	private IEnumerator Blink()
	{
		while (true)
		{
			blinkCount++;
			// Odd counts show secondColor and even counts show firstColor, so the colours
			// alternate on every tick.
			if (blinkCount % 2 == 0)
			{
				// Either component may be missing; only the ones present are recoloured.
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
