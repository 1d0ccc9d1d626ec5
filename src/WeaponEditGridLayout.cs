/*
 * Prepares the loadout screen's grid of three equipment frames. Start first makes sure the
 * selected-loadout index and all five loadout strings exist in preferences. It then clears the
 * slots past the possession count in the selected loadout. Only after that does it build the
 * frames, so each frame reads saved data that is already in place.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class WeaponEditGridLayout : MonoBehaviour
{
   [SerializeField] 
   private GameObject WeaponItem;
   void Start()
   {
       EmptyCheck();
       LockEmpty();
       CreateWeaponItem();
   }
   
   /// <summary>
   /// セーブ情報情報が存在するかチェックする
   /// 存在しなかったら初期値入れる
   /// </summary>
   private void EmptyCheck()
   {
       // 武器編成はデフォルト
       if(PlayerPrefs.GetInt("WeaponEditIndex") == 0)
       {
           PlayerPrefs.SetInt("WeaponEditIndex", 1);
       }

       // 初期値はハンドガンとエンプティ
       var initSaveValue = new List<string>();
       // Slot 0 adds the weapon id and then "-1", so the loop yields four entries:
       // "01001,-1,-1,-1".
       for (int i = 0; i < 3; i ++)
       {
           if(i == 0)
           {
               initSaveValue.Add("01001"); // ハンドガンの武器ID
           }
           initSaveValue.Add("-1");
       }

       // Only missing or empty loadouts are seeded; loadouts that already hold a value are kept as
       // they are.
       if (string.IsNullOrEmpty(PlayerPrefs.GetString("WeaponEdit1")))
       {
           PlayerPrefs.SetString("WeaponEdit1", string.Join(",", initSaveValue.ToArray()));
       }
       if (string.IsNullOrEmpty(PlayerPrefs.GetString("WeaponEdit2")))
       {
           PlayerPrefs.SetString("WeaponEdit2", string.Join(",", initSaveValue.ToArray()));
       }
       if (string.IsNullOrEmpty(PlayerPrefs.GetString("WeaponEdit3")))
       {
           PlayerPrefs.SetString("WeaponEdit3", string.Join(",", initSaveValue.ToArray()));
       }
       if (string.IsNullOrEmpty(PlayerPrefs.GetString("WeaponEdit4")))
       {
           PlayerPrefs.SetString("WeaponEdit4", string.Join(",", initSaveValue.ToArray()));
       }
       if (string.IsNullOrEmpty(PlayerPrefs.GetString("WeaponEdit5")))
       {
           PlayerPrefs.SetString("WeaponEdit5", string.Join(",", initSaveValue.ToArray()));
       }
   }
   
   /// <summary>
   /// 武器所持数の情報から、ロック状態を参照し、装備フレームにロック表示をする
   /// </summary>
   private void LockEmpty()
   {
       // 残りをロックしてしまう
       for(int i = CommonDefine.weaponPossession; i < 3; i ++)
       {
           // 武器編成を取得
           string[] weaponEdit = CommonFunction.GetWeaponEdit();
           weaponEdit[i] = "-1";
           switch(PlayerPrefs.GetInt("WeaponEditIndex"))
           {
               case 1:
                   PlayerPrefs.SetString("WeaponEdit1", string.Join(",", weaponEdit));
                   break;
               case 2:
                   PlayerPrefs.SetString("WeaponEdit2", string.Join(",", weaponEdit));
                   break;
               case 3:
                   PlayerPrefs.SetString("WeaponEdit3", string.Join(",", weaponEdit));
                   break;
               case 4:
                   PlayerPrefs.SetString("WeaponEdit4", string.Join(",", weaponEdit));
                   break;
               case 5:
                   PlayerPrefs.SetString("WeaponEdit5", string.Join(",", weaponEdit));
                   break;
           }
       }
   }
   
   /// <summary>
   /// 所持数の最大数まで装備フレームを作成する
   /// </summary>
   private void CreateWeaponItem()
   {
      // Always builds three frames. With CommonDefine.weaponPossession at 2, frames 0 and 1 show
      // slots 0 and 1 and frame 2 is locked.
      for (var i = 0; i < 3; i++)
      {
         //インスタンス化
         var weaponEditInstance = GameObject.Instantiate(WeaponItem);
         // Passing false keeps the prefab's local layout values instead of preserving its world
         // position under the grid.
         weaponEditInstance.transform.SetParent(this.transform, false);

         // ロックするかどうか
         if(i >= CommonDefine.weaponPossession)
         {
            weaponEditInstance.GetComponent<WeaponEditItem>().Lock();
         }
         else
         {
            weaponEditInstance.GetComponent<WeaponEditItem>().UpdateWeaponIcon(i);
         }
      }
   }
}
