/*
 * Lets the player pick one of five weapon loadouts and stores the 1-based choice under the
 * "WeaponEditIndex" preference. Start highlights the saved button in yellow. TapButton saves the
 * new choice and recolors the buttons. It then clears the slots past the possession count in that
 * loadout and refreshes every unlocked frame in the grid.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class WeaponEditButton : MonoBehaviour
{
    [SerializeField] 
    private GameObject GridLayout;

    private SeManager seManager;
    private Image[] editButtonImage;

    void Start()
    {
        seManager = CommonObjectFind.GetCommonObjectFind().seManager.GetComponent<SeManager>();
        editButtonImage = this.GetComponentsInChildren<Image>();

        // 武器編成ボタンのインデックスを取得
        int WeaponEditIndex = PlayerPrefs.GetInt("WeaponEditIndex", 1);
        // The stored index is 1-based and defaults to 1 when nothing is saved, so a fresh install
        // highlights the first image.
        editButtonImage[WeaponEditIndex - 1].color = Color.yellow;
    }
    
    public void TapButton(int editButtonKind)
    {
        seManager.PlaySe(SoundDefine.SE_KIND.Button);

        // 武器編成ボタンのインデックスを保存
        // ※1始まり
        switch(editButtonKind)
        {
            // Only 1 to 5 are written. Any other value leaves the previous choice saved, and the
            // recolor and refresh below then use that previous choice.
            case 1:
                PlayerPrefs.SetInt("WeaponEditIndex", 1);
                break;
            case 2:
                PlayerPrefs.SetInt("WeaponEditIndex", 2);
                break;
            case 3:
                PlayerPrefs.SetInt("WeaponEditIndex", 3);
                break;
            case 4:
                PlayerPrefs.SetInt("WeaponEditIndex", 4);
                break;
            case 5:
                PlayerPrefs.SetInt("WeaponEditIndex", 5);
                break;
        }
        // Runs after the save because both calls read the index back from preferences.
        ChangeEditButtonImageColor();
        ChangeWeaponEdit();
    }

    // 選択中の武器編成で装備フレームの表示を更新
    private void ChangeWeaponEdit()
    {
        LockEmpty();

        var editIndex = 0;
        // Locked frames are skipped without using up an index, so unlocked frames get 0, 1 and so
        // on in order. With two weapons possessed, frames 0 and 1 show slots 0 and 1.
        foreach(Transform child in GridLayout.transform)
        {
            var weaponItem = child.GetComponent<WeaponEditItem>();
            if (weaponItem.lockFlag)
            {
                continue;
            }

            weaponItem.UpdateWeaponIcon(editIndex);
            editIndex ++;
        }
    }

    /// <summary>
    /// For each slot from CommonDefine.weaponPossession up to 2, writes the loadout with that slot
    /// set to "-1" back to the WeaponEditN key of the selected loadout. This keeps the slots the
    /// player cannot use empty.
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

    private void ChangeEditButtonImageColor()
    {
        for (int i = 0; i < editButtonImage.Length; i ++)
        {
            editButtonImage[i].color = Color.white;
        }

        editButtonImage[PlayerPrefs.GetInt("WeaponEditIndex") - 1].color = Color.yellow;
    }
}
