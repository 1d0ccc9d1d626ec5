/*
 * Sets this object's Image sprite to the background of the last played stage, which is saved in
 * PlayerPrefs as scenario, chapter and stage numbers.
 */
using UnityEngine;
using UnityEngine.UI;

public class MenuBackground : MonoBehaviour {
    public void ChangeMenuBackground () {
        MstData mstData = CommonObjectFind.GetCommonObjectFind ().mstData;
        if (mstData == null) {
            Debug.LogError ("エラー：マスタデータが見つかりませんでした");
            return;
        }
        // A missing key reads as 0 and is matched like any other number.
        int scenarioId = PlayerPrefs.GetInt ("LastScenarioNumber");
        int chapterId = PlayerPrefs.GetInt ("LastChapterNumber");
        int stageId = PlayerPrefs.GetInt ("LastStageNumber");
        MstStage mstStage = mstData.mstStage.Find ((data) => data.scenarioId == scenarioId && data.chapterId == chapterId && data.stageId == stageId);
        string fileName;
        // With no matching stage the default background1_1 is used; otherwise, e.g., backgroundId
        // 3 and timezone 2 give "Background/background3_2".
        if (mstStage == null) {
            fileName = "Background/background1_1";
        } else {
            fileName = "Background/background" + mstStage.backgroundId + "_" + mstStage.timezone;
        }
        // If no sprite exists at that path, Resources.Load returns null and the Image is left with
        // no sprite.
        GetComponent<Image> ().sprite = Resources.Load (fileName, typeof(Sprite)) as Sprite;
    }
}
