/*
 * Sends this button's type name to the DoorGenerator on pointer down instead of on click, and only
 * while the Button is interactable. Start registers the listener at runtime on the EventTrigger
 * component, which must be present.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class PlayButton : MonoBehaviour
{
	public enum TYPE
	{
		Bata,
		Gacha,
		OK
	}

	[SerializeField]
	private TYPE type;

	[SerializeField]
	private DoorGenerator doorGen;

	private Button btn;

	private void Start()
	{
		EventTrigger eventTrigger = GetComponent<EventTrigger>();
		EventTrigger.Entry entry = new EventTrigger.Entry();
		entry.eventID = EventTriggerType.PointerDown;
		entry.callback.AddListener(delegate (BaseEventData data)
		{
			OnPointerDownDelegate((PointerEventData)data);
		});
		// Added in code, so no entry for this needs to be set in the inspector.
		eventTrigger.triggers.Add(entry);
		btn = GetComponent<Button>();
	}

	public void OnPointerDownDelegate(PointerEventData data)
	{
		if (btn.interactable)
		{
			string text = string.Empty;
			switch (type)
			{
				case TYPE.Bata:
					text = "Bata";
					break;

				case TYPE.Gacha:
					text = "Gacha";
					break;

				case TYPE.OK:
					text = "OK";
					break;
			}
			// An empty string means no case matched, so nothing is sent.
			if (text != string.Empty)
			{
				doorGen.OnClick(text);
			}
		}
	}
}
