using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Prize list of the gacha: the tap asks the server for the prizes (action 17) and shows them in
/// the list, one line per weapon with the player's extra level of it.
/// </summary>
public class GachaList : SceneBase
{
    [SerializeField] private GameObject gachaListObj;
    [SerializeField] private Text gachaListText;

    public override void StartScene()
    {
    }

    private void Start()
    {
        base.Start();
    }

    public void ActiveTrue()
    {
        GetGachaItemListAPIData data = new GetGachaItemListAPIData();
        data.SetRequest(GetGachaItemListAPIData.ARGS_GACHA_ID, "101");
        PostWebRequest<GetGachaItemListAPIData.Response>(data, CallbackGachaList);
    }

    private void CallbackGachaList(GetGachaItemListAPIData.Response res)
    {
        if (!res.result)
        {
            CommonFunction.ErrorCheck(res.errCode);
            return;
        }
        string text = string.Empty;
        foreach (MstGachaItem item in res.gachaItem)
        {
            text += commonObjectFind.mstData.mstWeaponPictureBook.Find(data => data.weaponId == item.weaponId).weaponName + "  +" + item.exLevel + "/" + item.maxExLevel + "\r\n";
        }
        gachaListText.text = text + "出現率 各" + res.probability.ToString("F1") + "%";
        gachaListObj.SetActive(true);
    }
}
