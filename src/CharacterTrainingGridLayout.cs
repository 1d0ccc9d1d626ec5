/*
 * Runs the character reinforcement flow for the training screen. CharacterTrainingItem buttons
 * call ReinforceCharacterConfirmation, which checks max level and experience, then fills a
 * confirmation popup with the before and after level, parameter value and remaining experience,
 * and posts the reinforce request when the player answers "OK". CallbackReinforceCharacter stores
 * the returned user data, refreshes the parent CharacterTraining, each child item and the
 * ParameterGridLayout, and shows a success popup. The two callback fields carry the reinforce ID
 * and pre-upgrade level from the confirmation to the response handler, so they hold whatever the
 * most recent confirmation stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterTrainingGridLayout : SceneBase {
    private SeManager seManager;
    private TblCharaReinforce reinforceInfo;
    [SerializeField] private AudioClip audioClip;
    [SerializeField] private Sprite[] CharacterTrainingItemIcon;
    /// <summary>
    /// Set when the player accepts; the response handler uses it to pick the success popup icon.
    /// </summary>
    private string callbackReinforceId;
    /// <summary>
    /// Level before the upgrade, captured while building the confirmation popup; the success popup
    /// shows this value and this value plus one.
    /// </summary>
    private int callbackReinforceLevel;


    public override void StartScene () {
    }


    private void Start () {
        base.Start ();
        // Cached for the accept callback, which plays audioClip through it.
        seManager = CommonObjectFind.GetCommonObjectFind ().seManager.GetComponent<SeManager> ();
    }


    /// <summary>
    /// Both checks show their own error through CommonFunction.ErrorCheck before returning, so an
    /// early return still tells the player why. The name, level and experience lookups use
    /// MenuParameters.selectedTraningCharaId, while the checks and parameter values use
    /// characterId; TapButton passes that same selected ID as characterId.
    /// </summary>
    public void ReinforceCharacterConfirmation (string reinforceId, string characterId) {
        // MAXランクチェック
        if (MaxLevelCheck (reinforceId) == true) {
            return;
        }
        
        // 必要経験値チェック
        if (ExpCheck (reinforceId, characterId) == false) {
            return;
        }

        // コールバック関数設定
        UnityEngine.Events.UnityAction<string> acceptMethod = (kind) => {
            // Any other answer from the popup does nothing.
            if (kind == "OK") {
                // SE再生
                seManager.PlaySe (audioClip);

                // API保存用スコア設定
                callbackReinforceId = reinforceId;

                // APIデータ設定
                ReinforceCharacterAPIData data = new ReinforceCharacterAPIData ();
                data.SetRequest ("reinforceId", reinforceId);
                data.SetRequest ("charaId", characterId);

                // キャラ強化を呼ぶ
                PostWebRequest<ReinforceCharacterAPIData.Response> (data, CallbackReinforceCharacter);
            }
        };

        // ポップアップ生成
        PopupArgs args = new PopupArgs ();
        args.resourcePath = "Popup/Common/ReinforceCharacterConfirmation";
        // 画像設定
        args.dicSprite.Add ("TrainingIcon", CharacterTrainingItemIcon [GetSpriteNumber (reinforceId)]);
        // キャラ名設定
        MstCharaPictureBook mstPicture = CommonObjectFind.GetCommonObjectFind ().mstData.mstCharaPictureBook.Find ((data) => data.characterId == MenuParameters.selectedTraningCharaId);
        if (mstPicture != null) {
            args.dicText.Add ("NameText", "【" + mstPicture.characterName + "】");
        } else {
            args.dicText.Add ("NameText", "【---】");
        }
        // ポップアップ用情報設定
        // 変更前レベル
        callbackReinforceLevel = commonObjectFind.GetComponent<CommonParameters> ().userCharaReinforce.Find ((data) => data.reinforceId == reinforceId && data.charaId == MenuParameters.selectedTraningCharaId).level;
        args.dicText.Add ("P1TextOld", callbackReinforceLevel.ToString ());
        // 変更前の数値
        MstParameter selectedTraningCharaIdParameter = new MstParameter ();
        // Called with 0 here and with 1 below for the values shown in P2TextOld and P2TextNew.
        ParameterGridLayout.GetParameter (characterId, reinforceId, out selectedTraningCharaIdParameter, 0);
        args.dicText.Add ("P2TextOld", selectedTraningCharaIdParameter.value.ToString ());
        // 変更前の所持経験値
        int exp = CommonObjectFind.GetCommonObjectFind ().commonParameters.userCharaPossession.Find ((data) => data.charaId == MenuParameters.selectedTraningCharaId).exp;
        // "#,0" adds group separators and drops decimals, e.g. 12345 becomes "12,345".
        args.dicText.Add ("P3TextOld", exp.ToString ("#,0"));
        // 変更後のレベル
        args.dicText.Add ("P1TextNew", (callbackReinforceLevel + 1).ToString ());
        // 変更後の数値
        ParameterGridLayout.GetParameter (characterId, reinforceId, out selectedTraningCharaIdParameter, 1);
        args.dicText.Add ("P2TextNew", selectedTraningCharaIdParameter.value.ToString ());
        // 変更後の所持経験値
        MstCharacterReinforce charaReinforce = commonObjectFind.mstData.mstCharacterReinforce.Find ((data) => data.reinforceId == reinforceId);
        // The next level's cost is the mstLevelUp row for this item's table at the current level,
        // the same lookup ExpCheck uses; e.g. exp 1,200 and needCoin 500 show "700" as the
        // experience left over.
        int needExp = commonObjectFind.mstData.mstLevelUp.Find ((data) => data.levelUpTblId == charaReinforce.levelUpTblId && data.nowLevel == callbackReinforceLevel).needCoin;
        args.dicText.Add ("P3TextNew", (exp - needExp).ToString ("#,0"));
        // 変更前と変更後の数値名
        string parameterName = string.Empty;
        // Chooses the parameter label by reinforce ID; unknown IDs show "---".
        switch (reinforceId) {
            case "001":
                parameterName = "体力";
                break;
            case "002":
                parameterName = "CT回復速度";
                break;
            case "003":
                parameterName = "CT上限";
                break;
            case "004":
                parameterName = "スキル威力";
                break;
            case "005":
                parameterName = "スキルCT";
                break;
            case "006":
                parameterName = "攻撃力";
                break;
            default:
                parameterName = "---";
                break;
        }
        args.dicText.Add ("P2Text", parameterName);

        // The popup calls acceptMethod with the chosen button's string.
        CommonObjectFind.GetCommonObjectFind ().popupManager.DisplayPopup<string> (args, acceptMethod);
    }


    /// <summary>
    /// Returns true, after showing error EC0005, only when the current level has reached the master
    /// maxLevel. A missing user record is logged and counted as not maxed, so the flow goes on to
    /// ExpCheck.
    /// </summary>
    private bool MaxLevelCheck (string reinforceId) {
        // 現在の強化取得
        TblCharaReinforce nowLevel = commonObjectFind.GetComponent<CommonParameters> ().userCharaReinforce.Find ((data) => data.reinforceId == reinforceId && data.charaId == MenuParameters.selectedTraningCharaId);
        if (nowLevel == null) {
            Debug.LogError ("エラー：強化項目情報が見つかりませんでした");
            return false;
        }

        // マスタから取得
        MstCharacterReinforce mstRein = commonObjectFind.mstData.mstCharacterReinforce.Find ((data) => data.reinforceId == reinforceId);

        // MAXとの一致チェック
        if (nowLevel.level >= mstRein.maxLevel) {
            CommonFunction.ErrorCheck ("EC0005");
            return true;
        }

        return false;
    }


    /// <summary>
    /// Returns true when the character's exp covers needCoin for the next level; e.g. needCoin 500
    /// against exp 480 shows EC0007 and returns false. The nowLevel null test inside the predicate
    /// makes a missing user record end up as "table not found" instead of throwing.
    /// </summary>
    private bool ExpCheck (string reinforceId, string characterId) {
        // マスタから取得
        MstCharacterReinforce mstRein = commonObjectFind.mstData.mstCharacterReinforce.Find ((data) => data.reinforceId == reinforceId);

        TblCharaReinforce nowLevel = commonObjectFind.GetComponent<CommonParameters> ().userCharaReinforce.Find ((data) => data.reinforceId == reinforceId && data.charaId == characterId);

        // 必要経験値取得
        MstLevelUp mstLevelUp = commonObjectFind.mstData.mstLevelUp.Find ((data) => nowLevel != null && data.levelUpTblId == mstRein.levelUpTblId && data.nowLevel == nowLevel.level);
        if (mstLevelUp == null) {
            Debug.LogError ("エラー：レベルアップテーブルが見つかりませんでした");
            return false;
        }

        TblCharaPossession charaPossession = commonObjectFind.GetComponent<CommonParameters> ().userCharaPossession.Find ((data) => data.charaId == characterId);
        // 必要経験値チェック
        if (mstLevelUp.needCoin > charaPossession.exp) {
            CommonFunction.ErrorCheck ("EC0007");
            return false;
        }

        return true;
    }


    /// <summary>
    /// On failure only the server error code is shown. On success the user data lists are replaced
    /// from the response before any refresh, because SetInitParam, UpdateIconInfo and UpdateText
    /// read those lists.
    /// </summary>
    public void CallbackReinforceCharacter (ReinforceCharacterAPIData.Response res) {
        if (res.result) {
            Debug.Log ("キャラ強化成功!");

            // アイテムのユーザー情報を変更（ローカルは変更せず）
            commonObjectFind.commonParameters.SetUserDataArrayToList (res.userData, null, res.userCharaPossession, res.userCharaReinforce);

            // 表示切替
            transform.parent.GetComponent<CharacterTraining> ().SetInitParam ();

            // 成功ポップアップ
            string beforeLevel = "Lv." + callbackReinforceLevel;
            string afterLevel = "Lv." + (callbackReinforceLevel + 1);

            // Uses the same icon slot that the confirmation popup showed for this reinforce ID.
            Sprite image = CharacterTrainingItemIcon [GetSpriteNumber (callbackReinforceId)];
 
            PopupArgs args = new PopupArgs ();
            args.dicSprite.Add ("WeaponImage", image);
            args.dicText.Add ("LvText1", beforeLevel);
            args.dicText.Add ("LvText2", afterLevel);
            args.resourcePath = "Popup/Common/ReinforceWeapon";
            commonObjectFind.popupManager.DisplayPopup<string> (args, null);

            // 成功時の再取得情報更新
            foreach (Transform item in transform) {
                item.GetComponent<CharacterTrainingItem> ().UpdateIconInfo ();
            }
            // Found by object name in the scene, so an object named ParameterGridLayout with that
            // component must exist.
            GameObject parameterGridLayout = GameObject.Find ("ParameterGridLayout");
            parameterGridLayout.GetComponent<ParameterGridLayout> ().UpdateText ();
        } else {
            CommonFunction.ErrorCheck (res.errCode);
        }
    }


    /// <summary>
    /// The icon array order differs from the ID order: "001"→0, "006"→1, "002"→2, "003"→3, "004"→4,
    /// and anything else, including "005", →5. CharacterTrainingIcon therefore needs at least six
    /// sprites.
    /// </summary>
    private int GetSpriteNumber (string reinforceId) {
        switch (reinforceId) {
            case "001":
                return 0;
            case "006":
                return 1;
            case "002":
                return 2;
            case "003":
                return 3;
            case "004":
                return 4;
            default:
                return 5;
        }
    }
}
