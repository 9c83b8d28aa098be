/*
 * Asks the Apple extension of the shared IAP button store manager to restore earlier purchases,
 * passing a callback that receives a success flag.
 */
using UnityEngine;
using UnityEngine.Purchasing;
/// <summary>
/// リストア 
/// </summary>
public class RestoreButton : MonoBehaviour
{

    public void RestoreTransactions()
    {

        // IAP extension (Apple専用！)
        var apple = IAPButton.IAPButtonStoreManager.Instance.ExtensionProvider.GetExtension<IAppleExtensions>();
        apple.RestoreTransactions(OnTransactionsRestored);
    }


    private void OnTransactionsRestored(bool success)
    {
    }
}
