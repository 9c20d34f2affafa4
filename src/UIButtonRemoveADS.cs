/*
 * Removes ad banners through the in-app purchase manager. If "remove_ads" is already owned, a
 * click destroys every banner listed by AdBannerManager; otherwise it starts the purchase, and a
 * successful purchase-finished event destroys them. The manager is initialized in Awake and again
 * on click if it is not yet initialized.
 */
using UnityEngine;
using UnityEngine.UI;
using UM_IAP_EVENTS;
using UnionAssets.FLE;

[RequireComponent(typeof(Button))]
public class UIButtonRemoveADS : MonoBehaviour
{
    void Awake()
    {
        UM_InAppPurchaseManager.instance.Init();
        UM_InAppPurchaseManager.instance.addEventListener("on_purchase_flow_finished", OnPurchaseFinished);
        GetComponent<Button>().onClick.AddListener(OnClick);
    }

    void OnClick()
    {
        if (!UM_InAppPurchaseManager.instance.IsInited)
            UM_InAppPurchaseManager.instance.Init();

        if (UM_InAppPurchaseManager.instance.IsProductPurchased("remove_ads"))
        {
            RemoveAds();
        }else
        {
            UM_InAppPurchaseManager.instance.Purchase("remove_ads");
        }
    }

    void OnPurchaseFinished(CEvent e)
    {
        // The `as` cast yields null when the event data is not a purchase result.
        UM_PurchaseResult re = e.data as UM_PurchaseResult;

        if (re.isSuccess)
            RemoveAds();
    }

    void RemoveAds()
    {
        foreach(int banner in Singleton<AdBannerManager>.Instance.banners)
        {
            UM_AdManager.instance.DestroyBanner(banner);
        }
    }
}
