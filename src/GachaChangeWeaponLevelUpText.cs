/*
 * Labels the ten results of a ten-pull. SetText marks each slot New or special level up from
 * MenuParameters.matchWeaponIdArray. ChangeText then turns every later duplicate of a slot still
 * showing New into level up, because only the first copy is new. ChangeText reads the texts that
 * SetText wrote, so it must run second. gachaAnimeImage needs at least ten entries, each with a
 * TenGachaAnime component.
 */
using UnityEngine;
using UnityEngine.UI;


public class GachaChangeWeaponLevelUpText : MonoBehaviour
{
    //特殊強化レベルup強制用
    private const string EX_LV_UP_TEXT = "特殊強化レベルUp";
    //ガチャで確保しているは強制用
    private const string NEW_TEXT = "New";
    public Transform[] gachaAnimeImage;
    
    void Start()
    {
        SetText();
        ChangeText();
    }

    void Update()
    {
        
    }
    /// <summary>
    /// １０回ガチャだけど、ちゃんとテキストを表示して
    /// もし同じ種類の武器がなかったらnewを、あったら特殊強化レベルUpと表示する
    /// </summary>
    private void SetText()
    {
        for (int i = 0; i < 10; i++)
        {
            Transform changeObject = GetComponent<GachaChangeWeaponLevelUpText>().gachaAnimeImage[i];
            Transform weaponLevelUpText = changeObject.GetComponent<TenGachaAnime>().weaponLevelUpText;
            // An empty entry means the weapon was not owned before the pull, following the same
            // rule as the single pull.
            if (MenuParameters.matchWeaponIdArray[i] == string.Empty)
            {
                weaponLevelUpText.GetComponent<Text>().text = NEW_TEXT;
            }
            else
            {
                weaponLevelUpText.GetComponent<Text>().text = EX_LV_UP_TEXT;
            }
        }
    }
    /// <summary>
    /// 一度でそうになった武器の二回目以降の所持判定は特殊強化レベルアップになるように
    /// </summary>
    private void ChangeText()
    {
        // Stops at index 8 because the last slot has no later slot to compare.
        for (int i = 0; i < 9; i++)
        {
            Transform changeObject = GetComponent<GachaChangeWeaponLevelUpText>().gachaAnimeImage[i];
            Transform weaponLevelUpText = changeObject.GetComponent<TenGachaAnime>().weaponLevelUpText;
            // newと出ている武器と同じ武器を持っていたら新しく表示しなおす。
            if (weaponLevelUpText.GetComponent<Text>().text == NEW_TEXT)
            {
                for (int j = i+1; j < 10; j++)
                {
                    // Compares weapon ids in gachaResult2. For example, with results A, B, A and A
                    // new, slot 0 stays New and slot 2 becomes level up.
                    if(MenuParameters.gachaResult2[i] == MenuParameters.gachaResult2[j])
                    {
                        Transform changeObject2 = GetComponent<GachaChangeWeaponLevelUpText>().gachaAnimeImage[j];
                        Transform weaponLevelUpText2 = changeObject2.GetComponent<TenGachaAnime>().weaponLevelUpText;
                        weaponLevelUpText2.GetComponent<Text>().text = EX_LV_UP_TEXT;
                    }                    
                }
            }
        }
    }
}
