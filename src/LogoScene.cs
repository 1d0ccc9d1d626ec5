/*
 * Shows the logo screen: on Start it moves the scene-change blackout into view, fades its alpha
 * from opaque to clear over about one second, waits one more second, then asks the scene change
 * manager to load the Title scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// ロゴ画面の処理をするスクリプト
public class LogoScene : SceneBase
{
    public override void StartScene()
    {
    }

    void Start()
    {
        // Runs SceneBase's Start before the coroutine uses commonObjectFind.
        base.Start();

        // ロゴ画面用の初期化
        StartCoroutine(ShowLogo());
    }

    // フェード後1秒間経過したらタイトル画面に遷移する
    private IEnumerator ShowLogo()
    {
        // フェード用に暗幕を表示位置へ
        commonObjectFind.sceneChangeBlackout.transform.localPosition = CommonDefine.SCENE_CHANGE_BLACKOUT_DISP_POS;

        Image blackOutImage = commonObjectFind.sceneChangeBlackout.GetComponent<Image>();

        // フェードアウト処理
        var time = 0f;
        var alpha = 0f;
        while (time < 1f)
        {
            time += Time.deltaTime;
            // Mathf.Lerp clamps its factor, so at time 0.5 alpha is 0.5, and an overshoot such as
            // 1.02 still gives 0.
            alpha = Mathf.Lerp(1f, 0f, time / 1);
            blackOutImage.color = new Color(0, 0, 0, alpha);
            // Waits one frame so each alpha step is drawn.
            yield return null;
        }

        // フェードアウト後の待機時間の処理
        yield return new WaitForSeconds(1f);

        // 1秒後にタイトル画面に遷移する
        commonObjectFind.sceneChangeManager.StartSceneChange(CommonDefine.SCENE_NAME.Title);
    }
}
