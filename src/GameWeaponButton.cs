/*
 * Drives one weapon button. Each frame it reads the soldier in the scene's slot for its index to
 * fill an HP bar. A tap calls the scene's UpdateSoldier for that slot and shows the level-up
 * count. A coroutine drains a cool-time fill, waits through pauses and stops on clear or game
 * over. SetIcon shows the sprite on the image for the weapon's kind and picks a frame by button
 * index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameWeaponButton : MonoBehaviour {
	public int weaponButtonIndex;			//　ウィエポンボタンの番号（参照する武器のインデックス）
	public GameScene gameScene;
	public MstWeapon mstWeapon;				//　クールタイム情報
	public int weaponCost;					//　武器生成コスト
	public float coolTimeOriginal;			//　クールタイム情報
	public Button weaponButton;				//　武器ボタン
	public bool isCoolTime;
	public Image imageFill;					//　クールタイムの進捗
	public Image imageIconHG;				//　武器の写真
	public Image imageIconM;				//　武器の写真
	public Image imageIconSMG;				//　武器の写真
	public Image imageIconAR;				//　武器の写真
	public Image imageIconSR;				//　武器の写真
	public Image imageIconSG;				//　武器の写真
	public Image udbic;
	public Color[] imageColor;				//　ボタン裏の写真の色
	public Image weaponFrameImage;			//　ボタン裏に置かれている写真
	public Sprite[] frameImage;
	public Text textCost;					//　武器生成コスト
	public Text updateCount;				//　(gameScene.gameSoldiers[]).levelUpCount
	public Slider HpBar;					//　(gameSoldiers[]).hp
	private GameSoldier gs;

	void Update () {
		// The cached gs is refreshed here and is what TapButton tests, so a tap sees the slot as
		// it was on the last frame.
		this.gs = this.gameScene.gameSoldiers[this.weaponButtonIndex];

		if (this.gs != null) {
			// The bar shows the hp ratio; for example, hp 30 of 120 gives 0.25.
			this.HpBar.value = gs.hp / gs.hpMax;
		} else { 
			this.updateCount.text = "0UP";
			this.HpBar.value = 0;
		}
	}

	public void TapButton () {
		this.gameScene.UpdateSoldier(this.weaponButtonIndex);
		if (this.gs != null) {
			// The count is read after UpdateSoldier so it reflects that call. Counts above 10
			// leave the previous label in place.
			int count = this.gameScene.gameSoldiers[this.weaponButtonIndex].levelUpCount;
			if (count <= 10) {
				this.updateCount.text = count + "UP";
			}
		}
	}

	public void SetIcon (Sprite spriteWeapon) {
		// weaponKindId is parsed as an integer and matched against the kind values. A kind that
		// matches none leaves every icon unchanged, though the frame is still set below.
		switch (int.Parse(this.mstWeapon.weaponKindId)) {
		case (int)GameDefine.WEAPON_KIND.HG:
			// Opaque white shows the sprite untinted.
			this.imageIconHG.color = new Color (1, 1, 1, 1);
			this.imageIconHG.sprite = spriteWeapon;
			break;
		case (int)GameDefine.WEAPON_KIND.M:
			this.imageIconM.color = new Color (1, 1, 1, 1);
			this.imageIconM.sprite = spriteWeapon;
			break;
		case (int)GameDefine.WEAPON_KIND.SMG:
			this.imageIconSMG.color = new Color (1, 1, 1, 1);
			this.imageIconSMG.sprite = spriteWeapon;
			break;
		case (int)GameDefine.WEAPON_KIND.AR:
			this.imageIconAR.color = new Color (1, 1, 1, 1);
			this.imageIconAR.sprite = spriteWeapon;
			break;
		case (int)GameDefine.WEAPON_KIND.SR:
			this.imageIconSR.color = new Color (1, 1, 1, 1);
			this.imageIconSR.sprite = spriteWeapon;
			break;
		case (int)GameDefine.WEAPON_KIND.SG:
			this.imageIconSG.color = new Color (1, 1, 1, 1);
			this.imageIconSG.sprite = spriteWeapon;
			break;
		}
		// frameImage needs an entry for every button index in use.
		this.weaponFrameImage.sprite = this.frameImage[this.weaponButtonIndex];
	}

	public void ChangeCoolTime (float changeRate) {
		// The cool time is divided by the rate; for example, an original of 10 with rate 2 gives
		// 5.
		this.mstWeapon.coolTime = this.coolTimeOriginal / changeRate;
	}

	public void ChangeCoolTimeOriginal () {
		this.mstWeapon.coolTime = this.coolTimeOriginal;
	}

	public IEnumerator WeaponButtonCoolTime () {
		this.isCoolTime = true;
		// The counter is local, so each run of the coroutine starts from zero.
		float countCoolTime = 0;
		while (this.isCoolTime) {
			// Clear or game over ends the loop without FinishCoolTime, leaving the fill and
			// isCoolTime as they are.
			if (this.gameScene.state == GameDefine.STATE_GAME_SCENE.StateGameClear || this.gameScene.state == GameDefine.STATE_GAME_SCENE.StateGameOver) {
				yield break;
			}
			// Paused frames are waited out without adding their time, so a pause extends the cool
			// time.
			while (this.gameScene.state == GameDefine.STATE_GAME_SCENE.StatePause) {
				yield return null;
			}
			countCoolTime += Time.deltaTime;
			// The fill drains from 1 to 0 over the button's cool time for the weapon's level.
			this.imageFill.fillAmount = 1 - countCoolTime / this.coolTimeOriginal;
			// With coolTimeOriginal 4, the fill is 0.75 after 1 s, and at 4 s it finishes and the
			// fill is set to 0.
			if (countCoolTime >= this.coolTimeOriginal) {
				FinishCoolTime();
				yield break;
			}
			// The loop resumes once per frame, after rendering.
			yield return new WaitForEndOfFrame();
		}
	}

	public void FinishCoolTime () {
		this.imageFill.fillAmount = 0;
		// Clearing the flag also ends a running coroutine at its next loop check when this is
		// called from outside.
		this.isCoolTime = false;
	}
}
