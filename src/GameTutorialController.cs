/*
 * Runs a scripted in-game tutorial as one coroutine that StartTutorial begins. Each step waits for
 * a game condition such as cost, attack state, skill charge, boss damage or hero damage. It then
 * shows a popup that pauses the game, raises the highlighted UI above a dark overlay and may add a
 * pointing finger. ShowPopup, CallbackPopup and CreateFinger share the isShowPopup flag and the
 * finger object. The popup callback clears the flag, removes the finger and restarts the game,
 * which lets the coroutine move on to its next step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameTutorialController : MonoBehaviour {

	public GameScene gameScene;
	public Canvas gameUI;
	public Canvas bossInfo; 
	public GridLayoutGroup weaponButton;
	public Image characterIcon;
	public Image costFrame;
	public Image characterGuageFrame;
	public Image backBlack;
	public Image bossGuageFrame;

	private const string TEXT_CREATE = "コストを消費して\r\n一般兵を呼び出そう!!";
	private const string TEXT_POWERUP = "一般兵はコストを消費することで\r\nパワーアップ!!";
	private const string TEXT_FLICK_MOVE = "メインキャラが攻撃中、左右ど\r\nちらかにフリックをすることで、\r\n位置を調整出来る!!";
	private const string TEXT_SPECIAL = "スキルゲージが溜まれば、\r\n必殺技が使える!!";
	private const string TEXT_BOSS = "ボスが存在する場合は、\r\nHPゲージが出現!!";
	private const string TEXT_CLEAR = "ボスを倒すか敵を倒し尽くせば\r\nゲームクリア!!";
	private const string TEXT_OVER = "自分のHPがなくなったら\r\nゲームオーバー!!";

	private bool isShowPopup;
	private GameObject finger;

	public void StartTutorial() {

		StartCoroutine(Tutorial());

	}

	private IEnumerator Tutorial() {

		// These scene values are overwritten for the rest of the run, and nothing in this class
		// restores them.
		gameScene.costRecovery = 0.1f;
		gameScene.deadlyTime = 30;

		// Polls once per frame until the cost reaches 50, then shows the first popup.
		while(gameScene.cost < 50) {

			yield return null;

		}

		ShowPopup(TEXT_CREATE);

		// In a Unity UI canvas, later siblings draw on top, so these calls lift the buttons and
		// the cost frame above the dark backBlack overlay.
		weaponButton.transform.SetAsLastSibling();
		costFrame.transform.SetAsLastSibling();
		// The finger sits two world units left of the buttons, with isLeft false.
		CreateFinger(weaponButton.transform.position + Vector3.left * 2, false);

		while(isShowPopup) {

			yield return null;

		}

		// Once the popup closes, the script taps the first weapon button itself, so this step
		// happens even if the player does nothing.
		gameScene.gameWeaponButtons[0].TapButton();

		while(gameScene.cost < 50) {

			yield return null;

		}

		ShowPopup(TEXT_POWERUP);

		weaponButton.transform.SetAsLastSibling();
		costFrame.transform.SetAsLastSibling();
		CreateFinger(weaponButton.transform.position + Vector3.left * 2, false);

		while(isShowPopup) {

			yield return null;

		}

		gameScene.gameWeaponButtons[0].TapButton();

		// GetComponent is called again every frame until the main character enters the attack
		// state.
		while(gameScene.gameObjectMainCharacter.GetComponent<GameMainCharacterBase>().state != GameDefine.STATE_CHARACTER.StateAttack) {

			yield return null;

		}

		ShowPopup(TEXT_FLICK_MOVE);

		while(isShowPopup) {

			yield return null;

		}

		gameScene.gameObjectMainCharacter.GetComponent<GameMainCharacterBase>().ForceFlickMove();

		while(!gameScene.gameCharacterIcon.isCharged) {

			yield return null;

		}

		ShowPopup(TEXT_SPECIAL);

		characterGuageFrame.transform.SetAsLastSibling();
		characterIcon.transform.SetAsLastSibling(); 
		CreateFinger(characterIcon.transform.position + Vector3.right * 2, true);

		while(isShowPopup) {

			yield return null;

		}

		gameScene.gameCharacterIcon.TapButton();

		// Requires an active object tagged GameEnemyBoss at this point.
		GameObject gameObjectBoss = GameObject.FindGameObjectWithTag("GameEnemyBoss");
		GameEnemyBossBase gameEnemyBoss = gameObjectBoss.GetComponent<GameEnemyBossBase>();

		// Waits for the boss's first damage, when hp first differs from hpMax.
		while(gameEnemyBoss.hp.Equals(gameEnemyBoss.hpMax)) {

			yield return null;

		}

		ShowPopup(TEXT_BOSS);

		bossInfo.transform.SetAsLastSibling();
		CreateFinger(bossGuageFrame.transform.position + Vector3.left * 2, false);

		while(isShowPopup) {

			yield return null;

		}

		// Raising boss attack to 60 makes the hero hit that the next loop waits for. After the
		// game-over popup, attack drops to 5.
		gameEnemyBoss.attack = 60;

		// The game-over hint waits until the hero has been hit.
		float hp = gameScene.mainCharacter.hp;
		while(gameScene.mainCharacter.hp >= hp) {

			yield return null;

		}

		ShowPopup(TEXT_OVER);

		characterGuageFrame.transform.SetAsLastSibling();
		CreateFinger(characterGuageFrame.transform.position + Vector3.right * 2, true);
	
		while(isShowPopup) {

			yield return null;

		}

		gameEnemyBoss.attack = 5;

		ShowPopup(TEXT_CLEAR);

		while(isShowPopup) {

			yield return null;

		}

		// Each popup close moves backBlack to the top, so the character icon is raised again after
		// the final popup.
		characterIcon.transform.SetAsLastSibling(); 

	}

	private void ShowPopup(string text) {

		// The flag is set before the popup opens because the coroutine's wait loops read it on the
		// next frame.
		isShowPopup = true;
		backBlack.gameObject.SetActive(true);
		gameScene.GamePauseNoPopup();
		gameScene.seManager.PlaySe(gameScene.gameResources.dicAudioClipSeStage["ButtonPush"]);

		PopupArgs popupArgs = new PopupArgs();
		popupArgs.resourcePath = "Popup/Game/Tutorial";
		popupArgs.dicText.Add("Text", text);

		// CallbackPopup receives the popup's string result but does not use it.
		CommonObjectFind.GetCommonObjectFind().popupManager.DisplayPopup<string>(popupArgs, CallbackPopup);

	}

	private void CallbackPopup(string kind) {

		backBlack.gameObject.SetActive(false);
		// Hiding backBlack and then moving it last resets the order, so the next step can raise
		// its own elements above it.
		backBlack.transform.SetAsLastSibling();
		isShowPopup = false;

		if(finger != null) {
			
			// Unity treats a destroyed object as null, so later checks on finger skip it.
			Destroy(finger);

		}
		gameScene.GameRestart();

	}

	private void CreateFinger(Vector3 position, bool isLeft) {

		// The finger is parented to gameUI and set last so it draws above the other UI.
		finger = (GameObject)Instantiate(gameScene.gameResources.gameObjectFinger);

		TutorialFinger tutorialFinger = finger.GetComponent<TutorialFinger>();

		finger.transform.SetParent(gameUI.transform);
		tutorialFinger.SetPosition(position, isLeft);
		finger.transform.SetAsLastSibling();

	}

}
