/*
 * Shows one gacha result after the light animation. Each frame, Update waits until this object's
 * Animator is in the "BackFrame" state. If MenuParameters.gachaResult is empty, it hands control
 * to GachaAnimeObj and hides itself. Otherwise it shows the weapon name, icon and a New or
 * level-up label, starts the sparkle coroutine and clears the result. Start must run before the
 * first Update because it caches the name frame that Update checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GachaAnime : MonoBehaviour
{
    //ガチャアニメを表示するオブジェ
    [SerializeField]
	private GameObject GachaAnimeObj;
    private GameObject WeaponNameFrameObj;
    private GachaButton gachaButton;
    //武器アイコンのイメージパス
    private const string weaponIconImageAddr = "Weapon/";
    //１０回用に追加
    public Transform weaponLevelUpText;
    public Button button;

    void Start()
    {
        // Looked up by child name. If no child is called "WeaponNameFrame", Find returns null and
        // reading .gameObject throws.
        WeaponNameFrameObj = transform.Find("WeaponNameFrame").gameObject;
    }

    void Update()
    {
        //武器の名前を既に表示していたら何もしない
        if (WeaponNameFrameObj.activeSelf)
        {
            // Once the name frame is active the result has been shown, so later frames skip the
            // Animator check and the result is drawn only once.
            return;
        }
        //BackFrameのアニメーションが終わったら動く
        if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("BackFrame"))
        {
            //ガチャ結果が残っていたらそれを光のガチャの演出終了後に返し、何も残っていなかったらlightGachaをfalseにして終了
            if(string.IsNullOrEmpty(MenuParameters.gachaResult))
            {
                // No pending result, so control passes to the next animation object and this one
                // is hidden.
                GachaAnimeObj.SetActive(true);
                gameObject.SetActive(false);
                transform.parent.GetComponent<Canvas>().sortingOrder = 40;
            }
            else
            {
                WeaponNameFrameObj.SetActive(true);
                //武器の名前を取得する
                var weaponPictureBookList = CommonObjectFind.GetCommonObjectFind().mstData.mstWeaponPictureBook;
                // List.Find returns null when the id is not in the master weapon list, and reading
                // .weaponName would then throw.
                WeaponNameFrameObj.transform.Find("Text").GetComponent<Text>().text = weaponPictureBookList.Find(data => data.weaponId == MenuParameters.gachaResult).weaponName;
                transform.Find("WeaponImage").gameObject.SetActive(true);
                // The sprite path is "Weapon/" followed by the weapon id, loaded from a Resources
                // folder.
                transform.Find("WeaponImage").GetComponent<Image>().sprite = Resources.Load<Sprite>(weaponIconImageAddr + MenuParameters.gachaResult);
                transform.parent.GetComponent<Canvas>().sortingOrder = 40;
                StartCoroutine(PlayKirakiraAnime());
                //もし同じ種類の武器がなかったらnewを、あったら特殊強化レベルUpと表示する
                if(MenuParameters.matchWeaponId == string.Empty)
                {
                    // An empty matchWeaponId means the player did not own this weapon before the
                    // pull; GachaButton's callback sets it.
                    weaponLevelUpText.GetComponent<Text>().text = "New";
                }
                else
                {
                    weaponLevelUpText.GetComponent<Text>().text = "特殊強化レベルUp";
                }
                // Consumes the result so that it is not shown again.
                MenuParameters.gachaResult = string.Empty;
                button.gameObject.SetActive(true);
            }
        }
    }
    //キラキラの演出
    private IEnumerator PlayKirakiraAnime()
    {
        // The sparkles are staggered: first pair and GetImage at 0.1 s, second pair 0.2 s later,
        // third pair at about 0.5 s.
        yield return new WaitForSeconds(0.1f);
        transform.Find("KirakiraImage1").gameObject.SetActive(true);
        transform.Find("KirakiraImage4").gameObject.SetActive(true);
        transform.Find("GetImage").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        transform.Find("KirakiraImage2").gameObject.SetActive(true);
        transform.Find("KirakiraImage5").gameObject.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        transform.Find("KirakiraImage3").gameObject.SetActive(true);
        transform.Find("KirakiraImage6").gameObject.SetActive(true);
    }
}
