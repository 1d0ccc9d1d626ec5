/*
 * Boss-specific stats and attack assets shared by every boss subclass. SetParameter fills them
 * from a boss master row and a stage placement row, scales attack and HP by enemy level, and looks
 * up effect prefabs and sound clips in the scene's resource dictionaries. BeforeDestroy ends the
 * stage with a clear when this boss is the stage's clear condition. CheckButtleStartVoice plays
 * one voice the first time a subclass calls it.
 */
using UnityEngine;

public class GameEnemyBossBase : GameEnemyBase{
	public MstEnemyBoss mstEnemyBoss;

	internal GameObject gameObjectAttackEffect1;
	internal GameObject gameObjectAttackEffect2;

	internal AudioClip audioClipAttack1;
	internal AudioClip audioClipAttack2;
	internal AudioClip audioClipAttack3;


	internal int attackCount;

	internal bool isStageBoss;
	internal bool isFirstAttackEnd;

	//初期化
	internal override void Initialize(){
		//スーパクラスの初期化呼ぶ
		base.Initialize();

		tag = GameDefine.TAG_GAME_ENEMY_BOSS;
	}

	internal override void BeforeDestroy(){
		base.BeforeDestroy ();

		// Only a boss flagged as the stage boss clears the stage when it is destroyed, and only
		// while a scene reference exists.
		if (isStageBoss && gameScene != null) {
			gameScene.GameClear ();
		}
	}

	internal void CheckButtleStartVoice(string voiceKey){
		// The flag makes the voice play once per boss, on the first call only; later calls do
		// nothing.
		if (!isFirstAttackEnd) {
			isFirstAttackEnd = true;
			gameScene.seManager.PlaySe (gameScene.gameResources.dicAudioClipVoiceEnemy [enemyId + voiceKey]);
		}
	}

	public void SetParameter(MstEnemyBoss mstEnemyBoss, MstStageEnemy mstStageEnemy){
		this.mstEnemyBoss = mstEnemyBoss;

		// A stage-placed boss stands still. It becomes the clear condition only when the stage's
		// clear kind is 1.
		if (mstStageEnemy.stageBossFlg == 1) {
			moveSpeed = 0;
			if (gameScene.gameResources.mstStage.clearKind == 1) {
				isStageBoss = true;
			}
			range = 15;
		} else {
			moveSpeed = mstEnemyBoss.moveSpeed;
		}

		range = mstEnemyBoss.range;
		attackInterval = mstEnemyBoss.attackInterval;
		// Each level above 1 adds 5 attack and 500 HP. For example, level 3 gives base attack + 10
		// and base HP + 1000, and hpMax matches, so the boss starts at full health.
		attack = mstEnemyBoss.attack + (mstStageEnemy.enemyLevel - 1) * 5;
		hp = mstEnemyBoss.hp + (mstStageEnemy.enemyLevel - 1) * 500;
		hpMax = hp;
		enemyId = mstEnemyBoss.enemyBossId;
	
		// An empty string or "-" means no asset for that slot, and the field stays null.
		if (!mstEnemyBoss.attackKind1.Equals(string.Empty) && !mstEnemyBoss.attackKind1.Equals("-")){
			gameObjectAttackEffect1 = gameScene.gameResources.dicGameObjectEnemyAttack [mstEnemyBoss.attackKind1];
		}
		if (!mstEnemyBoss.attackKind2.Equals(string.Empty) && !mstEnemyBoss.attackKind2.Equals("-")){
			gameObjectAttackEffect2 = gameScene.gameResources.dicGameObjectEnemyAttack [mstEnemyBoss.attackKind2];
		}

		if (!mstEnemyBoss.attackSound1.Equals(string.Empty) && !mstEnemyBoss.attackSound1.Equals("-")){
			audioClipAttack1 = gameScene.gameResources.dicAudioClipSeAttack [mstEnemyBoss.attackSound1];
		}
		if (!mstEnemyBoss.attackSound2.Equals(string.Empty) && !mstEnemyBoss.attackSound2.Equals("-")){
			audioClipAttack2 = gameScene.gameResources.dicAudioClipSeAttack [mstEnemyBoss.attackSound2];
		}
		if (!mstEnemyBoss.attackSound3.Equals(string.Empty) && !mstEnemyBoss.attackSound3.Equals("-")){
			audioClipAttack3 = gameScene.gameResources.dicAudioClipSeAttack [mstEnemyBoss.attackSound3];
		}

	}
}
