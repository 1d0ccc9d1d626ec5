/*
 * Shared session state kept on the CommonObject: input-blocking flags, popup state, current and
 * next scene, and the user's server data. CommonObjectFind gets this component from the same
 * GameObject, and LoadInitScene sets nowScene to Logo at startup. Server responses are copied into
 * the lists through SetUserDataArrayToList.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonParameters : MonoBehaviour {
	//入力不可フラグ
	public bool 								isConnecting,cantTouch;

	//ポップアップ表示中フラグ
	public int 								    isDispPopup;

    //ダイアログのSortOrder
    public int                                  popupSortOrder = 100;

	/// <summary>
	/// A flag other code can read to check whether the tutorial applies.
	/// </summary>
	public bool									isTutorialTarget;

	public TblUser								userData;
	public List<TblWeaponPossession>			userWeapon = new List<TblWeaponPossession>();
	public List<TblStage>						userStage = new List<TblStage>();
    public List<TblCharaPossession>             userCharaPossession = new List<TblCharaPossession>();
    public List<TblCharaReinforce>              userCharaReinforce = new List<TblCharaReinforce>();
    public List<TblDefeatedEnemy>				userEnemy = new List<TblDefeatedEnemy>();
    /// <summary>
    /// Both default to Title, but CommonObjectFind.LoadInitScene overwrites nowScene with Logo.
    /// </summary>
    public CommonDefine.SCENE_NAME              nowScene = CommonDefine.SCENE_NAME.Title;
    public CommonDefine.SCENE_NAME              nextScene = CommonDefine.SCENE_NAME.Title;

    public int adsId;

    public bool gameEndFlag;

	/// <summary>
	/// Each non-null argument replaces its list's contents, and each null argument leaves that data
	/// unchanged. An empty array clears its list. userData is stored by reference, not copied.
	/// </summary>
	public void SetUserDataArrayToList(TblUser userData = null, TblWeaponPossession[] arrayWeapon= null, TblCharaPossession[] arrayCharaPossession = null , TblCharaReinforce[] arrayCharaReinforce = null , TblStage[] arrayStage = null, TblDefeatedEnemy[] arrayEnemy = null) {

		if (userData != null) {
			this.userData = userData;
		}

		if (arrayWeapon != null) {
			userWeapon.Clear ();
			userWeapon.AddRange (arrayWeapon);
		}

        if (arrayCharaPossession != null)
        {
            userCharaPossession.Clear();
            userCharaPossession.AddRange(arrayCharaPossession);
        }

        if (arrayCharaReinforce != null)
        {
            userCharaReinforce.Clear();
            userCharaReinforce.AddRange(arrayCharaReinforce);
        }

        if (arrayStage != null) {
			userStage.Clear ();
			userStage.AddRange (arrayStage);
		}

		if (arrayEnemy != null) {
			userEnemy.Clear ();
			userEnemy.AddRange (arrayEnemy);
		}
	}
}
