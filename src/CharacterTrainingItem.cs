/*
 * Shows one reinforce item's level and next-level cost for the selected character, and forwards
 * taps to the parent grid layout's confirmation flow. Start fills the texts once, and the grid
 * layout calls UpdateIconInfo again after a successful upgrade.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterTrainingItem : MonoBehaviour {
    [SerializeField] private string reinforceId;


    // Use this for initialization
    private void Start () {
        UpdateIconInfo ();
    }


    public void UpdateIconInfo () {
        CommonObjectFind objects = CommonObjectFind.GetCommonObjectFind ();
        TblCharaReinforce nowLevel = objects.GetComponent<CommonParameters> ().userCharaReinforce.Find ((data) => data.reinforceId == reinforceId && data.charaId == MenuParameters.selectedTraningCharaId);
        if (nowLevel == null) {
            Debug.LogError ("エラー：強化項目情報が見つかりませんでした");
            return;
        }

        // Expects child objects named CharacterLevelText and NeedExpText, each with a Text
        // component.
        Text levelText = transform.Find ("CharacterLevelText").GetComponent<Text> ();
        levelText.text = "Lv." + nowLevel.level;

        MstCharacterReinforce mstRein = objects.mstData.mstCharacterReinforce.Find ((data) => data.reinforceId == reinforceId);
        // At max level the cost text is blanked; otherwise it shows needCoin for the current
        // level, e.g. "NEXT:500".
        if (nowLevel.level >= mstRein.maxLevel) {
            Text needExpText = transform.Find ("NeedExpText").GetComponent<Text> ();
            needExpText.text = string.Empty;
        } else {
            MstLevelUp mstLevelUp = objects.mstData.mstLevelUp.Find ((data) => data.levelUpTblId == mstRein.levelUpTblId && data.nowLevel == nowLevel.level);
            if (mstLevelUp == null) {
                Debug.LogError ("エラー：必要経験値が見つかりませんでした");
                return;
            }

            Text needExpText = transform.Find ("NeedExpText").GetComponent<Text> ();
            needExpText.text = "NEXT:" + mstLevelUp.needCoin;
        }

    }


    public void TapButton () {
        // The parent must carry CharacterTrainingGridLayout; the selected character ID is passed
        // as characterId.
        transform.parent.GetComponent<CharacterTrainingGridLayout> ().ReinforceCharacterConfirmation (reinforceId, MenuParameters.selectedTraningCharaId);
    }
}
