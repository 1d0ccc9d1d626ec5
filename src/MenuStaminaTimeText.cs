/*
 * Shows stamina as a value, a gauge and the time left until it is full. StaminaUpdate loads
 * stamina from user data and redraws the gauge. StaminaHeal advances the countdown by
 * Time.deltaTime on each call, grants points and formats the remaining time. OnApplicationPause
 * takes the length of a pause off the countdown so the next StaminaHeal call catches up.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MenuStaminaTimeText : MonoBehaviour
{
    /// <summary>
    /// One point recovers every 180 s, which is 3 minutes, and stamina is capped at 100.
    /// </summary>
    private const float STAMINA_HEAL_SECONDS = 180;
    [SerializeField]
	private GameObject staminaGaugeObj;
    [SerializeField]
    private GameObject staminaValObj;

    private int stamina = 0;
    private float nextHealSeconds = 0;
    private float backTime = 0;

    #region Unityメソッド

    private void Start()
    {
        nextHealSeconds = CommonObjectFind.GetCommonObjectFind().commonParameters.userData.nextHealSeconds;
        StaminaUpdate();
    }

    #endregion

    public void StaminaUpdate()
    {
        CommonObjectFind        commonObjFind   = CommonObjectFind.GetCommonObjectFind();

        stamina             = commonObjFind.commonParameters.userData.stamina;
        StaminaGaugeUpdate();
    }

    public void StaminaHeal()
	{
        // At the cap the countdown is held at a full interval and no time is shown.
        if (stamina >= 100)
        {
            GetComponent<Text>().text = "--:--";
            nextHealSeconds = STAMINA_HEAL_SECONDS;
			
            return;
        }

        nextHealSeconds -= Time.deltaTime;
        bool staminaUpdateFlg = false;

        // Catches up several points at once. For example, a countdown of -400 grants 3 points and
        // ends at 140.
        while (nextHealSeconds < 0 && stamina < 100)
        {
        	stamina++;
            nextHealSeconds += STAMINA_HEAL_SECONDS;
            staminaUpdateFlg = true;
        }

        if (staminaUpdateFlg)
        {
            StaminaGaugeUpdate();
        }

        // The remaining full intervals plus the current countdown. For example, stamina 98 with 90
        // s left gives 1 × 3 + 1.5 = 4.5 minutes, shown as "04:30".
        TimeSpan ts = TimeSpan.FromMinutes((100 - stamina - 1) * 3f + nextHealSeconds / 60f);

        // Hours are shown only when at least an hour remains; the largest value, 99 × 3 + 3 = 300
        // minutes, stays under a day.
        if (ts.Hours == 0)
        {
            GetComponent<Text>().text = ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        }
        else
        {
            GetComponent<Text>().text = ts.Hours.ToString() + ":" + ts.Minutes.ToString("00") + ":" + ts.Seconds.ToString("00");
        }

        
	}

    /// <summary>
    /// スタミナゲージを実データから更新する
    /// </summary>
    private void StaminaGaugeUpdate()
    {
        staminaValObj.GetComponent<Text>().text = stamina + "/" + 100;
        // Stamina 0 to 100 is mapped to a fill of 0 to 1.
        staminaGaugeObj.GetComponent<Image>().fillAmount = stamina / 100f;
    }

    public int GetStamina()
    {
        return stamina;
    }

    /// <summary>
    /// アプリ起動状態変更時
    /// </summary>
    /// <param name="pauseStatus"></param>
    private void OnApplicationPause(bool pauseStatus)
    {
        // backTime holds the time the pause started while paused, then the length of the pause
        // after resuming.
        if (pauseStatus == true)
        {
            // 中断なら開始時刻を保存しておく
            backTime = Time.realtimeSinceStartup;
        }
        else
        {
            // 稼働中なら中断中の時間を計算し、スタミナ時間の回復開始に追加する
            backTime = Time.realtimeSinceStartup - backTime;
            
            // 時刻が巻き戻っていたらエラー
            if (backTime < 0)
            {
                // A negative pause length means the clock reading went backwards, so it is
                // reported as an error and the countdown is left unchanged.
                Debug.LogError("時間が巻き戻っています！");
                CommonFunction.ErrorCheck("0", null);
                return;
            }
            // For example, a countdown of 100 with a 600 s pause becomes -500, and the next
            // StaminaHeal grants 3 points and leaves 40 s.
            nextHealSeconds -= backTime;
        }
    }

}
