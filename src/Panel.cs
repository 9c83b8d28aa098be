/*
 * Base for screens; PanelManager calls Init once a panel settles open and End once it closes.
 */
using UnityEngine;

public abstract class Panel : MonoBehaviour
{
	public abstract void Init();

	public abstract void End();
}
