/*
 * Boss enemy that alternates four single knife shots with a jump-and-scratch attack. Each time
 * attackInterval passes, Attack starts a coroutine, and isAttack blocks re-entry while it runs.
 * Scratch jumps along the arc from GetJumpTrack to a target X, spawns three claw hitboxes, and
 * jumps back to its saved X. The arc rises with half gravity, so it goes up more slowly than it
 * falls.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameEnemyBossBarchof : GameEnemyBossBase
{


		internal override void Attack ()
		{ 
				if (isAttack)
						return;
				CheckButtleStartVoice ("BattleStart");
       
				timeForAttack += Time.deltaTime;
				if (timeForAttack >= attackInterval) {
						timeForAttack = 0;
						// Two ShotKnife runs raise attackCount to 2, and the third trigger runs
						// Scratch and resets the count.
						if (attackCount >= 2) {
								attackCount = 0;
								StartCoroutine (CoroutineCanPause (Scratch ()));
						} else {
								attackCount++;
								StartCoroutine (CoroutineCanPause (ShotKnife ()));
						}
				}
				ShotRangeCheck ();
		}

		int kickBackCount;
		internal override void KickBack ()
		{
				// The voice plays only when timeForMove is exactly 0. It plays Damage once, then
				// SecondDamage on every later kick-back, because kickBackCount never resets.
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
       
				// Four rounds, each firing one bullet at full attack with range + 10 from
				// shotPoint, with a 0.3 s pause after each round.
				for (int i = 0; i < 4; i++) {
						yield return GameFunction.PlayWaitStartAnimation (animator, "Attack0");
						while (!GameFunction.IsAnimationFinished (animator, "Attack0")) {
								yield return null;
						}
						gameScene.seManager.PlaySe (audioClipAttack1);
						CreateBullet (gameObjectAttackEffect1, shotPoint.transform.position, attack, 0.1f, range + 10, 1);
            
						yield return GameFunction.PlayWaitStartAnimation (animator, "Attack1");
						while (!GameFunction.IsAnimationFinished (animator, "Attack1")) {
								yield return null;
						}
                
						animator.Play (GameDefine.STATE_ENEMY.StateAttack.ToString ());
						yield return new WaitForSeconds (0.3f);
				}
				timeForAttack = 0f;
				isAttack = false;
		}

		IEnumerator Scratch ()
		{
				isAttack = true;
        
				// Unlike the chain attack's max, this takes the smallest X among the main
				// character and non-null soldiers, then adds 2.
				float targetPosX = gameScene.mainCharacter.transform.position.x;//ターゲット(メインキャラクター)の位置を記憶
				foreach (GameSoldier gameSoldier in gameScene.gameSoldiers) {
						if (gameSoldier != null) {
								if (targetPosX > gameSoldier.transform.position.x) {
										targetPosX = gameSoldier.transform.position.x;
								}
						}
				}
				targetPosX += 2;
				float posX = transform.position.x;
				List<float> yPositions = GetJumpTrack ();//載せる場所の関数
            
				// Example: boss at x=10, target 4, 30 steps gives changeX 0.2 per step, landing at
				// x=4.
				float changeX = (transform.position.x - targetPosX) / yPositions.Count;
             
				//ジャンプへ移行
				gameScene.seManager.PlaySe (gameScene.gameResources.dicAudioClipVoiceEnemy [enemyId + "Attack"]);
				yield return GameFunction.PlayWaitStartAnimation (animator, "Jump0");
				while (!GameFunction.IsAnimationFinished (animator, "Jump0")) {
						yield return null;
				}

				foreach (float positionY in yPositions) {
						yield return new WaitForSeconds (0.03f);
						animator.Play ("Jump1");
						transform.position = new Vector3 (transform.position.x - changeX, positionY, transform.position.z);
				}
            
				yield return GameFunction.PlayWaitStartAnimation (animator, "Jump2");
				while (!GameFunction.IsAnimationFinished (animator, "Jump2")) {
						yield return null;
				}

				animator.Play (GameDefine.STATE_CHARACTER.StateStand.ToString ());
        
				//爪で引っかく
				yield return GameFunction.PlayWaitStartAnimation (animator, "Attack2");
				while (!GameFunction.IsAnimationFinished (animator, "Attack2")) {
						yield return null;
				}

				gameScene.seManager.PlaySe (audioClipAttack2);
				// Three hitboxes spaced 0.5 apart going down from shotPoint (offsets 0, -0.5 and
				// -1.0). Each deals attack with throughCount 10. They are not destroyed in this
				// coroutine.
				for (int i = 0; i < 3; i++) {
						GameObject gameObjectEffect = Instantiate (gameObjectAttackEffect2, shotPoint.transform.position + Vector3.down * 0.5f * i, Quaternion.identity);//縦に3つ
						GameEnemyAttack gameEnemyAttack = gameObjectEffect.GetComponent<GameEnemyAttack> ();
						gameEnemyAttack.damageVolume = attack;
						gameEnemyAttack.throughCount = 10;
						gameScene.SetDrawingOrder (gameObjectEffect, -1);
				}
				yield return GameFunction.PlayWaitStartAnimation (animator, "Attack3");
				while (!GameFunction.IsAnimationFinished (animator, "Attack3")) {
						yield return null;
				}
            
				//ジャンプで位置へ移動
				changeX = (transform.position.x - posX) / yPositions.Count;

				//ジャンプへ移行
				yield return GameFunction.PlayWaitStartAnimation (animator, "Jump0");
				while (!GameFunction.IsAnimationFinished (animator, "Jump0")) {
						yield return null;
				}
            
				// The same arc is reused for the return. changeX now maps the current X back to
				// posX.
				foreach (float positionY in yPositions) {
						yield return new WaitForSeconds (0.03f);
						animator.Play ("Jump1");
						transform.position = new Vector3 (transform.position.x - changeX, positionY, transform.position.z);
				}
            
				yield return GameFunction.PlayWaitStartAnimation (animator, "Jump2");
				while (!GameFunction.IsAnimationFinished (animator, "Jump2")) {
						yield return null;
				}
            
				animator.Play (GameDefine.STATE_CHARACTER.StateStand.ToString ());
        
				timeForAttack = 0f;
				isAttack = false;
		}

		List<float> GetJumpTrack ()
		{
				//ジャンプの力
				float jumpVerocity = 0.5f;
				float gravity = 0.05f;
				//現在の地面からの高さ格納用
				float currentPosY = transform.position.y;
				//最終的な高さ
				float minHeight = transform.position.y;
        
				List<float> listYPostionTemp = new List<float> ();
        
				while(true){
						currentPosY += jumpVerocity; 
						if (jumpVerocity > -0.3) {
								if (jumpVerocity > 0) {
										// While rising, velocity drops by 0.025 per step instead
										// of 0.05, giving about 20 rising steps from 0.5. Heights
										// start at start+0.5, +0.975, +1.425. Once velocity is not
										// positive, the full 0.05 applies until it is no longer
										// above -0.3.
										jumpVerocity -= gravity - gravity / 2;
								} else {
										jumpVerocity -= gravity;
								}
						}
						// The last entry is clamped to the start height, so the jump always ends
						// at ground level and the list is never empty.
						if (currentPosY <= minHeight) {
								listYPostionTemp.Add (minHeight);	
								break;
						}
            
						listYPostionTemp.Add (currentPosY);
				}
        
				return listYPostionTemp;
		}
}
