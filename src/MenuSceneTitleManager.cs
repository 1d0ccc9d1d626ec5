/*
 * Keeps the menu header title and back button in step with the current menu scene. Start builds a
 * table of MenuTitleInfo rows, each holding a scene, a display name and a back target. It then
 * shows the MenuHome row and caches MenuObjectFind. ChangeDisplayInfo picks a row and shows either
 * a short title with a back button or a long title without one. TapBackButton then goes to the
 * stored row's back target, and StartAnimation and EndAnimation slide the header 1000 units over
 * 0.3 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MenuSceneTitleManager : MonoBehaviour
{
	/// <summary>
	/// This list is public, but CreateSceneTitleInfo clears it in Start, so any entries set in the
	/// Inspector are replaced.
	/// </summary>
	public List<MenuTitleInfo> menuTitleInfoList = new List<MenuTitleInfo>();

    public Text sceneNameTextShort;
    public Text sceneNameTextLong;
    public GameObject backButton;

    /// <summary>
    /// The row chosen last by ChangeDisplayInfo. TapBackButton reads it, and it stays null until
    /// ChangeDisplayInfo first runs in Start.
    /// </summary>
    private MenuTitleInfo nowSceneInfo;
    private MenuObjectFind menuObjectFind;

    /// <summary>
    /// One table row. A backSceneName of None marks a top-level scene that has no back button.
    /// </summary>
    public class MenuTitleInfo
    {
    	public MenuDefine.MENU_SCENE_NAME	menuSceneName;
    	public string						menuDispName 	= string.Empty;
    	public MenuDefine.MENU_SCENE_NAME	backSceneName;

		public MenuTitleInfo(MenuDefine.MENU_SCENE_NAME menuSceneName, string menuDispName, MenuDefine.MENU_SCENE_NAME backSceneName)
		{
			this.menuSceneName 	= menuSceneName;
			this.menuDispName 	= menuDispName;
			this.backSceneName 	= backSceneName;
		}
    }

    #region Unityメソッド

    private void Start()
    {
        // The table must be filled before ChangeDisplayInfo searches it. menuObjectFind is needed
        // only later, by TapBackButton.
        CreateSceneTitleInfo();
        ChangeDisplayInfo(MenuDefine.MENU_SCENE_NAME.MenuHome);
        GetObjects();
    }

    #endregion

    private void CreateSceneTitleInfo()
    {
        menuTitleInfoList.Clear();
        // The None row is the fallback ChangeDisplayInfo uses for scenes missing from the table.
        // Its back target is None, so "-----" is shown as a long title.
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.None						, "-----"			, MenuDefine.MENU_SCENE_NAME.None));

        // MenuHome, MenuCharacterSelect, MenuWeapon, MenuGacha, MenuShop and MenuOther have None
        // as back target and are shown as top-level titles.
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuHome					, "ホーム"			, MenuDefine.MENU_SCENE_NAME.None));
        // MenuMainCharacterSet returns to MenuHome.
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuMainCharacterSet		, "キャラ選択"		, MenuDefine.MENU_SCENE_NAME.MenuHome));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuStageSelect			, "ステージセレクト", MenuDefine.MENU_SCENE_NAME.MenuHome));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuChapterSelect		, "Chapter"			, MenuDefine.MENU_SCENE_NAME.MenuStageSelect));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuScenarioSelect		, "Story"			, MenuDefine.MENU_SCENE_NAME.MenuStageSelect));

        // This row shares the "キャラ選択" text with MenuMainCharacterSet but has no back target, so it
        // uses the long title.
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuCharacterSelect		, "キャラ選択"		, MenuDefine.MENU_SCENE_NAME.None));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuWeapon				, "武器メニュー"	, MenuDefine.MENU_SCENE_NAME.None));
        // Rows chain back step by step: MenuWeaponEditSelect goes to MenuWeaponEdit, which goes to
        // MenuWeapon.
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuWeaponEdit			, "武器編成"		, MenuDefine.MENU_SCENE_NAME.MenuWeapon));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuWeaponEditSelect		, "武器選択"		, MenuDefine.MENU_SCENE_NAME.MenuWeaponEdit));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuWeaponTraining		, "武器強化"		, MenuDefine.MENU_SCENE_NAME.MenuWeapon));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuCharacterTraining	, "キャラ強化"		, MenuDefine.MENU_SCENE_NAME.MenuCharacterSelect));

        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuGacha				, "ガチャ"			, MenuDefine.MENU_SCENE_NAME.None));
        // Both gacha result scenes return to MenuGacha.
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuGachaResult			, "ガチャ結果"		, MenuDefine.MENU_SCENE_NAME.MenuGacha));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuGachaResult2			, "ガチャ結果"		, MenuDefine.MENU_SCENE_NAME.MenuGacha));

        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuShop					, "ショップ"		, MenuDefine.MENU_SCENE_NAME.None));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuExpBuy				, "コイン購入"		, MenuDefine.MENU_SCENE_NAME.MenuShop));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuDiaBuy				, "ダイヤ購入"		, MenuDefine.MENU_SCENE_NAME.MenuShop));

        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuOther				, "その他"			, MenuDefine.MENU_SCENE_NAME.None));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuSetting				, "設定"			, MenuDefine.MENU_SCENE_NAME.MenuOther));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuGallery				, "図鑑"			, MenuDefine.MENU_SCENE_NAME.MenuOther));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuCharacterGalleryList	, "キャラ図鑑"		, MenuDefine.MENU_SCENE_NAME.MenuGallery));
        // Detail pages go back to their list, the list to MenuGallery, and MenuGallery to
        // MenuOther.
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuCharacterGalleryDetail,"キャラ詳細"		, MenuDefine.MENU_SCENE_NAME.MenuCharacterGalleryList));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuEnemyGalleryList		,"モンスター図鑑"	, MenuDefine.MENU_SCENE_NAME.MenuGallery));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuEnemyGalleryDetail	,"モンスター詳細"	, MenuDefine.MENU_SCENE_NAME.MenuEnemyGalleryList));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuWeaponGalleryList	, "武器図鑑"		, MenuDefine.MENU_SCENE_NAME.MenuGallery));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuWeaponGalleryDetail	, "武器詳細"		, MenuDefine.MENU_SCENE_NAME.MenuWeaponGalleryList));
        // MenuVariousNotation reuses the "その他" text of MenuOther and is itself the back target of
        // the mail, credit and terms rows.
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuVariousNotation		, "その他"			, MenuDefine.MENU_SCENE_NAME.MenuOther));

        // MenuWeaponBuy returns to MenuWeapon.
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuWeaponBuy			, "武器購入"		, MenuDefine.MENU_SCENE_NAME.MenuWeapon));

        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuMail					, "お問い合わせ"	, MenuDefine.MENU_SCENE_NAME.MenuVariousNotation));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuCredit				, "クレジット"		, MenuDefine.MENU_SCENE_NAME.MenuVariousNotation));
        menuTitleInfoList.Add(new MenuTitleInfo(MenuDefine.MENU_SCENE_NAME.MenuTermsOfService		, "利用規約"		, MenuDefine.MENU_SCENE_NAME.MenuVariousNotation));
    }

    private void GetObjects()
    {
        menuObjectFind = MenuObjectFind.GetMenuObjectFind();
    }

    public void TapBackButton()
    {
    	// Goes to the back target of the row on screen. Top-level rows would give None, but their
    	// back button is hidden by ChangeDisplayInfo.
    	menuObjectFind.menuScene.StartChangeMenuScene(nowSceneInfo.backSceneName);
    }

    #region アニメーション

    /// <summary>
    /// Slides the header 1000 units left. StartAnimation slides it 1000 right and neither adds a
    /// start offset, so End followed by Start brings x from 0 to -1000 and back to 0.
    /// </summary>
    public IEnumerator EndAnimation()
    {
        List<Transform> animationTransformList = new List<Transform>();
        animationTransformList.Add(this.transform);

        // The wait covers the slide's 0.3 s so callers can yield on this coroutine before going
        // on.
        StartCoroutine(WarpAnimation(Vector3.zero, Vector3.left * 1000f, animationTransformList));
        yield return new WaitForSeconds(0.3f);
    }

    public IEnumerator StartAnimation()
    {
        List<Transform> animationTransformList = new List<Transform>();
        animationTransformList.Add(this.transform);

        // Slides the header back in by moving it 1000 units right.
        StartCoroutine(WarpAnimation(Vector3.zero, Vector3.right * 1000f, animationTransformList));
        yield return new WaitForSeconds(0.3f);
    }

	/// <summary>
	/// Chooses the row for newSceneName and updates the header to match. For example,
	/// MenuWeaponEdit has back target MenuWeapon, so the short text and the back button are shown,
	/// while MenuHome gets the long text and no back button.
	/// </summary>
	public void ChangeDisplayInfo(MenuDefine.MENU_SCENE_NAME newSceneName)
	{
		// List.Find returns the first matching row, so each scene key should appear once.
		MenuTitleInfo info = menuTitleInfoList.Find(findInfo => findInfo.menuSceneName == newSceneName);
		if(null == info)
		{
			// This fallback relies on the None row being in the table; CreateSceneTitleInfo adds
			// it first.
			info = menuTitleInfoList.Find(findInfo => findInfo.menuSceneName == MenuDefine.MENU_SCENE_NAME.None);
		}

		nowSceneInfo = info;

		// The two text fields are switched by enabling one and disabling the other. Only the
		// enabled one gets the new title, and the other keeps its old text.
		if(MenuDefine.MENU_SCENE_NAME.None != nowSceneInfo.backSceneName)
		{
            sceneNameTextLong.enabled = false;
            sceneNameTextShort.enabled = true;
            backButton.SetActive(true);
            sceneNameTextShort.text = nowSceneInfo.menuDispName;
        }
		else
		{
            sceneNameTextLong.enabled = true;
            sceneNameTextShort.enabled = false;
            backButton.SetActive(false);
            sceneNameTextLong.text = nowSceneInfo.menuDispName;
		}
	}

    /// <summary>
    /// Uses the same cubic ease as MenuSceneBase.WarpAnimation but has no null checks, so every
    /// entry in targetObjects must be non-null.
    /// </summary>
    private IEnumerator WarpAnimation(Vector3 initWarp, Vector3 warpDistance, List<Transform> targetObjects)
    {
        List<Vector3> initPos = new List<Vector3>();
        float time = 0;
        Vector3 frameWarpDistance = Vector3.zero;

        for (int i = 0; i < targetObjects.Count; i++)
        {
            targetObjects[i].localPosition += initWarp;
            initPos.Add(targetObjects[i].localPosition);
        }

        while (time < 0.3f)
        {
            time += Time.deltaTime;
            frameWarpDistance = Vector3.Lerp(Vector3.zero, warpDistance, time / 0.3f * (time / 0.3f) * (time / 0.3f));

            for (int i = 0; i < targetObjects.Count; i++)
            {
                targetObjects[i].localPosition = initPos[i] + frameWarpDistance;
            }
            yield return null;
        }

        // Sets the exact end position after the timed loop, whatever the frame timing was.
        for (int i = 0; i < targetObjects.Count; i++)
        {
            targetObjects[i].localPosition = initPos[i] + warpDistance;
        }
    }

    #endregion
}
