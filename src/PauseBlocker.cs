using UnityEngine;

/// <summary>
/// Calls Resume on the assigned Init component whenever the left mouse button is released.
/// </summary>
public class PauseBlocker : MonoBehaviour
{
	[SerializeField]
	private Init init;

	private void Update()
	{
		if (Input.GetMouseButtonUp(0))
		{
			init.Resume();
		}
	}
}
