/*
 * Holds an ad countdown in seconds that callers set and read. Each UpdateLimitTime call ticks it
 * down by one frame's Time.deltaTime and clamps it at zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuAdsTimeText : MonoBehaviour {
    private float limitTime;
    private float backTime;


    public float GetAdsLimitSeconds () {
        return limitTime;
    }


    public void SetLimitTime (float limitTime) {
        this.limitTime = limitTime;
    }


    public void UpdateLimitTime () {
        limitTime -= Time.deltaTime;
        if (limitTime < 0f) {
            limitTime = 0f;
        }
    }


    /// <summary>
    /// backTime holds the pause timestamp, and on resume the length of the pause, which is
    /// subtracted from limitTime. A negative length reports error "0" and leaves limitTime
    /// unchanged. This subtraction has no clamp, so limitTime can stay negative until the next
    /// UpdateLimitTime.
    /// </summary>
    private void OnApplicationPause (bool pauseStatus) {
        if (pauseStatus == true) {
            // ゲーム停止引数
            backTime = Time.realtimeSinceStartup;
        } else {
            // ゲーム再開引数
            backTime = Time.realtimeSinceStartup - backTime;
            if (backTime < 0) {
                Debug.LogError ("時間が巻き戻っています！");
                CommonFunction.ErrorCheck ("0");
            } else {
                limitTime -= backTime;
            }
        }
    }
}
