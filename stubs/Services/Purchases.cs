// Stand-in for the mobile plug-in's in-app purchases (UM_InAppPurchaseManager with its event types).
// It answers unpaid: a purchase ends in "on_purchase_flow_finished" with a failed result, no product is
// owned and a restore finds nothing. Only a test's own call, SetOwnedByTest, marks a product owned.
using System;
using System.Collections.Generic;
using UM_IAP_EVENTS;
using UnionAssets.FLE;
using UnityHost;

namespace UnionAssets.FLE
{
    public class CEvent
    {
        public CEvent(object data)
        {
            this.data = data;
        }

        public object data { get; private set; }
    }
}

namespace UM_IAP_EVENTS
{
    public class UM_PurchaseResult
    {
        public bool isSuccess;
    }
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager>
{
    Dictionary<string, List<Action<CEvent>>> m_listeners = new Dictionary<string, List<Action<CEvent>>>();
    HashSet<string> m_owned = new HashSet<string>();

    public bool IsInited { get; private set; }

    public void Init()
    {
        IsInited = true;
        Host.Log("purchases: init");
    }

    public void addEventListener(string eventName, Action<CEvent> listener)
    {
        if (!m_listeners.ContainsKey(eventName)) m_listeners.Add(eventName, new List<Action<CEvent>>());
        m_listeners[eventName].Add(listener);
    }

    public bool IsProductPurchased(string productId) { return m_owned.Contains(productId); }

    public void Purchase(string productId)
    {
        Host.Log("purchases: buy " + productId + ": not paid");
        Dispatch("on_purchase_flow_finished", new UM_PurchaseResult { isSuccess = false });
    }

    public void RestorePurchases()
    {
        Host.Log("purchases: restore found " + m_owned.Count + " products");
    }

    /// <summary>For a test only: marks a product owned.</summary>
    public void SetOwnedByTest(string productId) { m_owned.Add(productId); }

    void Dispatch(string eventName, object data)
    {
        List<Action<CEvent>> listeners;
        if (m_listeners.TryGetValue(eventName, out listeners))
            foreach (var listener in listeners.ToArray()) listener(new CEvent(data));
    }
}
