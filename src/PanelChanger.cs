using UnityEngine;

public class PanelChanger : MonoBehaviour
{
	[SerializeField]
	private PanelManager[] panelManagers;

	[SerializeField]
	private PopUpText popUpText;

	private Init init;

	public int panelNumber;

	private void Start()
	{
		ChangePanel(panelNumber);
		init = GetComponent<Init>();
		DialogManager.Instance.SetLabel("Yes", "No", "Cancel");
	}

	private void Update()
	{
		// Back/Escape is handled only on Android and in the macOS editor.
		if ((Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.OSXEditor) || !Input.GetKeyDown(KeyCode.Escape))
		{
			return;
		}
		if (panelNumber == 0)
		{
			DialogManager.Instance.ShowSelectDialog("ゲームを終了しますか？", delegate (bool result)
			{
				if (result)
				{
					Application.Quit();
				}
			});
		}
		else if (panelNumber == 1 || panelNumber == 4 || panelNumber == 5 || panelNumber == 8 || panelNumber == 11 || panelNumber == 12)
		{
			ChangePanel(0);
		}
		else if (panelNumber == 3)
		{
			ChangePanel(1);
		}
		else if (panelNumber == 2)
		{
			if (init.isRunning)
			{
				init.Stop();
				return;
			}
			popUpText.SetText(string.Empty);
			init.Resume();
			ChangePanel(1);
		}
		else if (panelNumber == 6 || panelNumber == 7)
		{
			ChangePanel(5);
		}
		else if (panelNumber == 9 || panelNumber == 10)
		{
			ChangePanel(8);
		}
	}

	[EnumAction(typeof(PanelManager.Name))]
	public void ChangePanel(int name)
	{
		PanelManager.Name name2 = (PanelManager.Name)name;
		panelNumber = (int)name2;
		for (int i = 0; i < panelManagers.Length; i++)
		{
			panelManagers[i].panelNumber = panelNumber;
			// A manager with fewer panels simply has none to show for this index.
			if (panelManagers[i].panels.Length > panelNumber)
			{
				panelManagers[i].panels[panelNumber].SetActive(value: true);
			}
		}
	}
}
