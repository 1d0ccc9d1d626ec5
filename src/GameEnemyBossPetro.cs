/*
 * Boss that fires long rapid bursts and retreats when knocked back. Attack plays a one-time
 * opening voice and starts a 30-shot burst on each interval. KickBack starts a retreat during
 * which hits are ignored. After the retreat, the attack and shot intervals shrink, so every
 * knockback makes the boss faster.
 */
using UnityEngine;
using System.Collections;

public class GameEnemyBossPetro : GameEnemyBossBase {
	private bool isKickBack;
	private float shotInterval = 0.1f;
	private int shotCount = 30;

	//初期化
	internal override void Initialize(){
		//スーパクラスの初期化呼ぶ
		base.Initialize();
			
		// Starts 45 units left of its placed position.
		transform.position -= Vector3.right * 45;
	}

	//攻撃
	internal override void Attack(){
		if(isAttack){
			return;
		}

		CheckButtleStartVoice ("DeadlyAttack");
		timeForAttack += Time.deltaTime;
		if (timeForAttack >= attackInterval) {
			timeForAttack = 0;
			StartCoroutine (CoroutineCanPause (Shot ()));
		}
		ShotRangeCheck ();
	}


	internal override void KickBack(){
		// A knockback during a retreat is ignored, so retreats never stack.
		if (isKickBack) {
			return;
		}
		gameScene.seManager.PlaySe (gameScene.gameResources.dicAudioClipVoiceEnemy [enemyId + "Damage"]);
		StartCoroutine (CoroutineCanPause (BackMove ()));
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
		// Flips the sprite to face right while backing away, and restores it after the 20-unit
		// move.
		transform.localScale = new Vector3 (-1, 1, 1);
		animator.Play (GameDefine.STATE_ENEMY.StateMove.ToString ());

		float targetX = transform.position.x + 20;
		while (transform.position.x < targetX) {
			transform.position += Vector3.right * 0.1f;
			yield return new WaitForSeconds (0.01f);	
		}
		transform.localScale = new Vector3 (1, 1, 1);
		ChangeEnemyState (GameDefine.STATE_ENEMY.StateMove);
		// Each retreat divides both intervals by 1.5. The shot interval goes 0.1, then about
		// 0.067, then about 0.044.
		attackInterval /= 1.5f;
		shotInterval /= 1.5f;
		isKickBack = false;
	}

	private IEnumerator Shot(){
		isAttack = true;

		// 毒玉発射
		for (int i = 0; i < shotCount; i++) {
			gameScene.seManager.PlaySe (audioClipAttack1);
			CreateBullet (gameObjectAttackEffect1, shotPoint.transform.position, attack, 0.9f, range * 2, 1);
			yield return new WaitForSeconds (shotInterval);
		}

		timeForAttack = 0;
		isAttack = false;
	}
}
