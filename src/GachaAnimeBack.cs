/*
 * Waits 0.3 seconds after Start and then activates the serialized GachaAnimeObj, chaining the next
 * stage of the gacha light animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GachaAnimeBack : MonoBehaviour
{
    //次の演出を表示するゲームオブジェクト
    [SerializeField]
	private GameObject GachaAnimeObj;

    void Start()
    {
        StartCoroutine(PlayGachaAnime());
    }

    //ガチャ光演出の際に利用
    private IEnumerator PlayGachaAnime()
    {
        yield return new WaitForSeconds(0.3f);
        GachaAnimeObj.SetActive(true);
    }
}
