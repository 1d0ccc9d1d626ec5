/*
 * Serializable dia shop row with an item id, dia, bonusDia and a price.
 */
using UnityEngine;

/// <summary>
/// ダイヤ店マスターデータ
/// </summary>
[System.Serializable]
public class MstShopDia
{
    public string itemId = string.Empty;
    public int dia;
    public int bonusDia;
    public int price;
}
