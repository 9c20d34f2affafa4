// Stand-in for the mobile plug-in's ad manager (UM_AdManager): keeps and logs which banners are
// shown and destroyed. No ad network is reached.
using System.Collections.Generic;
using UnityEngine;
using UnityHost;

public class UM_AdManager : SA_Singleton<UM_AdManager>
{
    int m_lastId;
    Dictionary<int, TextAnchor> m_banners = new Dictionary<int, TextAnchor>();
    HashSet<int> m_shown = new HashSet<int>();

    public void Init()
    {
        Host.Log("ads: init");
    }

    public int CreateAdBanner(TextAnchor anchor)
    {
        m_banners.Add(++m_lastId, anchor);
        return m_lastId;
    }

    public void ShowBanner(int id)
    {
        if (m_banners.ContainsKey(id) && m_shown.Add(id))
            Host.Log("ads: banner " + id + " shown at " + m_banners[id]);
    }

    public void DestroyBanner(int id)
    {
        if (m_banners.Remove(id))
        {
            m_shown.Remove(id);
            Host.Log("ads: banner " + id + " destroyed");
        }
    }
}
