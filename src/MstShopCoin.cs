/*
 * Serializable coin shop row with an item id, a coin amount and a price.
 */
using UnityEngine;

/// <summary>
/// コイン店マスターデータ
/// </summary>
[System.Serializable]
public class MstShopCoin
{
    public string itemId = string.Empty;
    public int coin;
    public int price;
}
