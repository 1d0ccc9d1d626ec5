// Stand-in for the i-mobile ad SDK: keeps whether each ad is visible; nothing is shown.
using System.Collections.Generic;

public static class IMobileSdkAdsUnityPlugin
{
    public static readonly Dictionary<int, bool> visibility = new Dictionary<int, bool>();
    public static void setVisibility(int adViewId, bool visible) { visibility[adViewId] = visible; }
}
