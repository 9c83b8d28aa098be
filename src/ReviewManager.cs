/*
 * Opens a store details page built from the running application's identifier.
 */
using UnityEngine;

public class ReviewManager : MonoBehaviour
{
    [SerializeField]
    private string appleId = string.Empty;

    public void Request()
    {
        string url = "market://details?id=" + Application.identifier;
        Application.OpenURL(url);
    }
}
