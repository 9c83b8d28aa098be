/// <summary>
/// Panel whose Init and End hooks do nothing when PanelManager opens or closes it.
/// </summary>
public class ModeSelectPanel : Panel
{
	public override void Init()
	{
	}

	public override void End()
	{
	}
}
