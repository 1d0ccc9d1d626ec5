/*
 * On start, it caches the SE manager and fills any empty weapon loadout slots in PlayerPrefs with
 * a default. Agreeing plays a button sound, stores the agreement and tutorial flags, and moves to
 * the Game scene.
 */
using System.Collections.Generic;
using UnityEngine;

public class TermsOfService : SceneBase
{
	private SeManager seManager;
	// Start is called before the first frame update
	void Start()
	{
		base.Start();
		seManager = commonObjectFind.seManager.GetComponent<SeManager>();
		SetWeapon();
	}

	// Update is called once per frame
	void Update()
	{

	}

	public override void StartScene()
	{
	}	

	public void AgreeButton()
    {

		seManager.PlaySe(SoundDefine.SE_KIND.Button);

		//プレイヤーのステータスを更新して、チュートリアルに行かせる
		PlayerPrefs.SetInt("TermsOfServiceFlg", 1);
		// These two flags mark the player for the tutorial before the Game scene loads.
		PlayerPrefs.SetInt("gameTutorialPlay", 1);
		commonObjectFind.commonParameters.isTutorialTarget = true;

		commonObjectFind.sceneChangeManager.StartSceneChange(CommonDefine.SCENE_NAME.Game);
	}

	//一旦初期武器を配置したことにしてしまいます
	private void SetWeapon() {

		// Builds "01001" followed by "-1" twice, joined as "01001,-1,-1".
		var setList = new List<string>();

		for (int i = 0; i < 3; i++) {
			if(i == 0) {
				setList.Add("01001");
			} else {
				setList.Add("-1");
			}
		}

		//武器編成1
		if (string.IsNullOrEmpty(PlayerPrefs.GetString("WeaponEdit1"))) {
			Debug.Log("初期化編成1");
			PlayerPrefs.SetString("WeaponEdit1", string.Join(",", setList.ToArray()));
		}
		//武器編成2
		if (string.IsNullOrEmpty(PlayerPrefs.GetString("WeaponEdit2"))) {
			Debug.Log("初期化編成2");
			PlayerPrefs.SetString("WeaponEdit2", string.Join(",", setList.ToArray()));
		}
		//武器編成3
		if (string.IsNullOrEmpty(PlayerPrefs.GetString("WeaponEdit3"))) {
			Debug.Log("初期化編成3");
			PlayerPrefs.SetString("WeaponEdit3", string.Join(",", setList.ToArray()));
		}
		//武器編成4
		if (string.IsNullOrEmpty(PlayerPrefs.GetString("WeaponEdit4"))) {
			Debug.Log("初期化編成4");
			PlayerPrefs.SetString("WeaponEdit4", string.Join(",", setList.ToArray()));
		}
		//武器編成5
		if (string.IsNullOrEmpty(PlayerPrefs.GetString("WeaponEdit5"))) {
			Debug.Log("初期化編成5");
			PlayerPrefs.SetString("WeaponEdit5", string.Join(",", setList.ToArray()));
		}
	}
}
