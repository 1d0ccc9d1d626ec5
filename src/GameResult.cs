/*
 * Drives the stage-clear result panel. ShowResult stores the mission outcomes and the stage
 * record, fills the stage label and starts one coroutine. That coroutine grows the panel in,
 * animates newly earned medals, counts up EXP and coins, then shows the buttons. OnTapped can cut
 * the sequence short by jumping every element to its final state. The reward-video callbacks and
 * OnTapNext then hand control back to gameScene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameResult : MonoBehaviour {
    public GameScene gameScene;

    public Text textStageInfo;
    public Text textMission1;
    public Text textMission2;
    public Text textMission3;

    public Text textExp1;
    public Text textExp2;
    public Text textCoin1;
    public Text textCoin2;

    public Image background;
    public Image imageCharacter;

    public Image[] imagesMission;
    public Image[] imagesMissionMedal;

    public Button nextButton;
    public Button rewardButton;

    public Text squareText1;
    public Text squareText2;

    /// <summary>
    /// Set by ShowResult and cleared only by OnTapped, so a null value means no result sequence has
    /// been started or it was already skipped.
    /// </summary>
    IEnumerator
        coroutine;

    bool[] missionResults;
    MstStage mstStage;

    /// <summary>
    /// True once a reward video has succeeded, which keeps ShowNextButtonWithVoice from showing the
    /// reward button again.
    /// </summary>
    bool squareFlg = false;

    CommonObjectFind commonObjectFind;

    /// <summary>
    /// Ensures the clear voice plays once, even when both the coroutine's end and a later skip call
    /// ShowNextButtonWithVoice.
    /// </summary>
    bool clearVoiceFlag = false;

    /// <summary>
    /// ShowResultCoroutine reads commonObjectFind, so ShowResult must be called after Start has
    /// run.
    /// </summary>
    void Start () {
        Initialize();

        commonObjectFind = CommonObjectFind.GetCommonObjectFind();
    }

    void Initialize() {
        this.enabled = false;

        // A zero scale hides the panel until StartShowResult grows it.
        background.transform.localScale = new Vector3(0f, 0f, 0f);

        textExp1.text = string.Empty;
        textExp2.text = string.Empty;
        textCoin1.text = string.Empty;
        textCoin2.text = string.Empty;

        nextButton.gameObject.SetActive(false);
        rewardButton.gameObject.SetActive(false);
        squareText1.gameObject.SetActive(false);
        squareText2.gameObject.SetActive(false);
    }

    void SetStageInfo() {
        switch (mstStage.scenarioId) {
            case 1:
                textStageInfo.text = "ジャックス編";
                break;
            case 2:
                textStageInfo.text = "フレッド編";
                break;
            case 3:
                textStageInfo.text = "完結編";
                break;
            default:
                break;
        }

        // The scenario label above is only set for ids 1 to 3; for any other id the existing text
        // is kept and the suffix is appended, e.g. chapter 3, stage 4 adds " 3-4".
        textStageInfo.text += " " + mstStage.chapterId + "-" + mstStage.stageId;

        imageCharacter.sprite = gameScene.gameResources.spriteMainCharacterStand;
    }

    public void ShowResult(MstStage mstStage, int mission1, int mission2, int mission3) {
        // Only the value 1 counts as achieved; 0, 2 or negative values all give false.
        missionResults = new bool[] { mission1 == 1, mission2 == 1, mission3 == 1 };

        this.mstStage = mstStage;

        SetStageInfo();

        coroutine = ShowResultCoroutine();
        StartCoroutine(coroutine);
    }

    IEnumerator ShowResultCoroutine() {
        IMobileSdkAdsUnityPlugin.setVisibility(commonObjectFind.commonParameters.adsId, false);

        // ボタンをタップ
        gameScene.seManager.PlaySe(gameScene.gameResources.dicAudioClipSeStage["ButtonPush"]);

        // ダウンロード済みミッション判定取得
        for (int i = 0; i < imagesMission.Length; i++) {
            // The indices run over imagesMission.Length, so missions, missionResults (three
            // entries) and imagesMissionMedal must have at least that many elements. Medals
            // already owned ("1") appear at once. StartCoroutine runs this part before the first
            // yield, so they are in place even if the player skips immediately.
            if (gameScene.gameResources.missions[i].Equals("1")) {
                SetMissionMedalScaleOne(i);
            }
        }

        // リザルト表示アニメーション
        yield return StartCoroutine(StartShowResult());

        for (int i = 0; i < imagesMission.Length; i++) {
            yield return new WaitForSeconds(0.1f);
            //メダル獲得
            if (gameScene.gameResources.missions[i].Equals("0") && missionResults[i]) {
                yield return StartCoroutine(GetMedal(i));
            }
        }

        // 経験値獲得
        yield return StartCoroutine(GetExp());

        // コイン獲得
        yield return StartCoroutine(GetCoin());

        ShowNextButtonWithVoice();

        yield break;
    }

    IEnumerator StartShowResult() {
        Debug.Log("リザルト表示アニメーション");

        this.enabled = true;

        // Moves the panel to z = -1 so it sits in front of what is drawn at z = 0.
        background.transform.position = new Vector3(background.transform.position.x, 0f, -1f);

        var alpha = 0f;

        background.color = new Color(1, 1, 1, 0);
        background.transform.localScale = new Vector3(0.05f, 1f, 1f);

        var time = 0f;

        while (time < 0.2f) {
            time += Time.deltaTime;
            // Over 0.2 s the panel widens from 5% to full width while fading in. Vector3.Lerp
            // clamps t, so a last frame with time past 0.2 still gives scale 1.
            Vector3 newScalse = Vector3.Lerp(new Vector3(0.05f, 1f, 1f), Vector3.one, time / 0.2f);
            alpha = Mathf.Lerp(0f, 1f, time / 0.2f);
            background.transform.localScale = newScalse;
            background.color = new Color(1, 1, 1, alpha);

            yield return null;
        }

        SetBackgroundScaleOne();

        yield break;
    }

    IEnumerator GetMedal(int missionIndex) {
        Debug.Log("メダル獲得アニメーション " + missionIndex);

        imagesMission[missionIndex].transform.SetAsLastSibling();
        imagesMissionMedal[missionIndex].transform.SetAsLastSibling();

        // The medal starts ten times too large and shrinks to normal size over 0.5 s, so it
        // appears to drop onto its slot.
        imagesMissionMedal[missionIndex].transform.localScale = new Vector3(10f, 10f, 1f);

        var time = 0f;

        while (time < 0.5f) {
            time += Time.deltaTime;
            Vector3 newScalse = Vector3.Lerp(new Vector3(10f, 10f, 1f), Vector3.one, time / 0.5f);
            imagesMissionMedal[missionIndex].transform.localScale = newScalse;

            yield return null;
        }

        gameScene.seManager.PlaySe(gameScene.gameResources.dicAudioClipSeStage["GetMedal"]);

        SetMissionMedalScaleOne(missionIndex);

        yield break;
    }

    IEnumerator GetExp() {
        textExp1.text = "EXP";
        textExp2.text = "+0";
        var time = 0f;

        while (time < 1f) {
            time += Time.deltaTime;
            // The value counts up over one second; with exp 1500 and time 0.5 it shows "+750". The
            // format adds digit grouping, so 1500 ends as "+1,500". The last frame can overshoot,
            // for example time 1.02 gives 1530, so SetGetExp below writes the exact value. The
            // sound effect is played every frame.
            int newExp = (int) (mstStage.exp * (time / 1f));
            textExp2.text = "+" + string.Format("{0:#,0}", newExp);
            gameScene.seManager.PlaySe(gameScene.gameResources.dicAudioClipSeStage["GetExp"]);

            yield return null;
        }

        SetGetExp();

        gameScene.seManager.PlaySe(gameScene.gameResources.dicAudioClipSeStage["GetExp"]);

        yield break;
    }

    IEnumerator GetCoin() {
        textCoin1.text = "コイン";
        textCoin2.text = "+0";
        var time = 0f;

        while (time < 1f) {
            time += Time.deltaTime;
            // Same count-up as GetExp, for coins, and it reuses the EXP sound. SetGetCoin writes
            // the exact total after the loop.
            int newCoin = (int) (mstStage.coin * (time / 1f));
            textCoin2.text = "+" + string.Format("{0:#,0}", newCoin);
            gameScene.seManager.PlaySe(gameScene.gameResources.dicAudioClipSeStage["GetExp"]);

            yield return null;
        }

        SetGetCoin();

        gameScene.seManager.PlaySe(gameScene.gameResources.dicAudioClipSeStage["GetExp"]);

        yield break;
    }

    void SetBackgroundScaleOne() {
        background.transform.localScale = Vector3.one;
        background.color = new Color(1, 1, 1, 1);
    }

    void SetMissionMedalScaleOne(int missionIndex) {
        imagesMissionMedal[missionIndex].transform.localScale = Vector3.one;
        // The mission image goes to the top first and the medal after it, so the medal is drawn
        // above the image.
        imagesMission[missionIndex].transform.SetAsLastSibling();
        imagesMissionMedal[missionIndex].transform.SetAsLastSibling();
    }

    /// <summary>
    /// Shows only medals achieved in this run. Previously owned medals were already set when the
    /// coroutine started.
    /// </summary>
    void SetMissionMedals() {
        for (int i = 0; i < imagesMissionMedal.Length; i++) {
            if (missionResults[i]) {
                SetMissionMedalScaleOne(i);
            }
        }
    }

    void SetGetExp() {
        textExp1.text = "EXP";
        textExp2.text = "+" + string.Format("{0:#,0}", mstStage.exp);
    }

    void SetGetCoin() {
        textCoin1.text = "コイン";
        textCoin2.text = "+" + string.Format("{0:#,0}", mstStage.coin);
    }

    void ShowNextButtonWithVoice() {
        nextButton.gameObject.SetActive(true);
        if (!squareFlg) {
            rewardButton.gameObject.SetActive(true);
        }

        //クリアボイス
        if (!clearVoiceFlag) {
            clearVoiceFlag = true;
            gameScene.seManager.PlaySe(gameScene.gameResources.dicAudioClipVoiceMainCharacter["GameClear"]);
        }
    }

    /// <summary>
    /// Skips the animation. Once the coroutine has been started, the reference stays non-null even
    /// after it finishes on its own, so a later tap re-applies the final state. clearVoiceFlag
    /// stops the voice from repeating.
    /// </summary>
    public void OnTapped() {
        //演出省略
        if (coroutine == null) return;

        StopAllCoroutines();
        coroutine = null;

        SetBackgroundScaleOne();
        SetMissionMedals();
        SetGetExp();
        SetGetCoin();

        ShowNextButtonWithVoice();
    }

    public void OnTapNext() {
        // Taps are ignored while input is locked, a popup is open or a request is in progress.
        if (commonObjectFind.commonParameters.cantTouch || commonObjectFind.commonParameters.isDispPopup > 0 || commonObjectFind.commonParameters.isConnecting) {
            Debug.Log("操作無効");
            return;
        }

        gameScene.seManager.PlaySe(gameScene.gameResources.dicAudioClipSeStage["ButtonPush"]);

        //ステージ攻略通信
        gameScene.ConnectionGameClear();
    }

    //動画広告ボタンタップ
    public void OnTapAds() {
        //動画広告の再生
        CommonObjectFind.GetCommonObjectFind().adsManager.AdsStart(SuccessAdsReward, FailedAdsReward);
    }

    //リワードが成功したら呼ばれる
    public void SuccessAdsReward() {
        // On success the reward button is hidden for good, and the two square texts are shown.
        // gameScene is told about the doubled reward.
        PopupArgs args = new PopupArgs();
        args.resourcePath = "Popup/Common/Small";
        args.dicText.Add("Text", "動画視聴をありがとうございます。" + System.Environment.NewLine + "報酬が2倍となります!");
        CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup<string>(args, null);

        rewardButton.gameObject.SetActive(false);
        squareText1.gameObject.SetActive(true);
        squareText2.gameObject.SetActive(true);
        squareFlg = true;

        //フラグ変更
        gameScene.SetSquareFlg();
    }

    //リワードが失敗したら呼ばれる
    public void FailedAdsReward() {
        // On failure only a message is shown; the reward button stays visible so the player can
        // try again.
        PopupArgs args = new PopupArgs();
        args.resourcePath = "Popup/Common/Small";
        args.dicText.Add("Text", "動画の準備ができていません。" + System.Environment.NewLine + "しばらく待ってから再度実行をしてください。");
        CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup<string>(args, null);
    }
}
