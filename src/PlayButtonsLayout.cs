/*
 * Each frame places every button at the anchored position chosen for the current layout type.
 * isInverse reverses the order, so button i takes position Length-1-i.
 */
using UnityEngine;

public class PlayButtonsLayout : MonoBehaviour
{
	public enum LAYOUT_TYPE
	{
		LEFT,
		CENTER,
		RIGHT,
	}

	public LAYOUT_TYPE layoutType;

	public RectTransform[] rectTransforms;

	public Vector2[] leftPos;

	public Vector2[] centerPos;

	public Vector2[] rightPos;

	public bool isInverse;

	private void Start()
	{
	}

	private void Update()
	{
		// With three buttons and isInverse set, button 0 takes leftPos[2] and button 2 takes
		// leftPos[0]; each position array needs at least as many entries as rectTransforms.
		if (layoutType == LAYOUT_TYPE.LEFT)
		{
			for (int i = 0; i < rectTransforms.Length; i++)
			{
				if (isInverse)
				{
					rectTransforms[i].anchoredPosition = leftPos[rectTransforms.Length - 1 - i];
				}
				else
				{
					rectTransforms[i].anchoredPosition = leftPos[i];
				}
			}
		}
		else if (layoutType == LAYOUT_TYPE.CENTER)
		{
			for (int j = 0; j < rectTransforms.Length; j++)
			{
				if (isInverse)
				{
					rectTransforms[j].anchoredPosition = centerPos[rectTransforms.Length - 1 - j];
				}
				else
				{
					rectTransforms[j].anchoredPosition = centerPos[j];
				}
			}
		}
		else if (layoutType == LAYOUT_TYPE.RIGHT)
		{
			for (int k = 0; k < rectTransforms.Length; k++)
			{
				if (isInverse)
				{
					rectTransforms[k].anchoredPosition = rightPos[rectTransforms.Length - 1 - k];
				}
				else
				{
					rectTransforms[k].anchoredPosition = rightPos[k];
				}
			}
		}
	}
}
