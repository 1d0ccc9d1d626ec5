/*
 * Frog boss that alternates poison volleys with a tongue strike. Attack is polled with
 * Time.deltaTime and starts a pausable coroutine each time the timer reaches attackInterval.
 * isAttack blocks new attacks until that coroutine clears it. The tongue is a middle sprite
 * stretched along x, with a tip object kept at its far edge, and the tip carries the damage
 * component.
 */
using UnityEngine;
using System.Collections;
public class GameEnemyBossFrog : GameEnemyBossBase {
	public GameObject tongueMiddle;
	public GameObject tongueTip;
	private SpriteRenderer tongueMiddleRender;
	private SpriteRenderer tongueTipRender;
	private GameEnemyAttackNoDuration gameEnemyAttack;

	//初期化
	internal override void Initialize(){
		//スーパクラスの初期化呼ぶ
		base.Initialize();

		// Caches the tongue renderers and the tip's attack component. Attack and Down depend on
		// these, so Initialize must run first.
		tongueMiddleRender = tongueMiddle.GetComponent<SpriteRenderer> ();
		tongueTipRender = tongueTip.GetComponent<SpriteRenderer> ();
		gameEnemyAttack = tongueTip.GetComponent<GameEnemyAttackNoDuration> ();
	}

	//攻撃
	internal override void Attack(){
		if(isAttack){
			return;
		}

		//生成インターバルに達したら、生成してタイマーをリセット
		timeForAttack += Time.deltaTime;
		if (timeForAttack >= attackInterval) {
			timeForAttack = 0;

			// attackCount values 0, 1 and 2 each fire poison and increment. At 3 it resets and
			// fires the tongue, so the cycle is three volleys, then one tongue.
			if (attackCount >= 3) {
				attackCount = 0;
				StartCoroutine (CoroutineCanPause (TongueAttack ()));
			} else {
				attackCount++;
				StartCoroutine (CoroutineCanPause (ShotPoison ()));
			}
		}
		ShotRangeCheck ();
	}

	internal override void Down(){
		// 舌消し
		if (tongueMiddleRender.color.a > 0) {
			tongueMiddleRender.color -= new Color (0, 0, 0, 0.1f);
		}
		if (tongueTipRender.color.a > 0) {
			tongueTipRender.color -= new Color (0, 0, 0, 0.1f);
		}
		base.Down ();
	}

	private IEnumerator ShotPoison(){
		isAttack = true;

		yield return GameFunction.PlayWaitStartAnimation (animator, "Attack0");

		while (!GameFunction.IsAnimationFinished (animator, "Attack0")) {
			yield return null;
		}

		// 毒玉発射
		for (int i = 0; i < 3; i++) {
			gameScene.seManager.PlaySe (audioClipAttack1);
			CreateBullet (gameObjectAttackEffect1, shotPoint.transform.position, attack, 0.05f, range + 10, 1);
			yield return new WaitForSeconds (0.3f);
		}
		yield return GameFunction.PlayWaitStartAnimation (animator, "Attack1");

		while (!GameFunction.IsAnimationFinished (animator, "Attack1")) {
			yield return null;
		}


		// Returns the animator to the attack state before unlocking the next attack.
		animator.Play (GameDefine.STATE_ENEMY.StateAttack.ToString ());
		isAttack = false;
	}

	private IEnumerator TongueAttack(){
		isAttack = true;

		yield return GameFunction.PlayWaitStartAnimation (animator, "Attack0");

		while (!GameFunction.IsAnimationFinished (animator, "Attack0")) {
			yield return null;
		}

		// Arms the tip with this boss's attack and two pass-throughs. The extension loop below
		// stops early once throughCount reaches 0.
		gameEnemyAttack.damageVolume = attack;
		gameEnemyAttack.throughCount = 2;
		gameEnemyAttack.tag = GameDefine.TAG_GAME_ENEMY_ATTACK;
		gameScene.seManager.PlaySe (audioClipAttack2);

		// 伸ばす
		tongueTip.transform.localScale = Vector3.one;
		// Grows 0.05 per step up to scale 2, about 40 steps from a retracted tongue. Each step
		// places the tip at the middle sprite's left edge: its x minus the rendered width.
		while (tongueMiddle.transform.localScale.x < 2f) {
			tongueMiddle.transform.localScale = new Vector3 (tongueMiddle.transform.localScale.x + 0.05f, 1, 1);
			tongueTip.transform.position = new Vector3(tongueMiddle.transform.position.x - tongueMiddleRender.bounds.size.x, tongueMiddle.transform.position.y, tongueMiddle.transform.position.z);
			if (gameEnemyAttack.throughCount <= 0) {
					break;
			}
			yield return new WaitForSeconds (0.01f);
		}
		// Zeroes the damage so the retracting tongue no longer hurts.
		gameEnemyAttack.damageVolume = 0;

		// 戻す
		while (tongueMiddle.transform.localScale.x > 0) {
			tongueMiddle.transform.localScale = new Vector3 (tongueMiddle.transform.localScale.x - 0.05f, 1, 1);
			tongueTip.transform.position = new Vector3(tongueMiddle.transform.position.x - tongueMiddleRender.bounds.size.x, tongueMiddle.transform.position.y, tongueMiddle.transform.position.z);
			yield return new WaitForSeconds (0.01f);
		}
		// Hides the tip by zero scale; it was set back to one when the extension began.
		tongueTip.transform.localScale = Vector3.zero;

		// アニメーション終了
		yield return GameFunction.PlayWaitStartAnimation (animator, "Attack1");

		while (!GameFunction.IsAnimationFinished (animator, "Attack1")) {
			yield return null;
		}


		animator.Play (GameDefine.STATE_ENEMY.StateAttack.ToString ());
		isAttack = false;
	}

}
