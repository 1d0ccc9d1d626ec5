/*
 * Runs each scene change as a coroutine sequence. The BGM fades out while a black overlay fades in
 * over one second. Then every loaded scene except Common is unloaded, the target is loaded
 * additively, and the overlay fades back out. The shared commonParameters holds nowScene, which
 * blocks repeat requests, and cantTouch, which is true from the start of the fade-in until the
 * overlay has fully faded out. Start must run before StartSceneChange, because it fetches the
 * shared objects that every step uses.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// シーン遷移管理
/// </summary>
public class SceneChangeManager : MonoBehaviour
{
    // クラスのインスタンス
    private CommonObjectFind commonObjectFind;
    private AudioSource audioSource;

    void Start ()
    {
        commonObjectFind = CommonObjectFind.GetCommonObjectFind();

        // Caches the BGM source once, so FadeBgm can change its volume directly.
        audioSource = commonObjectFind.bgmManager.GetComponent<BgmManager>().audioSource;
    }

    /// <summary>
    /// シーン遷移開始
    /// </summary>
    public void StartSceneChange( CommonDefine.SCENE_NAME nextScene )
    {
        // A request for the scene that is already current is ignored. nowScene is set before the
        // coroutine starts, so a repeat call during a transition to the same scene also returns
        // here.
        if( commonObjectFind.commonParameters.nowScene == nextScene ) {
            return;
        }
        commonObjectFind.commonParameters.nowScene = nextScene;
        // FadeBgm is started without waiting inside ChangeScene, so the BGM fade runs alongside
        // the one-second blackout fade-in.
        StartCoroutine( ChangeScene( nextScene ) );
    }

    /// <summary>
    /// シーン変更
    /// </summary>
    private IEnumerator ChangeScene( CommonDefine.SCENE_NAME nextScene )
    {
        // BGM停止
        StartCoroutine( FadeBgm() );

        // 「通信中...」表示
        commonObjectFind.loadingAction.DisplayConnectingAPI();

        // 黒背景表示
        yield return StartCoroutine( ShowBlackout() );

        // シーン遷移
        UnloadAllScene();
        // Additive mode keeps Common loaded; every other scene was queued for unloading just
        // before this call.
        SceneManager.LoadScene( nextScene.ToString(), LoadSceneMode.Additive );

        // 「通信中...」削除
        commonObjectFind.loadingAction.DeleteConnectingAPI();

        // 黒背景非表示
        yield return StartCoroutine( DeleteBlackout() );
    }

    /// <summary>
    /// BGMフェードアウト
    /// </summary>
    private IEnumerator FadeBgm()
    {
        float time = 0.0f;

        // Volume drops by the frame time each frame, so from 0.8 it reaches zero after about 0.8
        // s; the one-second limit ends the loop either way.
        while( time < 1.0f && audioSource.volume > 0.0f ) {

            audioSource.volume -= Time.deltaTime;
            time += Time.deltaTime;

            yield return null;
        }

        // Stops playback, then sets volume back to 0.8 so the next track is audible.
        audioSource.Stop();

        // 値を戻しておく
        audioSource.volume = 0.8f;
    }

    /// <summary>
    /// 黒背景表示
    /// </summary>
    private IEnumerator ShowBlackout()
    {
        // Touch is blocked before the overlay moves on screen and stays blocked until
        // DeleteBlackout finishes.
        commonObjectFind.commonParameters.cantTouch = true;

        commonObjectFind.sceneChangeBlackout.transform.localPosition = CommonDefine.SCENE_CHANGE_BLACKOUT_DISP_POS;

        Image image = commonObjectFind.sceneChangeBlackout.GetComponent<Image>();

        float time = 0.0f;
        float movingTime = 1.0f;
        float alpha = 1.0f;

        //徐々に表示
        while( time < movingTime ) {
            time += Time.deltaTime;
            // Lerp clamps, so on the last frame, when time passes 1, alpha is still 1; at 0.5 s
            // alpha is 0.5.
            alpha = Mathf.Lerp( 0.0f, 1.0f, time / movingTime );

            image.color = new Color( 0.0f, 0.0f, 0.0f, alpha );

            yield return null;
        }
    }

    /// <summary>
    /// 黒背景非表示
    /// </summary>
    private IEnumerator DeleteBlackout()
    {
        Image image = commonObjectFind.sceneChangeBlackout.GetComponent<Image>();

        float time = 0.0f;
        float movingTime = 1.0f;
        float alpha = 1.0f;

        //徐々に非表示
        while( time < movingTime ) {
            time += Time.deltaTime;
            alpha = Mathf.Lerp( 1.0f, 0.0f, time / movingTime );

            image.color = new Color( 0.0f, 0.0f, 0.0f, alpha );

            yield return null;
        }

        // The overlay leaves the screen, and touch is freed, only after it is fully transparent.
        commonObjectFind.sceneChangeBlackout.transform.localPosition = CommonDefine.SCENE_CHANGE_BLACKOUT_NOT_DISP_POS;

        commonObjectFind.commonParameters.cantTouch = false;
    }

    /// <summary>
    /// 全シーン破棄（Common以外）
    /// </summary>
    private void UnloadAllScene()
    {
        int sceneCount = SceneManager.sceneCount;

        for( int index = 0; index < sceneCount; ++index ) {
            Scene scene = SceneManager.GetSceneAt( index );

            // Scenes are matched by name, so only the scene named Common stays loaded.
            if( scene.name != CommonDefine.SCENE_NAME.Common.ToString() ) {
                SceneManager.UnloadSceneAsync( scene.name );
            }
        }
    }
}
