/*
 * Slides a set of panels each frame: the one at panelNumber moves toward openPosition and the
 * others move toward closePosition. In GUI mode it moves anchoredPosition and toggles
 * CanvasGroup.interactable. It calls a Panel's Init once the opening panel is within 2 units, and
 * End followed by deactivation once a closing panel is within 2 units. In the other mode it moves
 * transform.position and deactivates the other panels while isPanelChanging is true. PanelChanger
 * sets panelNumber and activates the target panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PanelManager : MonoBehaviour
{
	public enum Name
	{
		Title,
		ModeSelect,
		Play,
		Result,
		Settings,
		Others,
		Stroy,
		Manual,
		NetRankingModeSelect,
		SpeedModeNetRanking,
		LifeModeNetRanking,
		Purchasing,
		Infomation
	}

	[SerializeField]
	private bool isGUI;

	[SerializeField]
	public GameObject[] panels;

	[SerializeField]
	private Vector2 openPosition;

	[SerializeField]
	private Vector2 closePosition;

	[SerializeField]
	private float moveSpeed = 12f;

	private RectTransform[] panelRectTransform;

	private CanvasGroup[] panelCanvasGroup;

	public bool isPanelChanging;

	public int panelNumber;

	private void Start()
	{
		if (isGUI)
		{
			// In GUI mode every panel must have a RectTransform and a CanvasGroup, or Update fails
			// on that index.
			panelRectTransform = new RectTransform[panels.Length];
			panelCanvasGroup = new CanvasGroup[panels.Length];
			for (int i = 0; i < panels.Length; i++)
			{
				panelRectTransform[i] = panels[i].GetComponent<RectTransform>();
				panelCanvasGroup[i] = panels[i].GetComponent<CanvasGroup>();
			}
		}
	}

	private void Update()
	{
		if (isGUI)
		{
			for (int i = 0; i < panels.Length; i++)
			{
				Vector2 anchoredPosition = panelRectTransform[i].anchoredPosition;
				Panel panel = panels[i].GetComponent<Panel>();
				if (i == panelNumber)
				{
					// Lerp covers a fixed fraction of the remaining gap: with moveSpeed 12 at 60
					// fps, t is 0.2, so each frame moves 20% of the way.
					anchoredPosition = Vector2.Lerp(anchoredPosition, openPosition, moveSpeed * Time.deltaTime);
					float distance = Vector2.Distance(anchoredPosition, openPosition);
					if (distance < 2f)
					{
						// A panel that is not yet interactable is treated as not yet initialised,
						// so Init runs once per opening.
						if (!panelCanvasGroup[i].interactable && panel != null)
						{
							panel.Init();
						}
						isPanelChanging = false;
						panelCanvasGroup[i].interactable = true;
					}
					else
					{
						isPanelChanging = true;
					}
				}
				else
				{
					// Clearing the selection is skipped while on Settings, so the focused control
					// there keeps focus.
					if (panelNumber != (int)Name.Settings)
					{
						EventSystem.current.SetSelectedGameObject(null);
					}
					panelCanvasGroup[i].interactable = false;
					anchoredPosition = Vector2.Lerp(anchoredPosition, closePosition, moveSpeed * Time.deltaTime);
					float distance = Vector2.Distance(anchoredPosition, closePosition);
					// activeInHierarchy guards against calling End again on a panel that is
					// already off.
					if (distance < 2f && panels[i].activeInHierarchy)
					{
						if (panel != null)
						{
							panel.End();
						}
						panels[i].SetActive(false);
					}
				}
				panelRectTransform[i].anchoredPosition = anchoredPosition;
			}
			return;
		}
		for (int j = 0; j < panels.Length; j++)
		{
			Vector3 position = panels[j].transform.position;
			if (j == panelNumber)
			{
				// The Vector2 conversion drops z, so panels in this mode end up with z at 0.
				position = Vector2.Lerp(position, openPosition, moveSpeed * Time.deltaTime);
				if (Vector2.Distance(position, openPosition) < 1f)
				{
					isPanelChanging = false;
				}
				else
				{
					isPanelChanging = true;
				}
			}
			else
			{
				position = Vector2.Lerp(position, closePosition, moveSpeed * Time.deltaTime);
				// isPanelChanging is updated in the current panel's iteration, so panels earlier
				// in the array see the previous frame's value.
				if (isPanelChanging && panels[j].activeInHierarchy)
				{
					panels[j].SetActive(false);
				}
			}
			panels[j].transform.position = position;
		}
	}
}
