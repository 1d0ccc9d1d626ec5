/*
 * Drives the menu's screens as additively loaded scenes on top of the persistent Common and
 * MenuCommon scenes. Start opens MenuHome and starts the BGM. StartChangeMenuScene runs a
 * coroutine that blocks taps, plays the exit animations, swaps the loaded scene, plays the entry
 * animations, records the new screen and unblocks taps.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


public class MenuScene : SceneBase
{
    public MenuObjectFind menuObjectFind;
	[SerializeField] AudioClip bgmClip;

    // ゲーム開始処理
	void Start()
	{
        // commonObjectFind, used here and in the coroutine, is not declared in this class; it
        // comes from SceneBase.
        base.Start();
		//ロビー管理スクリプトオブジェクト取得
		menuObjectFind = MenuObjectFind.GetMenuObjectFind();
		//ヘッダー更新関数
		menuObjectFind.menuHeaderManager.UpdateHeaderInfo();
		// nowScene is set right after the load, so a tap on the Home footer button is ignored as a
		// same-screen request.
		SceneManager.LoadScene(MenuDefine.MENU_SCENE_NAME.MenuHome.ToString(), LoadSceneMode.Additive);
		//ロビー内の現在のシーン指定
		menuObjectFind.menuParameters.nowScene = MenuDefine.MENU_SCENE_NAME.MenuHome;

		// ロビーの背景オブジェクトを探索して背景画像を追加
		GameObject.Find("MenuBackgroundImage").GetComponent<MenuBackground>().ChangeMenuBackground();
		GameObject.Find("MenuBackgroundImage1").GetComponent<MenuBackground>().ChangeMenuBackground();
		GameObject.Find("MenuBackgroundImage2").GetComponent<MenuBackground>().ChangeMenuBackground();

		//BGM再生
		commonObjectFind.bgmManager.GetComponent<BgmManager>().PlayBgm(bgmClip);
		Debug.Log("PlayHomeBGM");
    }//Start

 	//シーン遷移アニメーション開始処理
	public void StartChangeMenuScene(MenuDefine.MENU_SCENE_NAME nextScene){

        // If nowScene is MenuHome and MenuHome is requested again, this returns without any fade.
        if (menuObjectFind.menuParameters.nowScene == nextScene)
        {
            return;
        }

        // nowScene changes only at the end of the coroutine; taps cannot start a second change
        // before then because MenuButton checks cantTouch.
        StartCoroutine(ChangeMenuScene(nextScene));
    }//StartChangeMenuScene

    //シーン遷移アニメーション
    IEnumerator ChangeMenuScene(MenuDefine.MENU_SCENE_NAME nextScene){

        //タップ操作不可の許可をとる
        commonObjectFind.commonParameters.cantTouch = true;
        //角退場オブジェクト、角退場スクリプト格納用
        GameObject menuSceneEndObjects
            = GameObject.Find(MenuDefine.MENU_OBJ_SCENE_OBJECTS);
        MenuSceneBase menuSceneEndBase = menuSceneEndObjects.GetComponent<MenuSceneBase>();

        // The title's exit animation runs alongside the scene's, but only the scene objects'
        // animation is awaited.
        StartCoroutine(menuObjectFind.menuSceneTitleManager.EndAnimation());
        //角退場待ち
        yield return StartCoroutine(menuSceneEndBase.EndAnimation());

        //角オブジェクトの名前を変更
        menuSceneEndObjects.name = "hoge";

		//シーン数を取得
		int sceneCount = SceneManager.sceneCount;

		// The old root was renamed just above because UnloadSceneAsync finishes later; without the
		// new name, the Find after the load could return the outgoing scene's root instead of the
		// new one.
		for(int i = 0; i < sceneCount; i++)
		{
			Scene scene = SceneManager.GetSceneAt(i);
			if (scene.name != "Common" && scene.name != "MenuCommon")
			{
				SceneManager.UnloadSceneAsync(scene.name);
			}
		}

        //引数のシーンを追加
        SceneManager.LoadScene(nextScene.ToString(), LoadSceneMode.Additive);

        // An additive LoadScene completes on the next frame, so the wait is needed before the new
        // scene's objects can be found.
        yield return null;

        //角登場オブジェクト、角登場スクリプト格納用
        GameObject menuSceneStartObjects
            = GameObject.Find(MenuDefine.MENU_OBJ_SCENE_OBJECTS);
        MenuSceneBase menuSceneStartBase = menuSceneStartObjects.GetComponent<MenuSceneBase>();

        //見出しリストに応じたタイトルやテキストを変更する
        menuObjectFind.menuSceneTitleManager.ChangeDisplayInfo(nextScene);

        // As on exit, only the scene objects' entry animation is awaited before taps are released.
        StartCoroutine(menuObjectFind.menuSceneTitleManager.StartAnimation());
        //角登場待ち
        yield return StartCoroutine(menuSceneStartBase.StartAnimation());

        //現在のシーンを変更
        menuObjectFind.menuParameters.nowScene = nextScene;
        

        //タップ操作不可の許可を解放
        commonObjectFind.commonParameters.cantTouch = false;
	}//ChangeMenuScene

    /// <summary>
    /// Overrides SceneBase.StartScene with no work; this menu's setup happens in Start.
    /// </summary>
    public override void StartScene()
    {

    }
}
