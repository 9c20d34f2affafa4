// Stand-in for the mobile plug-ins' shared parts: SA_Singleton, which gives each service manager one
// instance, and the reset that the host calls for a fresh start. Nothing reaches a network.
using UnityHost;

public class SA_Singleton<T> where T : new()
{
    static T s_instance;

    public static T instance
    {
        get
        {
            if (s_instance == null) s_instance = new T();
            return s_instance;
        }
    }

    internal static void Clear() { s_instance = default(T); }
}

namespace UnityHost
{
    static class Services
    {
        internal static void Reset()
        {
            SA_Singleton<UM_AdManager>.Clear();
            SA_Singleton<UM_InAppPurchaseManager>.Clear();
            SA_Singleton<UM_GameServiceManager>.Clear();
            GooglePlayConnection.Clear();
            UniRate.Clear();
        }
    }
}
