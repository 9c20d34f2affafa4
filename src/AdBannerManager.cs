/*
 * Initializes the ad manager on Awake, shows one banner anchored at the bottom center and records
 * its id in banners.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdBannerManager : Singleton<AdBannerManager>
{
    public List<int> banners;

    void Awake()
    {
        UM_AdManager.instance.Init();
        var id = UM_AdManager.instance.CreateAdBanner(TextAnchor.LowerCenter);
        UM_AdManager.instance.ShowBanner(id);

        banners.Add(id);
    }
}
