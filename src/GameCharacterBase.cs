/*
 * Runs a character through a per-frame state machine: it moves right until a ray finds something
 * on the GameEnemy layer, then fires bullets in bursts, reloads, is knocked back when hurt and
 * goes down when hp runs out. Update dispatches on state, and state changes go through
 * ChangeCharacterState, which resets the timers and plays the animation named after the new state.
 * Enemy attacks arrive through the trigger callback, which spawns a hit effect and applies damage.
 * Stop and GameOver freeze the animator and record the previous state so that
 * ChangeCharacterBeforeState can resume it. The animator must be set, for example by SetAnimator,
 * before any state change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameCharacterBase : MonoBehaviour {
	public float moveSpeed;
	public float range;
	public float hpMax;
	public float hp;
	public int attackCount;
	public float attackInterval;
	public float reloadInterval;
	public float attack;
	public float bulletSpeed;
	public float throughCount = 1;
	public GameDefine.STATE_CHARACTER state;
	public GameScene gameScene;
	/// <summary>
	/// Set only in Initialize and used by the range raycast, so an override of Initialize has to
	/// keep the base call.
	/// </summary>
	internal int layerMaskGameEnemy;
	internal GameObject gameObjectBullet;
	internal float timeForAttack;
	internal float timeForReload;
	internal float timeForMove;
	/// <summary>
	/// Damage taken since the last knockback; once it reaches a fifth of hpMax the character enters
	/// StateDamage.
	/// </summary>
	internal float damageForStateChange;
	internal int countForAttack;
	/// <summary>
	/// Time since the last range check found a target; after 0.5 s in Attack the range is checked
	/// again every frame.
	/// </summary>
	internal float attackTime;
	internal Animator animator;
	/// <summary>
	/// Written on every state change and read back by ChangeCharacterBeforeState.
	/// </summary>
	internal GameDefine.STATE_CHARACTER beforeState;
	public GameObject shotPoint;
	internal EffectController effectController;
	internal AudioClip seShot;
	internal List<IEnumerator> coroutineListForPause = new List<IEnumerator>();

	void Start () {
		Initialize();
	}

	void Update () {
		switch (this.state) {
		case GameDefine.STATE_CHARACTER.StateMove:
			Move();
			break;
		case GameDefine.STATE_CHARACTER.StateStop:
			break;
		case GameDefine.STATE_CHARACTER.StateAttack:
			Attack();
			break;
		case GameDefine.STATE_CHARACTER.StateReload:
			Reload();
			break;
		case GameDefine.STATE_CHARACTER.StateDamage:
			KickBack();
			break;
		case GameDefine.STATE_CHARACTER.StateDown:
			Down();
			break;
		case GameDefine.STATE_CHARACTER.StateGameClear:
			break;
		default:
			break;
		}
	}

	internal virtual void Initialize () {
		this.layerMaskGameEnemy = LayerMask.GetMask("GameEnemy");
	}

	/// <summary>
	/// 敵の攻撃|必殺技を受けた時の処理
	/// </summary>
	/// <param name="collision">Collision.</param>
	internal void OnTriggerEnter2D (Collider2D collision) {
		if (collision.gameObject.tag == "GameEnemyAttack" || collision.gameObject.tag == "GameEnemyBullet") {
			GameEnemyAttack gameEnemyAttack = collision.gameObject.GetComponent<GameEnemyAttack>();
			// The effect takes the attack's x and y but the character's z, and it is parented so
			// that it follows the character.
			GameObject hitEffect = (GameObject)Instantiate(gameEnemyAttack.hitEffect, new Vector3(gameEnemyAttack.transform.position.x, gameEnemyAttack.transform.position.y, this.transform.position.z), Quaternion.identity); 
			hitEffect.transform.parent = this.transform;
			Damage(gameEnemyAttack);
		}
	}

	/// <summary>
	/// 敵の射撃範囲にいるか？
	/// </summary>
	internal void ShotRangeCheck () {
		Debug.DrawRay(this.transform.position, Vector2.right * this.range, Color.red);
		// If any collider on the GameEnemy layer lies within range to the right, attackTime is
		// reset so the next re-check waits another 0.5 s; otherwise the character goes back to
		// moving.
		if (Physics2D.Raycast(this.transform.position + Vector3.up * 0.2f, Vector2.right, this.range, this.layerMaskGameEnemy)) {
			this.attackTime = 0;
			ChangeCharacterState(GameDefine.STATE_CHARACTER.StateAttack);
		} else {
			ChangeCharacterState(GameDefine.STATE_CHARACTER.StateMove);
		}

		// Once its reach touches x 58, moveSpeed is zeroed once and the stand animation plays;
		// later StateMove requests then show StateStand.
		if (this.transform.position.x + this.range >= 58 && !this.moveSpeed.Equals(0)) {
			this.moveSpeed = 0;
			SetAnimationStart(GameDefine.STATE_CHARACTER.StateStand);
		}
	}

	/// <summary>
	/// 移動処理
	/// </summary>
	public virtual void Move () {
		Vector3 newPosition = this.transform.position;
		// Moves moveSpeed units per frame without frame-time scaling, then re-checks range on
		// every move frame.
		newPosition += this.transform.right * this.moveSpeed;
		this.transform.position = newPosition;
		ShotRangeCheck();
	}
		
	/// <summary>
	/// 弾を生成する
	/// </summary>
	internal virtual void CreateBullet () {
		// Plays the shot sound, spawns the bullet at the shot point, sorts it by the character's
		// z, and then copies stats through the virtual SetBulletParameter, which subclasses
		// extend.
		gameScene.seManager.PlaySe(this.seShot);
		GameObject bullet = (GameObject)Instantiate(this.gameObjectBullet, this.shotPoint.transform.position, Quaternion.identity);
		this.gameScene.SetDrawingOrder(bullet, this.transform.position.z);
		this.SetBulletParameter(bullet.GetComponent<GameBullet>());
	}

	/// <summary>
	/// 弾のパラメーターを変更する
	/// </summary>
	internal virtual void SetBulletParameter (GameBullet gameBullet) {
		gameBullet.damageVolume = this.attack;
		gameBullet.speed = this.bulletSpeed;
		gameBullet.range = this.range;
		gameBullet.throughCount = this.throughCount;
	}

	/// <summary>
	/// 攻撃開始
	/// </summary>
	internal virtual void Attack () {
		// timeForAttack paces the shots, and attackTime throttles the range re-check.
		this.timeForAttack += Time.deltaTime;
		this.attackTime += Time.deltaTime;

		// The first shot waits one full interval because state changes zero timeForAttack; for
		// example, interval 0.2 and attackCount 3 fire at about 0.2, 0.4 and 0.6 s, then the
		// character reloads.
		if (this.timeForAttack >= this.attackInterval) {
			CreateBullet();
			this.timeForAttack = 0;
			this.countForAttack++;
			if (this.countForAttack >= this.attackCount) {
				this.countForAttack = 0;
				this.ChangeCharacterState(GameDefine.STATE_CHARACTER.StateReload);
				// Returning here skips the range check, so a burst always ends in Reload.
				return;
			}
		}

		// While the target stays in range the state does not change, so the shot timer keeps
		// running. When the target is lost, the switch to Move zeroes the timers.
		if (this.attackTime >= 0.5) {
			ShotRangeCheck();
		}
	}
		
	/// <summary>
	/// 攻撃後の再装填間隔
	/// </summary>
	internal virtual void Reload () {
		this.timeForReload += Time.deltaTime;
		// After reloadInterval the range check picks Attack or Move, and either change resets the
		// timers.
		if (this.timeForReload >= this.reloadInterval) {
			this.timeForReload = 0;
			ShotRangeCheck();
		}
	}
		
	/// <summary>
	/// 敵の攻撃を受けた時のノックバック
	/// </summary>
	internal virtual void KickBack () {
		this.timeForMove += Time.deltaTime;
		// The character stays in the damage state for one second and then resumes moving.
		if (this.timeForMove >= 1) {
			this.timeForMove = 0;
			this.ChangeCharacterState(GameDefine.STATE_CHARACTER.StateMove);
		}
	}
		
	/// <summary>
	/// 死亡
	/// </summary>
	internal virtual void Down () {
		// Destruction waits until the Down animation is actually playing and normalizedTime
		// reaches 3, which is three clip lengths.
		AnimatorStateInfo animatorStateInfo = this.animator.GetCurrentAnimatorStateInfo(0);
		if (animatorStateInfo.IsName(GameDefine.STATE_CHARACTER.StateDown.ToString())) {
			if (this.animator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 3) {
				Destroy(this.gameObject);
			}
		}
	}

	/// <summary>
	/// 被ダメージ
	/// </summary>
	/// <param name="gameEnemyAttack">Game enemy attack.</param>
	internal virtual void Damage (GameEnemyAttack gameEnemyAttack) {
		// A lethal hit returns before the attack's throughCount is decremented.
		this.hp -= gameEnemyAttack.damageVolume;

		if (this.hp <= 0) {
			ChangeCharacterState(GameDefine.STATE_CHARACTER.StateDown);
			return;
		} else {
			this.damageForStateChange += gameEnemyAttack.damageVolume;
			// With hpMax 100, hits of 12 and 9 add up to 21, which passes the threshold of 20 and
			// triggers knockback; the counter then restarts at 0 and the surplus is dropped.
			if (this.damageForStateChange >= this.hpMax / 5) {
				ChangeCharacterState(GameDefine.STATE_CHARACTER.StateDamage);
				this.damageForStateChange = 0;
			}
		}

		// Each hit uses up one pass of the shared attack object; once it reaches zero the attack's
		// damage is set to 0, so later contacts deal nothing.
		gameEnemyAttack.throughCount--;
		if (gameEnemyAttack.throughCount <= 0) {
			gameEnemyAttack.damageVolume = 0;
		}
	}

	/// <summary>
	/// 被ダメージ
	/// </summary>
	/// <param name="gameEnemyAttack">Game enemy attack.</param>
	internal virtual void Damage (GameEnemyAttack gameEnemyAttack, bool isInvincible) {
		// When invincible, hp and knockback are left untouched, but the attack's pass count is
		// still used up below.
		if (!isInvincible) {
			this.hp -= gameEnemyAttack.damageVolume;

			if (this.hp <= 0) {
				ChangeCharacterState(GameDefine.STATE_CHARACTER.StateDown);
				return;
			} else {
				this.damageForStateChange += gameEnemyAttack.damageVolume;
				if (this.damageForStateChange >= this.hpMax / 5) {
					ChangeCharacterState(GameDefine.STATE_CHARACTER.StateDamage);
					this.damageForStateChange = 0;
				}
			}
		}

		gameEnemyAttack.throughCount--;
		if (gameEnemyAttack.throughCount <= 0) {
			gameEnemyAttack.damageVolume = 0;
		}
	}

	internal virtual void SetAnimationStart (GameDefine.STATE_CHARACTER characterState) {
		// A character that cannot move shows the stand animation instead of the move animation.
		if (characterState == GameDefine.STATE_CHARACTER.StateMove && moveSpeed.Equals(0)) {
			animator.Play(GameDefine.STATE_CHARACTER.StateStand.ToString());	
		} else {
			this.animator.Play(characterState.ToString());
		}
	}

	/// <summary>
	/// Starts the given coroutine and finishes when that coroutine finishes.
	/// </summary>
	internal IEnumerator CoroutineCanPause (IEnumerator coroutine) {
		yield return StartCoroutine(coroutine);
	}

	/// <summary>
	/// キャラ自身の状態を変更する
	/// </summary>
	/// <param name="characterState">Character state.</param>
	public virtual void ChangeCharacterState (GameDefine.STATE_CHARACTER characterState) {
		// A request for the current state is ignored, so the per-frame ShotRangeCheck calls do not
		// keep resetting the timers.
		if (this.state != characterState) {
			switch (characterState) {
			case GameDefine.STATE_CHARACTER.StateStop:
			case GameDefine.STATE_CHARACTER.StateGameOver:
				// Freezing keeps the timers and the current animation frame so that play can
				// resume where it stopped.
				this.animator.speed = 0;
				break;
			default:
				this.timeForAttack = 0;
				this.timeForReload = 0;
				this.timeForMove = 0;
				this.animator.speed = 1;
				SetAnimationStart(characterState);
				break;
			}
			this.beforeState = this.state;
			this.state = characterState;
		}
	}

	public void ChangeCharacterBeforeState () {
		// Resuming from Stop or GameOver restores the state directly without resetting timers or
		// replaying the animation, and marks beforeState as StateStop. Any other state is left
		// through a normal change to beforeState.
		if (this.state == GameDefine.STATE_CHARACTER.StateStop || this.state == GameDefine.STATE_CHARACTER.StateGameOver) {
			this.animator.speed = 1;
			this.state = this.beforeState;
			this.beforeState = GameDefine.STATE_CHARACTER.StateStop;
		} else {
			ChangeCharacterState(this.beforeState);
		}
	}

	public virtual void SetAnimator () {
		// The component is looked up only when no animator is assigned yet.
		if (this.animator == null) {
			this.animator = this.gameObject.GetComponent<Animator>();
		}
	}
}
