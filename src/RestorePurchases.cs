/*
 * Entry asks the in-app purchase manager to restore earlier purchases.
 */
using UnityEngine;

public class RestorePurchases : MonoBehaviour
{
    public void Entry()
    {
        UM_InAppPurchaseManager.instance.RestorePurchases();
    }
}
