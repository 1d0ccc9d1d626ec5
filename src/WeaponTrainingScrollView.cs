/*
 * Drives weapon reinforcement on the training screen. A tap checks the level cap and the coin
 * balance, then builds a confirmation popup that sets current and next-level stats and coins side
 * by side. Pressing OK posts the reinforcement request. The weapon id is held in reinforceWeaponId
 * until CallbackEnforceWeapon runs, which stores the returned user and weapon data, refreshes the
 * header, shows a result popup and rebuilds the content list. Stats come from CommonFunction
 * helpers called twice: once at the current level and once with an extra argument of 1 for the
 * next level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class WeaponTrainingScrollView : SceneBase
{
    //SEManager
    private SeManager seManager;
    
    //作業ボタン
    [SerializeField]
    AudioClip audioClip;

    //強化する武器のID
    string reinforceWeaponId;
      
    public override void StartScene()
    {
    }


    // Start is called before the first frame update
    void Start()
    {
        base.Start();
        // Cached once here so the popup's OK handler can play the confirm sound without looking it
        // up again.
        seManager = CommonObjectFind.GetCommonObjectFind().seManager.GetComponent<SeManager>();
    }


    /*        武器強化処理           */

    //作業ボタン押下時
    public void ReinforceWeaponConfirmation(string weaponId){

        //最大レベルに達している場合は強化できない
        if(MaxLevelCheck(weaponId)){ return ;}

        //コイン数が足りない場合は強化できない
        if(CoinCheck(weaponId)) { return ;}


        //  ポップアップボタンを押下した時に呼び出される
        UnityEngine.Events.UnityAction<string> commonPopupAciton = delegate (string kind)
        {
            //OKボタンなら

            if (kind == "OK") {

                // The sound, request and stored id happen only for "OK"; any other kind closes the
                // popup with no effect.
                seManager.PlaySe(audioClip);

                //武器強化API
                ReinforceWeaponAPIData data = new ReinforceWeaponAPIData();
                data.SetRequest("weaponId", weaponId);

                // Kept in a field because the callback receives only the response and must find
                // the reinforced weapon again by this id.
                reinforceWeaponId = weaponId;

                // The request is sent only from inside the OK handler, so opening the confirmation
                // alone changes nothing on the server.
                base.PostWebRequest<ReinforceWeaponAPIData.Response>(data, CallbackEnforceWeapon);
            }
        };


        //強化する武器マスタデータ
        MstWeapon targetMstWeaponData = CommonObjectFind.GetCommonObjectFind().mstData.mstWeapon.Find(data => data.weaponId == weaponId);

        //強化する武器の武器取得テーブルデータ
        TblWeaponPossession targetTblWeaponPossession = commonObjectFind.GetComponent<CommonParameters>().userWeapon.Find(data => data.weaponId == weaponId);

        //レベルアップテーブルデータ
        MstLevelUp targetMstLevelUp = 
            commonObjectFind.mstData.mstLevelUp.Find(data => data.levelUpTblId == targetMstWeaponData.levelUpTblId && data.nowLevel == targetTblWeaponPossession.level);
    
        
        //現在の所持金
        int nowCoin = CommonObjectFind.GetCommonObjectFind().commonParameters.userData.coin;

        //表示用文字列
        string displayNowCoin = nowCoin.ToString("#,0");

        // Balances above 999,999 are shown as "999,999"; for example 1234567 coins still displays
        // as "999,999", and "#,0" shows zero as "0".
        if(nowCoin > 999999) {displayNowCoin = 999999.ToString("#,0"); }

        //強化後の歩所持金
        int afterCoin = nowCoin - targetMstLevelUp.needCoin;

        //表示用文字列
        string displayAfterCoin = afterCoin.ToString("#,0");

        // CoinCheck has already rejected needCoin above the balance, so this is never negative
        // here; for example 1500 - 300 gives "1,200".
        if(afterCoin > 999999) { displayAfterCoin = 999999.ToString("#,0"); }


        //表示用数値
        int cost;

        // There is no P4 float because the fourth stat is the integer cost returned alongside P5.
        float P1,P2,P3,P5;

        //武器のパラメータ表示
        CommonFunction.GetSoldierParameter_ByWeaponLevel(targetMstWeaponData , targetTblWeaponPossession ,out P1 ,out P2, out P3 );
        CommonFunction.GetWeaponCostAndCoolTime_ByWeaponExLevel(targetMstWeaponData , targetTblWeaponPossession , out cost ,out P5 );


        //表示用数値へ渡す(切り上げ)
        string displayBeforeP1 = Mathf.CeilToInt(P1).ToString();

        // Values are rounded up, so 12.1 shows as "13".
        string displayBeforeP2 = Mathf.CeilToInt(P2).ToString();

        // Rounded up to one decimal place; for example 2.31 gives CeilToInt(23.1) = 24, times 0.1
        // is 2.4, shown as "2.4".
        string displayBeforeP3 = (Mathf.CeilToInt(P3 * 10) * 0.1f).ToString("F1");

        // Cost is already an integer and is shown without rounding.
        string displayBeforeP4 = cost.ToString();

        string displayBeforeP5 = (Mathf.CeilToInt(P5 * 10) * 0.1f).ToString("F1");



        /*        強化前パラメータ取得            */

        //PopupArgs引数生成
        PopupArgs popupArgs = new PopupArgs();

        //使用するプレハブのパス
        popupArgs.resourcePath = "Popup/Common/ReinforceWeaponConfirmation";

        //スプライト、テキストデータ
        popupArgs.dicSprite.Add("WeaponBack/WeaponImage" , Resources.Load<Sprite>("Weapon/" + weaponId));

        popupArgs.dicText.Add("NameText",    targetMstWeaponData.weaponName);

        // The "Old" keys take the current-level values computed above.
        popupArgs.dicText.Add("LevelTextOld", targetTblWeaponPossession.level.ToString());
        popupArgs.dicText.Add("P1TextOld",    displayBeforeP1);
        popupArgs.dicText.Add("P2TextOld",    displayBeforeP2);
        popupArgs.dicText.Add("P3TextOld",    displayBeforeP3);
        popupArgs.dicText.Add("P4TextOld",    displayBeforeP4);
        popupArgs.dicText.Add("P5TextOld",    displayBeforeP5);
        popupArgs.dicText.Add("CoinTextOld",  displayNowCoin);



        /*        強化後パラメータ取得            */

        //表示用数値へ渡す(切り上げ)
        CommonFunction.GetSoldierParameter_ByWeaponLevel(targetMstWeaponData , targetTblWeaponPossession , out P1 ,out P2 , out P3 , 1 );
        // These calls overwrite the same out variables, so the "before" strings had to be built
        // from them first.
        CommonFunction.GetWeaponCostAndCoolTime_ByWeaponExLevel(targetMstWeaponData , targetTblWeaponPossession , out cost ,out P5 , 1);


        string displayAfterP1 = Mathf.CeilToInt(P1).ToString();
        string displayAfterP2 = Mathf.CeilToInt(P2).ToString();
        string displayAfterP3 = (Mathf.CeilToInt(P3 * 10) * 0.1f).ToString("F1");

        string displayAfterP4 = cost.ToString();
        string displayAfterP5 = (Mathf.CeilToInt(P5 * 10) * 0.1f).ToString("F1");

        //プラスされた数値の部分だけ色を変える
        displayAfterP1 = AddColorTag(displayBeforeP1 , displayAfterP1);
        // Each stat is compared as display text, so values that differ only beyond one decimal
        // place count as unchanged.
        displayAfterP2 = AddColorTag(displayBeforeP2 , displayAfterP2);
        displayAfterP3 = AddColorTag(displayBeforeP3 , displayAfterP3);
        displayAfterP4 = AddColorTag(displayBeforeP4 , displayAfterP4);
        displayAfterP5 = AddColorTag(displayBeforeP5 , displayAfterP5);



        // The next level is shown as the stored level plus one, matching the single-level step
        // whose values were computed above.
        popupArgs.dicText.Add("LevelTextNew",(targetTblWeaponPossession.level + 1) .ToString());
        popupArgs.dicText.Add("P1TextNew", displayAfterP1);
        popupArgs.dicText.Add("P2TextNew", displayAfterP2);
        popupArgs.dicText.Add("P3TextNew", displayAfterP3);
        popupArgs.dicText.Add("P4TextNew", displayAfterP4);
        popupArgs.dicText.Add("P5TextNew", displayAfterP5);
        popupArgs.dicText.Add("CoinTextNew", displayAfterCoin);




        //表示
        CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup(popupArgs , commonPopupAciton);

    }




    //最大レベルチェック(true : 最大レベルに達している)
    private bool MaxLevelCheck(string weaponId)
    {

        //武器取得テーブルのデータ取得(不整合発生時検出用)
        TblWeaponPossession userWeaponData =  commonObjectFind.GetComponent<CommonParameters>().userWeapon.Find(data => data.weaponId == weaponId);    
        
        //武器取得テーブルのデータがなかった場合(不整合発生時)
        if(userWeaponData == null)
        {
            // Logs the error and returns false, so the caller goes on to the coin check.
            Debug.LogError("エラー：武器が見つかりませんでした");
            return false;
        }
        
        
        //武器マスタデータ取得(不整合発生時検出用)
        MstWeapon mstWeaponData = commonObjectFind.mstData.mstWeapon.Find(data => data.weaponId == weaponId);


        // Reaching the cap blocks reinforcement; for example level 10 with maxLevel 10 shows error
        // EC0005 and returns true, and the caller stops.
        if(userWeaponData.level >= mstWeaponData.maxLevel)
        {
            //エラーポップアップ
             CommonFunction.ErrorCheck("EC0005");
             return true;
        }


        return false;
    }
        
    




    //所持金チェック(true : コインが足りない)
    private bool CoinCheck(string weaponId)
    {
        //武器強化パラメーター
        
        //強化する武器マスタデータ
        MstWeapon targetMstWeaponData = commonObjectFind.mstData.mstWeapon.Find(data => data.weaponId == weaponId);

        //強化前の武器の武器取得テーブルデータ
        TblWeaponPossession targetTblWeaponPossession = commonObjectFind.GetComponent<CommonParameters>().userWeapon.Find(data => data.weaponId == weaponId);

        //レベルアップテーブルのデータ
        MstLevelUp targetMstLevelUp = commonObjectFind.mstData.mstLevelUp.Find(data => data.levelUpTblId == targetMstWeaponData.levelUpTblId && data.nowLevel == targetTblWeaponPossession.level);

        //不整合発生時検出用
        if(targetMstLevelUp == null)
        {
            // Logs the error and returns false, so the caller goes on to the confirmation.
            Debug.LogError("エラー：レベルアップテーブルが見つかりませんでした");
            return false;
        }

        //現在の所持金
        int nowCoin = commonObjectFind.GetComponent<CommonParameters>().userData.coin;


        // Only a strict shortfall blocks; needCoin 500 with 400 coins shows EC0002 and returns
        // true, while exactly 500 coins passes.
        if(targetMstLevelUp.needCoin > nowCoin)
        {
            //エラーポップアップ
             CommonFunction.ErrorCheck("EC0002");
             return true;
        }


        return false;
    }




    //武器強化コールバック
    public void CallbackEnforceWeapon(ReinforceWeaponAPIData.Response res){
        
        //エラーチェック
        if(!res.result)
        {
            // A failed result shows the server's error code and leaves local data, header and list
            // untouched.
            CommonFunction.ErrorCheck(res.errCode);
            return;
        }

        Debug.Log("武器強化成功!");

        //ユーザーデータ・武器データ更新
        commonObjectFind.commonParameters.SetUserDataArrayToList(res.userData, res.userWeapon, null, null, null, null);
            

        //ヘッダ更新
        MenuObjectFind.GetMenuObjectFind().menuHeaderManager.UpdateHeaderInfo();



        
        //更新後の武器情報
        TblWeaponPossession tmpTblWeaponPossession = commonObjectFind.commonParameters.userWeapon.Find(data => data.weaponId == reinforceWeaponId);


        //更新前後のレベル
        string beforeLevel = "Lv." + (tmpTblWeaponPossession.level - 1);
        // The level before is derived as the new level minus one; for example a server level of 6
        // shows "Lv.5" and "Lv.6".
        string afterLevel  = "Lv." + tmpTblWeaponPossession.level;

        Sprite tmpWeaponImg = Resources.Load<Sprite>("Weapon/" + reinforceWeaponId);

        //強化完了ポップアップ
        PopupArgs popupArgs = new PopupArgs();
        popupArgs.dicSprite.Add("WeaponImage" , tmpWeaponImg);
        popupArgs.dicText.Add("LvText1" , beforeLevel);
        popupArgs.dicText.Add("LvText2" , afterLevel);

        popupArgs.resourcePath = "Popup/Common/ReinforceWeapon";

        // No callback is passed, so closing this popup triggers nothing further.
        commonObjectFind.popupManager.DisplayPopup<string>(popupArgs, null);




        // The list is rebuilt only after the local weapon data has been replaced, so it shows the
        // new level.
        GameObject.Find("Content").GetComponent<WeaponTrainingContent>().UpdateList();


    }

    private string AddColorTag(string beforeText , string afterText)
    {
        // An unchanged value is wrapped in a white color tag; for example "12" against "12" gives
        // "<color=white>12</color>", while a changed "14" is returned as is.
        if(beforeText == afterText){ return "<color=white>" + afterText + "</color>"; }
        return afterText;
    }
}
