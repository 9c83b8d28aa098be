/*
 * Holds the current screen number and pushes it to every PanelManager, which then slides its
 * panels into place. Update maps the Escape key to a parent screen, asks for confirmation before
 * quitting from Title, and handles pause on the Play screen.
 */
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
		// The panel is shown before init is fetched, and the dialog labels are set once here.
		ChangePanel(panelNumber);
		init = GetComponent<Init>();
		DialogManager.Instance.SetLabel("Yes", "No", "Cancel");
	}

	private void Update()
	{
		// Back handling only runs on Android or in the macOS editor, and only on the frame Escape
		// is pressed.
		if ((Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.OSXEditor) || !Input.GetKeyDown(KeyCode.Escape))
		{
			return;
		}
		if (panelNumber == (int)PanelManager.Name.Title)
		{
			DialogManager.Instance.ShowSelectDialog("ゲームを終了しますか？", delegate (bool result)
			{
				if (result)
				{
					Application.Quit();
				}
			});
		}
		else if (panelNumber == (int)PanelManager.Name.ModeSelect || panelNumber == (int)PanelManager.Name.Settings
			|| panelNumber == (int)PanelManager.Name.Others || panelNumber == (int)PanelManager.Name.NetRankingModeSelect
			|| panelNumber == (int)PanelManager.Name.Purchasing || panelNumber == (int)PanelManager.Name.Infomation)
		{
			ChangePanel((int)PanelManager.Name.Title);
		}
		else if (panelNumber == (int)PanelManager.Name.Result)
		{
			ChangePanel((int)PanelManager.Name.ModeSelect);
		}
		else if (panelNumber == (int)PanelManager.Name.Play)
		{
			// While init is running, the first Escape only calls Stop; a later Escape resumes,
			// clears the popup text and leaves to ModeSelect.
			if (init.isRunning)
			{
				init.Stop();
				return;
			}
			popUpText.SetText(string.Empty);
			init.Resume();
			ChangePanel((int)PanelManager.Name.ModeSelect);
		}
		else if (panelNumber == (int)PanelManager.Name.Stroy || panelNumber == (int)PanelManager.Name.Manual)
		{
			ChangePanel((int)PanelManager.Name.Others);
		}
		else if (panelNumber == (int)PanelManager.Name.SpeedModeNetRanking || panelNumber == (int)PanelManager.Name.LifeModeNetRanking)
		{
			ChangePanel((int)PanelManager.Name.NetRankingModeSelect);
		}
	}

	[EnumAction(typeof(PanelManager.Name))]
	public void ChangePanel(int name)
	{
		panelNumber = name;
		for (int i = 0; i < panelManagers.Length; i++)
		{
			panelManagers[i].panelNumber = panelNumber;
			// A manager with fewer panels still gets the new number, but it has no panel to
			// activate.
			if (panelManagers[i].panels.Length > panelNumber)
			{
				panelManagers[i].panels[panelNumber].SetActive(true);
			}
		}
	}
}
