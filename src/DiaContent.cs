using UnityEngine;

/// <summary>
/// Diamond shop. A purchase is kept under CommonDefine's PREFS_*_SAVE keys until the server has
/// granted it; restore sends the kept one again.
/// </summary>
public class DiaContent : SceneBase
{
    public override void StartScene()
    {
    }

    private void Start()
    {
        base.Start();
    }

    /// <summary>
    /// With nothing kept it only says so; otherwise the server answers the resent purchase.
    /// </summary>
    public void RestoreProduct()
    {
        if (string.IsNullOrEmpty(PlayerPrefs.GetString(CommonDefine.PREFS_PRODUCTID_SAVE)))
        {
            ShowMessage("復元する購入情報はありません。");
            return;
        }
        PurchaseDiaAPIData data = new PurchaseDiaAPIData();
        data.SetRequest(PurchaseDiaAPIData.ARGS_ITEM_ID, PlayerPrefs.GetString(CommonDefine.PREFS_PRODUCTID_SAVE));
        data.SetRequest(PurchaseDiaAPIData.ARGS_RECEIPT, PlayerPrefs.GetString(CommonDefine.PREFS_RECEIPT_SAVE));
        PostWebRequest<PurchaseDiaAPIData.Response>(data, CallbackRestoreProduct);
    }

    /// <summary>
    /// A refused purchase stays kept, so it can be restored again later; EC9101 is a purchase the
    /// store has not confirmed.
    /// </summary>
    private void CallbackRestoreProduct(PurchaseDiaAPIData.Response res)
    {
        if (res.errCode == ErrorCodeDefine.PURCHASE_NOT_CONFIRM)
        {
            ShowMessage("購入が確認できませんでした。");
            return;
        }
        if (!res.result)
        {
            CommonFunction.ErrorCheck(res.errCode);
            return;
        }
        foreach (string key in new[] { CommonDefine.PREFS_PRODUCTID_SAVE, CommonDefine.PREFS_RECEIPT_SAVE, CommonDefine.PREFS_PAYLOAD_SAVE, CommonDefine.PREFS_ORDERID_SAVE })
        {
            PlayerPrefs.SetString(key, string.Empty);
        }
        commonObjectFind.commonParameters.userData = res.userData;
        MenuObjectFind.GetMenuObjectFind().menuHeaderManager.UpdateHeaderInfo();
        ShowMessage("購入を復元しました。");
    }

    private void ShowMessage(string text)
    {
        PopupArgs args = new PopupArgs();
        args.resourcePath = PopupDefine.POPUP_PATH_NORMAL_SMALL;
        args.dicText.Add("Text", text);
        commonObjectFind.popupManager.DisplayPopup<string>(args);
    }
}
