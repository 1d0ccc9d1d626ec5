// Stand-in for the maio video ad SDK: initialised by Start; an ad that is shown finishes at once,
// raising start, finished and closed.
using System;

public static class Maio
{
    public enum FailReason { Unknown, NetworkConnection, NetworkServer, AdStockOut }

    public const string PluginVersion = "stand-in";
    static bool started;

    public static event Action OnInitialized;
    public static event Action<string, bool> OnChangedCanShow;
    public static event Action<string> OnStartAd;
    public static event Action<string, int, bool, string> OnFinishedAd;
    public static event Action<string> OnClickedAd;
    public static event Action<string> OnClosedAd;
    public static event Action<string, FailReason> OnFailed;

    public static void Start(string mediaId)
    {
        started = true;
        OnInitialized?.Invoke();
    }

    public static bool CanShow(string zoneId) { return started; }

    public static void Show(string zoneId)
    {
        if (!started) {
            OnFailed?.Invoke(zoneId, FailReason.Unknown);
            return;
        }
        OnStartAd?.Invoke(zoneId);
        OnFinishedAd?.Invoke(zoneId, 0, false, "");
        OnClosedAd?.Invoke(zoneId);
    }
}
