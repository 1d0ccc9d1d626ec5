/*
 * Boss whose attacks escalate with kickBackCount. Before the first knockback it only shoots. After
 * it, every fourth attack is a slash that teleports onto targets, one target after the first
 * knockback and two after later ones. The first knockback jumps it back 20 units. Later knockbacks
 * leap it just past the frontmost ally to strike, then land 20 units right of where it stood.
 * isKickBack blocks both damage and further knockbacks during retreats and slashes, and each
 * retreat divides both intervals by 1.5.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameEnemyBossShiruto : GameEnemyBossBase {
	private bool isKickBack;
	private int kickBackCount;
	private float shotInterval = 0.5f;
	private int shotCount = 8;

	//初期化
	internal override void Initialize(){
		//スーパクラスの初期化呼ぶ
		base.Initialize();

		// Starts 45 units left of its placed position.
		transform.position -= Vector3.right * 45;
	}

	//攻撃
	internal override void Attack(){
		if (isAttack) {
			return;
		}

		CheckButtleStartVoice ("BattleStart");
		timeForAttack += Time.deltaTime;
		if (timeForAttack >= attackInterval) {
			timeForAttack = 0;

			// With kickBackCount 0 it always shoots. With 1, counts 0 to 2 shoot and count 3 does
			// Slash(1). From 2 on, counts 0 to 2 still shoot, since attackCount under 3 is checked
			// first, and count 3 does Slash(2).
			if (attackCount < 3 || kickBackCount < 1) {
				attackCount++;
				StartCoroutine (CoroutineCanPause (Shot ()));
			} else if (kickBackCount == 1) {
				attackCount = 0;
				StartCoroutine (CoroutineCanPause (Slash (1)));
			} else {
				attackCount = 0;
				StartCoroutine (CoroutineCanPause (Slash (2)));
			}
		}
		ShotRangeCheck ();
	}


	internal override void KickBack(){
		if (isKickBack) {
			return;
		}

		// The first knockback plays a plain retreat. Every later one plays the retreat with a
		// counterattack and a different voice.
		if (kickBackCount < 1) {
			gameScene.seManager.PlaySe (gameScene.gameResources.dicAudioClipVoiceEnemy [enemyId + "Damage"]);
			StartCoroutine (CoroutineCanPause (BackMove ()));
		} else {
			gameScene.seManager.PlaySe (gameScene.gameResources.dicAudioClipVoiceEnemy [enemyId + "SecondDamage"]);
			StartCoroutine (CoroutineCanPause (BackMoveWithAttack ()));
		}
	}

	internal override void OnTriggerEnter2D(Collider2D collision){
		// 撤退時はダメージを受けない
		if (isKickBack) {
			return;
		}
		base.OnTriggerEnter2D (collision);
	}


	private IEnumerator BackMove(){
		isKickBack = true;
		yield return new WaitForSeconds (2);
		gameScene.seManager.PlaySe (audioClipAttack3);
		yield return GameFunction.PlayWaitStartAnimation (animator, "Jump0");
		while (!GameFunction.IsAnimationFinished (animator, "Jump0")) {
			yield return null;
		}
		// Jumps back 20 units in one step, after the jump animation ends.
		transform.position += Vector3.right * 20;
		yield return new WaitForSeconds (0.2f);

		ChangeEnemyState (GameDefine.STATE_ENEMY.StateMove);
		attackInterval /= 1.5f;
		shotInterval /= 1.5f;
		kickBackCount++;
		// Resetting attackCount makes each new phase open with three shots before a slash.
		attackCount = 0;
		isKickBack = false;
	}

	private IEnumerator BackMoveWithAttack(){
		isKickBack = true;
		// Target is the largest x among the main character and all non-null soldiers, plus 1.5, so
		// the strike lands just past the frontmost unit.
		float targetPosX = gameScene.mainCharacter.transform.position.x;
		foreach (GameSoldier gameSoldier in gameScene.gameSoldiers) {
			if (gameSoldier != null) {
				if(targetPosX < gameSoldier.transform.position.x){
					targetPosX = gameSoldier.transform.position.x;
				}
			}
		}
		targetPosX += 1.5f;
		yield return new WaitForSeconds (2);
		yield return GameFunction.PlayWaitStartAnimation (animator, "Jump0");
		while (!GameFunction.IsAnimationFinished (animator, "Jump0")) {
			yield return null;
		}
		// The landing spot is taken before the teleport, so it is 20 right of where the boss
		// stood.
		Vector3 endPosition = transform.position + Vector3.right * 20;
		transform.position = new Vector3(targetPosX, transform.position.y, transform.position.z);
		gameScene.seManager.PlaySe (audioClipAttack3);
		yield return GameFunction.PlayWaitStartAnimation (animator, "Attack1");
		while (!GameFunction.IsAnimationFinished (animator, "Attack1")) {
			yield return null;
		}

		GameObject gameObjectEffect = Instantiate (gameObjectAttackEffect2, shotPoint.transform.position + Vector3.down * 0.5f, Quaternion.identity);
		GameEnemyAttack gameEnemyAttack = gameObjectEffect.GetComponent<GameEnemyAttack>();
		// A single strike: four times attack, one pass-through, drawn via SetDrawingOrder with -1.
		gameEnemyAttack.damageVolume = attack * 4;
		gameEnemyAttack.throughCount = 1;
		gameScene.SetDrawingOrder (gameObjectEffect, -1);

		yield return GameFunction.PlayWaitStartAnimation (animator, "Attack2");
		while (!GameFunction.IsAnimationFinished (animator, "Attack2")) {
			yield return null;
		}

		transform.position = endPosition;

		ChangeEnemyState (GameDefine.STATE_ENEMY.StateMove);
		attackInterval /= 1.5f;
		shotInterval /= 1.5f;
		kickBackCount++;
		attackCount = 0;
		isKickBack = false;
	}

	private IEnumerator Shot(){
		isAttack = true;

		// 毒玉発射
		for (int i = 0; i < shotCount; i++) {
			gameScene.seManager.PlaySe (audioClipAttack1);
			CreateBullet (gameObjectAttackEffect1, shotPoint.transform.position, attack, 0.7f, range * 2, 1);
			// The shot interval starts at 0.5 and becomes about 0.333 after one retreat and about
			// 0.222 after two.
			yield return new WaitForSeconds (shotInterval);
		}

		timeForAttack = 0;
		isAttack = false;
	}

	private IEnumerator Slash(int slashCount){
		isAttack = true;
		// Setting isKickBack also makes the boss ignore hits and knockbacks for the whole slash.
		isKickBack = true;
		List<float> targetPositionsX = new List<float> ();
		// Takes up to slashCount non-null soldiers in list order, each aimed 2 right of its x. If
		// fewer are found, one main-character target is added. So Slash(2) with no soldiers
		// strikes only once.
		foreach (GameSoldier gameSoldier in gameScene.gameSoldiers) {
			if (gameSoldier != null) {
				targetPositionsX.Add (gameSoldier.transform.position.x + 2);
				if (targetPositionsX.Count >= slashCount) {
					break;
				}
			}
		}
		if (targetPositionsX.Count < slashCount) {
			targetPositionsX.Add (gameScene.mainCharacter.transform.position.x + 1.5f);
		}

		gameScene.seManager.PlaySe (gameScene.gameResources.dicAudioClipVoiceEnemy [enemyId + "Attack"]);

		yield return GameFunction.PlayWaitStartAnimation (animator, "Attack0");
		while (!GameFunction.IsAnimationFinished (animator, "Attack0")) {
			yield return null;
		}

		// The slash ends back where it began.
		Vector3 endPosition = transform.position;
		foreach (float targetPosX in targetPositionsX) {
			transform.position = new Vector3(targetPosX, transform.position.y, transform.position.z);
			gameScene.seManager.PlaySe (audioClipAttack3);
			yield return GameFunction.PlayWaitStartAnimation (animator, "Attack1");
			while (!GameFunction.IsAnimationFinished (animator, "Attack1")) {
				yield return null;
			}

			gameScene.seManager.PlaySe (audioClipAttack2);
			GameObject gameObjectEffect = Instantiate (gameObjectAttackEffect2, shotPoint.transform.position + Vector3.down * 0.5f, Quaternion.identity);
			GameEnemyAttack gameEnemyAttack = gameObjectEffect.GetComponent<GameEnemyAttack>();
			// Each strike deals three times attack and can pass through ten targets.
			gameEnemyAttack.damageVolume = attack * 3;
			gameEnemyAttack.throughCount = 10;
			gameScene.SetDrawingOrder (gameObjectEffect, -1);

			yield return GameFunction.PlayWaitStartAnimation (animator, "Attack2");
			while (!GameFunction.IsAnimationFinished (animator, "Attack2")) {
				yield return null;
			}
		}

		transform.position = endPosition;

		yield return GameFunction.PlayWaitStartAnimation (animator, "Attack3");
		while (!GameFunction.IsAnimationFinished (animator, "Attack3")) {
			yield return null;
		}

		animator.Play (GameDefine.STATE_ENEMY.StateAttack.ToString ());
		// Resets the timer after the slash, then unlocks damage and attacks.
		timeForAttack = 0;
		isKickBack = false;
		isAttack = false;
	}

}
