/*
 * Boss enemy that alternates a four-round knife volley with a jump-and-chain attack. Attack adds
 * Time.deltaTime on each call. Each time attackInterval passes, it starts a coroutine through
 * CoroutineCanPause. While that coroutine runs, isAttack blocks new attacks. GetJumpTrack
 * precomputes the Y values of the jump arc. ChainAttack steps through those values, moving X by an
 * equal share of the distance on each step, jumping to a target and then back to where it started.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class GameEnemyBossAmudoa : GameEnemyBossBase
{
		internal override void Attack ()
		{ 
				if (isAttack)
						return;
				CheckButtleStartVoice ("BattleStart");

				timeForAttack += Time.deltaTime;
				if (timeForAttack >= attackInterval) {
						timeForAttack = 0;
						// attackCount counts knife volleys. It goes 0→1→2 on two ShotKnife runs,
						// and the third trigger runs ChainAttack and resets it to 0.
						if (attackCount >= 2) {
								attackCount = 0;
								StartCoroutine (CoroutineCanPause (ChainAttack ()));
						} else {
								attackCount++;
								StartCoroutine (CoroutineCanPause (ShotKnife ()));
						}
				}
				// This runs on every call not blocked by isAttack, even when no attack starts.
				ShotRangeCheck ();
		}

		int kickBackCount;
		internal override void KickBack ()
		{
				// The voice plays only when timeForMove is exactly 0. The first time it plays the
				// Damage clip, and every later time the SecondDamage clip, because kickBackCount
				// is never reset.
				if (timeForMove.Equals (0)) {
						if (kickBackCount < 1) { 
								gameScene.seManager.PlaySe (gameScene.gameResources.dicAudioClipVoiceEnemy [enemyId + "Damage"]);
								kickBackCount++;
						} else {
								gameScene.seManager.PlaySe (gameScene.gameResources.dicAudioClipVoiceEnemy [enemyId + "SecondDamage"]);
						}
				}
				base.KickBack ();
		}

		IEnumerator ShotKnife ()
		{
				isAttack = true;
		
				// Four rounds. Each round fires three bullets at half attack with range + 10. They
				// are stacked upward from 0.5 below shotPoint in 0.3 steps, so the offsets are
				// -0.5, -0.2 and +0.1.
				for (int i = 0; i < 4; i++) {
						yield return GameFunction.PlayWaitStartAnimation (animator, "Attack0");
						while (!GameFunction.IsAnimationFinished(animator, "Attack0")) {
								yield return null;
						}
						gameScene.seManager.PlaySe (audioClipAttack1);

						Vector3 shotPosition = shotPoint.transform.position + Vector3.down * 0.5f;

						for (int j = 0; j < 3; j++) {
								CreateBullet (gameObjectAttackEffect1, shotPosition, attack / 2, 0.1f, range + 10, 1);
								shotPosition += Vector3.up * 0.3f;
						}

						yield return GameFunction.PlayWaitStartAnimation (animator, "Attack1");
						while (!GameFunction.IsAnimationFinished(animator, "Attack1")) {
								yield return null;
						}

						animator.Play (GameDefine.STATE_ENEMY.StateAttack.ToString ());
						yield return new WaitForSeconds (0.1f);
				}
				timeForAttack = 0f;
				isAttack = false;
		}

		IEnumerator ChainAttack ()
		{
				isAttack = true;

				// The target X is the largest X among the main character and all non-null
				// soldiers, plus 2.
				float targetPosX = gameScene.mainCharacter.transform.position.x;//ターゲット(メインキャラクター)の位置を記憶
				foreach (GameSoldier gameSoldier in gameScene.gameSoldiers) {
						if (gameSoldier != null) {
								if (targetPosX < gameSoldier.transform.position.x) {
										targetPosX = gameSoldier.transform.position.x;
								}
						}
				}
				targetPosX += 2;
				float posX = transform.position.x;//ターゲット(アムドアの位置を記憶)1

				List<float> yPositions = GetJumpTrack ();//載せる場所の関数

				// Example: boss at x=10, target 4, 10 arc steps gives changeX 0.6. Subtracting it
				// each step ends the jump at x=4.
				float changeX = (transform.position.x - targetPosX) / yPositions.Count;

				//ジャンプへ移行
				yield return GameFunction.PlayWaitStartAnimation (animator, "Jump0");
				while (!GameFunction.IsAnimationFinished(animator, "Jump0")) {
						yield return null;
				}

				gameScene.seManager.PlaySe (gameScene.gameResources.dicAudioClipVoiceEnemy [enemyId + "Attack"]);

				// Each step waits 0.03 s, so the jump lasts 0.03 × the number of steps.
				foreach (float positionY in yPositions) {
						yield return new WaitForSeconds (0.03f);
						animator.Play ("Jump1");
						transform.position = new Vector3 (transform.position.x - changeX, positionY, transform.position.z);
				}
		
				yield return GameFunction.PlayWaitStartAnimation (animator, "Jump2");
				while (!GameFunction.IsAnimationFinished(animator, "Jump2")) {
						yield return null;
				}
		
				animator.Play (GameDefine.STATE_CHARACTER.StateStand.ToString ());
		
				//チェーン
				yield return GameFunction.PlayWaitStartAnimation (animator, "Attack2");
				while (!GameFunction.IsAnimationFinished(animator, "Attack2")) {
						yield return null;
				}
				gameScene.seManager.PlaySe (audioClipAttack2);
				// The chain hitbox deals 5× attack and has throughCount 10. It is destroyed 0.2 s
				// later, once Attack3 has started.
				GameObject gameObjectEffect = Instantiate (gameObjectAttackEffect2, shotPoint.transform.position, Quaternion.identity);//チェーンで攻撃
				GameEnemyAttack gameEnemyAttack = gameObjectEffect.GetComponent<GameEnemyAttack> ();
				gameEnemyAttack.damageVolume = attack * 5;
				gameEnemyAttack.throughCount = 10;
				gameScene.SetDrawingOrder (gameObjectEffect, -1);
				yield return new WaitForSeconds (0.2f);
				yield return GameFunction.PlayWaitStartAnimation (animator, "Attack3");
				Destroy (gameObjectEffect);
				while (!GameFunction.IsAnimationFinished(animator, "Attack3")) {
						yield return null;
				}
		
				//ジャンプで位置へ移動
				changeX = (transform.position.x - posX) / yPositions.Count;

				//ジャンプへ移行
				yield return GameFunction.PlayWaitStartAnimation (animator, "Jump0");
				while (!GameFunction.IsAnimationFinished(animator, "Jump0")) {
						yield return null;
				}
		
				// The return leg reuses the same arc. changeX was recomputed from the current X to
				// the saved posX, so the boss lands back at its starting X.
				foreach (float positionY in yPositions) {
						yield
								return new WaitForSeconds (0.03f);
						animator.Play ("Jump1");
						transform.position = new Vector3 (transform.position.x - changeX, positionY, transform.position.z);
				}

				yield return GameFunction.PlayWaitStartAnimation (animator, "Jump2");
				while (!GameFunction.IsAnimationFinished(animator, "Jump2")) {
						yield return null;
				}

				animator.Play (GameDefine.STATE_CHARACTER.StateStand.ToString ());

				timeForAttack = 0f;
				isAttack = false;
		}

		/// <summary>
		/// Velocity starts at 0.5 and drops by 0.05 per step while it is above -0.3. Heights run
		/// start+0.5, +0.95, +1.35… until they reach the start height, where the last entry is
		/// clamped to the start. The list always has at least one entry, so Count is never zero in
		/// the divisions.
		/// </summary>
		List<float> GetJumpTrack ()
		{
				float jumpVerocity = 0.5f;
				float gravity = 0.05f;
				float currentPosY = transform.position.y;
				float minHeight = transform.position.y;
		
				List<float> listYPostionTemp = new List<float> ();
		
				while (true) {
						currentPosY += jumpVerocity;
						if (jumpVerocity > -0.3) {
								jumpVerocity -= gravity;
						}
						if (currentPosY <= minHeight) {
								listYPostionTemp.Add (minHeight);	
								break;
						}
			
						listYPostionTemp.Add (currentPosY);
				}

				return listYPostionTemp;
		}
}
