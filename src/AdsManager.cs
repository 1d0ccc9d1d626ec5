/*
 * Shows ads through the Maio SDK and reports the outcome through two callbacks. Start subscribes
 * handlers to Maio's static events and starts the SDK, and OnDestroy removes the same handlers.
 * AdsStart stores the success and failure actions, then shows an ad if the zone can show one, or
 * calls the failure action at once if it can't. Button changes from the can-show event are queued
 * under a lock and applied in Update.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// maioの実装
/// ドキュメント https://github.com/imobile-maio/maio-plugin-unity
/// </summary>
public class AdsManager : SceneBase
{
    MenuObjectFind menuObjectFind;
    [SerializeField]
    private Button adsButton;
    public Image adsButtonImage;
    public Text limitTimeConstText;
    public Text limitTimeText;
    public bool enableButton = false;
    public Color enableColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color disableColor = new Color(0.3f, 0.3f, 0.3f, 1.0f);
    private float nextAdsSeconds;
    private Action successAction;
    private Action failedAction;
    /// <summary>
    /// Work handed from SDK event handlers to Update; each access locks the queue itself.
    /// </summary>
    private readonly Queue<Action> _mainQueue = new Queue<Action>();

    public override void StartScene()
    {

    }
    void Start()
    {
        base.Start();
        Debug.Log(Maio.PluginVersion);

        Maio.OnInitialized += this.HandleOnInitialized;
        Maio.OnChangedCanShow += this.HandleOnChangedCanShow;
        Maio.OnStartAd += this.HandleOnStartAd;
        Maio.OnFinishedAd += this.HandleOnFinishedAd;
        Maio.OnClickedAd += this.HandleOnClickedAd;
        Maio.OnClosedAd += this.HandleOnClosedAd;
        Maio.OnFailed += this.HandleOnFailed;

        Maio.Start("YOUR_MAIO_MEDIA_ID");
    }

    void Update()
    {
        lock (_mainQueue)
        {
            while (_mainQueue.Count > 0)
            {
                // Drains every queued action while holding the lock, so an action enqueued
                // meanwhile waits for the lock and runs next frame.
                _mainQueue.Dequeue()();
            }
        }
    }

    /// <summary>
    /// Removes exactly the handlers added in Start; the events are static, so they would otherwise
    /// keep referencing this destroyed component.
    /// </summary>
    void OnDestroy()
    {
        Maio.OnInitialized -= this.HandleOnInitialized;
        Maio.OnChangedCanShow -= this.HandleOnChangedCanShow;
        Maio.OnStartAd -= this.HandleOnStartAd;
        Maio.OnFinishedAd -= this.HandleOnFinishedAd;
        Maio.OnClickedAd -= this.HandleOnClickedAd;
        Maio.OnClosedAd -= this.HandleOnClosedAd;
        Maio.OnFailed -= this.HandleOnFailed;
    }

    /// <summary>
    /// A second call before an ad finishes replaces both stored actions, so only the latest pair is
    /// called.
    /// </summary>
    public void AdsStart(Action successAction, Action failedAction)
    {
        this.successAction = successAction;
        this.failedAction = failedAction;
        ShowAd();
    }

    public void ShowAd()
    {
        if (Maio.CanShow("YOUR_MAIO_ZONE_ID"))
        {
            Maio.Show("YOUR_MAIO_ZONE_ID");
        }
        else
        {
            // Called without a null check, so failedAction must be set first, as AdsStart does.
            failedAction();
        }
    }


    //---------------------
    //Event Handler
    //---------------------

    public void HandleOnInitialized()
    {
        Debug.Log("Maio.OnInitialized()");
    }

    public void HandleOnChangedCanShow(string zoneId, bool newValue)
    {

        Debug.LogFormat("Maio.OnChangedCanShow('{0}', {1})", zoneId, newValue);
        lock (_mainQueue)
        {
            _mainQueue.Enqueue(() =>
            {
                // Runs later in Update on the main thread; the button is interactable only while
                // the SDK reports the zone can show an ad.
                adsButton.interactable = newValue;
            });
        }
    }

    public void HandleOnStartAd(string zoneId)
    {
        Debug.LogFormat("Maio.OnStartAd('{0}')", zoneId);
    }

    public void HandleOnFinishedAd(string zoneId, int playtime, bool skipped, string rewardParam)
    {
        Debug.LogFormat("Maio.OnFinishedAd('{0}', {1}, {2}, '{3}')", zoneId, playtime, skipped, rewardParam);
        // Runs on every finish event and without a null check; the skipped flag and reward
        // parameter are only logged.
        successAction();
    }

    public void HandleOnClickedAd(string zoneId)
    {
        Debug.LogFormat("Maio.OnClickedAd('{0}')", zoneId);
    }

    public void HandleOnClosedAd(string zoneId)
    {
        Debug.LogFormat("Maio.OnClosedAd('{0}')", zoneId);
    }

    public void HandleOnFailed(string zoneId, Maio.FailReason reason)
    {
        Debug.LogFormat("Maio.OnFailed({0}, {1})", zoneId == null ? "null" : "'" + zoneId + "'", reason);
        // Unlike ShowAd, this tolerates a null failedAction, so a failure before any AdsStart call
        // is only logged.
        failedAction?.Invoke();
    }

}
