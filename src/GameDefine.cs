/*
 * Holds the game's constants and enums: character, weapon, enemy and scenario ids, layout sizes,
 * resource paths, animation, tag, layer and sound key names, and the state enums that drive enemy,
 * bullet, character and scene logic. The class derives from MonoBehaviour but declares only
 * consts, static readonly arrays and nested enums, so callers read GameDefine.X without an
 * instance. Many strings here must match names defined elsewhere, such as Animator state names,
 * Unity tags and layers, and dictionary keys. Renaming a value therefore also means renaming the
 * matching asset, project setting or table entry.
 */
using UnityEngine;

// ゲームの定義用のクラス
public class GameDefine : MonoBehaviour
{
    /// <summary>
    /// データ
    /// </summary>
    // キャラクターID
    public const string CHARACTER_ID_JUCKS = "001";                                     // ジャック
    /// <summary>
    /// Character ids are three-digit strings compared as text, so the leading zeros are part of the
    /// value.
    /// </summary>
    public const string CHARACTER_ID_PETRO = "002";                                     // ぺトロ
    public const string CHARACTER_ID_FRED = "003";                                      // フレッド
    public const string CHARACTER_ID_CABEL = "004";                                     // カベル

    // 操作キャラの出現ポジション
    public const float POSITION_MAIN_CHARACTER_POP = -5f;

    // 出現ポジション
    public const float POSITION_ENEMY_POP = 58f;

    // フロアの表示領域の範囲
    public const float POSITION_FLOOR_MAX = -2.5f;
    /// <summary>
    /// The floor band is 0.15 units tall, from -2.65 up to -2.5; MAX is the larger number because
    /// both are negative. GameEnemyBase casts its range ray at y -2.4, just above this band.
    /// </summary>
    public const float POSITION_FLOOR_MIN = -2.65f;
    public const float HEIGHT_BACKGROUND = 10f;
    public const float WIDTH_BACKGROUND = 70f;
    public const float HEIGHT_FLOOR = 5f;
    public const float WIDTH_FLOOR = 70f;
    public const float HEIGHT_WEAPON_BUTTON = 190f;
    public const float WIDTH_WEAPON_BUTTON = 350f;
    public const float WIDTH_SPACE_WEAPON_BUTTON = 30f;

    // パラメータ補正
    public const float LEVEL_UP_HP = 0.3f;
    /// <summary>
    /// LEVEL_UP_HP and LEVEL_UP_ATTACK are fractions, 30% and 10%, rather than flat amounts.
    /// </summary>
    public const float LEVEL_UP_ATTACK = 0.1f;
    public const int LEVEL_UP_COUNT_MAX = 10;                                               // 武器レベルの最大値

    public const float RANGE_STAGE_BOSS = 15f;                                              // ボスが攻撃を始める範囲

    public const float CONTINUE_INVINCIBLE_TIME = 3f;                                       // コンティニュー時の無敵時間
    public const string TEXT_COST_UNIT = "P";

    // プレハブのパス
    public const string PATH_TO_ENEMY = "Game/Enemy/Normal/";                               // 敵
    /// <summary>
    /// Paths ending in '/' name a folder. Those ending mid-name, such as 'Soldier_', 'Chara_icon_',
    /// 'BGM' or 'c', are prefixes that a caller completes with its own suffix, while EffectSoldier
    /// and HitEffect are full paths.
    /// </summary>
    public const string PATH_TO_ENEMY_BOSS = "Game/Enemy/Boss/";                            // 敵(ボス)
    public const string PATH_TO_MAIN_CHARACTER = "Game/Character/MainCharacter/";           // ゲーム画面の操作キャラ
    public const string PATH_TO_FLOOR = "Game/Floor/";                                      // フロア
    public const string PATH_TO_SOLDIER = "Game/Character/Soldier/";                        // 雑魚キャラ(兵士)
    public const string PATH_TO_ANIMATOR_SOLDIER = "Game/Character/Soldier/Soldier_";       // 兵士のanimatorプレハブ
    public const string PATH_TO_CHARACTER_ICON = "Game/Icon/Chara_icon_";                   // キャラアイコン (ゲーム画面内使用)
    public const string PATH_TO_WEAPON = "Game/Weapon/";                                    // 武器
    public const string PATH_TO_EFFECT_SOLDIER = "Game/Effect/EffectSoldier";               // 雑魚キャラ(兵士)の回復・強化エフェクトのパス
    public const string PATH_TO_EFFECT_ENEMY_ATTACK = "Game/Enemy/AttackEffect/";           // 敵の攻撃エフェクトのパス
    public const string PATH_TO_SE_STAGE = "Game/SE/Stage/";                                // ゲーム画面内のSE
    public const string PATH_TO_SE_ATTACK = "Game/SE/Attack/";                              // 敵の攻撃音
    public const string PATH_TO_BGM = "Game/BGM/BGM";                                       // BGMパス
    public const string PATH_TO_CHARACTER_STAND = "PictureBook/Character/c";                // 立ち絵パス
    public const string PATH_TO_BULLET = "Game/Character/Bullet/";                          // 弾のパス
    public const string PATH_TO_VOICE_MAIN_CHARACTER = "Game/Voice/MainCharacter/";         // 操作キャラのボイスパス
    public const string PATH_TO_VOICE_ENEMY = "Game/Voice/Enemy/";                          // 敵のボイスパス

    // アニメーション名
    public const string ANIMATION_DEADLY_CUTIN = "CutIn";
    /// <summary>
    /// Animator.Play looks states up by name, so each of these must equal a state name in the
    /// controller; GameEnemyMoss plays the literals "Attack0" and "Attack1", which equal
    /// ANIMATION_ATTACK_0 and ANIMATION_ATTACK_1.
    /// </summary>
    public const string ANIMATION_DEADLY_ATTACK = "StateDeadlyAttack";
    public const string ANIMATION_ATTACK_0 = "Attack0";
    public const string ANIMATION_ATTACK_1 = "Attack1";
    public const string ANIMATION_ATTACK_2 = "Attack2";
    public const string ANIMATION_ATTACK_3 = "Attack3";    
    public const string ANIMATION_JUMP_0 = "Jump0";
    public const string ANIMATION_JUMP_1 = "Jump1";
    public const string ANIMATION_JUMP_2 = "Jump2";

    // エフェクトのパス
    public const string EFFECT_HIT = "Game/Effect/HitEffect";                               // 弾ヒット時のエフェクト

    // オブジェクト
    public const string OBJECT_GAME_SCENE = "SceneObject";                                  // ゲーム画面スクリプトがアタッチされているオブジェクト
    public const string OBJECT_REF_POINT = "RefPoint";                                      // ゲーム画面のプレハブに追加している参照用のポイント
    public const string OBJECT_SHOT_POINT = "ShotPoint";                                    // 弾の発射ポイントオブジェクト
    public const string OBJECT_POISON_BALL = "PoisonBall";                                  // 雑魚キャラ(兵士)の回復・強化指定範囲

    // レイヤーマスク
    public const string LAYER_GAME_MAIN_CHARACTER = "GameMainCharacter";                    // 操作キャラ(オブジェクト)
    /// <summary>
    /// GameEnemyBase builds its hit mask from the literals "GameMainCharacter" and "GameSoldier"
    /// and picks its own layer through TAG_GAME_ENEMY, so these layer names and those strings must
    /// stay identical.
    /// </summary>
    public const string LAYER_GAME_SOLDIER = "GameSoldier";                                 // 雑魚キャラ(兵士)
    public const string LAYER_GAME_ENEMY = "GameEnemy";                                     // 敵(オブジェクト)

    // オブジェクトタグ
    public const string TAG_GAME_MAIN_GHARACTER = "GameMainCharacter";                      // 操作キャラ(オブジェクト)
    /// <summary>
    /// Assigning a tag that is not registered in the project's tag list makes Unity raise an error,
    /// so each string here must also exist in the project settings.
    /// </summary>
    public const string TAG_GAME_SOLDIER = "GameSoldier";                                   // 雑魚キャラ(兵士)
    public const string TAG_GAME_ENEMY = "GameEnemy";                                       // 敵(オブジェクト)
    /// <summary>
    /// GameEnemyBase.OnTriggerEnter2D reacts only to colliders with this tag, so only objects
    /// tagged this way damage enemies.
    /// </summary>
    public const string TAG_GAME_CHARACTER_BULLET = "GameCharacterBullet";                  // 操作キャラの弾
    /// <summary>
    /// GameEnemyAttack.Initialize applies this tag to every melee hitbox, and
    /// GameEnemyBullet.Initialize applies the next one to projectiles.
    /// </summary>
    public const string TAG_GAME_ENEMY_ATTACK = "GameEnemyAttack";                          // 敵の攻撃(当たり判定)
    public const string TAG_GAME_ENEMY_BULLET = "GameEnemyBullet";                          // 敵の弾(当たり判定)
    public const string TAG_GAME_ENEMY_BOSS = "GameEnemyBoss";                              // 敵(ボス)
    public const string TAG_GAME_IGNORE = "GameIgnore";                                     // 無視するオブジェクト
    /// <summary>
    /// This sits among the tags but is a prefab path.
    /// </summary>
    public const string BUTTON_WEAPON = "Game/Button/WeaponButton";                         // 武器ボタンのプレハブのパス

    // 武器ID
    public const string WEAPON_ID_JACKS = "01003";
    public const string WEAPON_ID_PETRO = "04005";

    // クリア条件
    public const int CLEAR_KIND_ALL_ENEMY_DESTROY = 0;                                      // 敵全滅
    /// <summary>
    /// Compared with mstStage.clearKind; GameEnemyBase.BeforeDestroy acts only on kind 0, where
    /// clearing the last enemy ends the stage.
    /// </summary>
    public const int CLEAR_KIND_BOSS_ENEMY_DESTROY = 1;                                     // ボス撃破

    // シナリオ情報
    public const string SENARIO_INFO_TEXT_JACKS = "ジャックス編";
    public const int SENARIO_ID_JACKS = 1;
    public const string SENARIO_INFO_TEXT_FRED = "フレッド編";
    public const int SENARIO_ID_FRED = 2;
    public const string SENARIO_INFO_TEXT_END = "完結編";
    public const int SENARIO_ID_END = 3;

    // リザルト
    public const float RESULT_ANIMATION_TIME_MEDAL = 0.5f;                                  // メダル獲得時のアニメーション間隔
    public const float RESULT_ANIMATION_TIME_EXP = 1f;                                      // 経験値獲得時のアニメーション間隔
    public const string RESULT_TEXT_EXP = "EXP";                                            // 経験値獲得時の単位
    public const string RESULT_TEXT_COIN = "コイン";                                         // コイン

    /// <summary>
    /// Each entry equals one VOICE_KEY_* constant below, so adding a voice type means updating both
    /// the array and the constants.
    /// </summary>
    public static readonly string[] VOICE_KEYS_MAIN_CHARACTER = { "GameStart",
                                                                    "GameClear",
                                                                    "GameOver",
                                                                    "Damage",
                                                                    "DeadlyAttack" };                                           // キャラクターボイスタイプ

    public const string VOICE_KEY_GAME_START = "GameStart";
    public const string VOICE_KEY_GAME_CLEAR = "GameClear";
    public const string VOICE_KEY_GAME_OVER = "GameOver";
    public const string VOICE_KEY_DAMAGE = "Damage";
    public const string VOICE_KEY_DEADLY_ATTACK = "DeadlyAttack";

    /// <summary>
    /// Each entry equals one SE_KEY_* constant below; the two lists must change together.
    /// </summary>
    public static readonly string[] SE_KEYS_STAGE = { "Deadly1",
                                                        "Deadly2",
                                                        "GameClear",
                                                        "GameOver",
                                                        "GetMedal",
                                                        "GetExp",
                                                        "ButtonPush",
                                                        "PowerUp" };                                    // ステージ用SEキータイプ

    public const string SE_KEY_DEADLY_1 = "Deadly1";
    public const string SE_KEY_DEADLY_2 = "Deadly2";
    public const string SE_KEY_GAME_CLEAR = "GameClear";
    public const string SE_KEY_GAME_OVER = "GameOver";
    public const string SE_KEY_GET_MEDAL = "GetMedal";
    public const string SE_KEY_GET_EXP = "GetExp";
    public const string SE_KEY_BUTTON_PUSH = "ButtonPush";
    public const string SE_KEY_POWER_UP = "PowerUp";

    /// <summary>
    /// Only some entries have matching ENEMY_VOICE_KEY_* constants below; code that uses a key
    /// without a constant must spell it exactly as written here.
    /// </summary>
    public static readonly string[] ENEMY_VOICE_KEYS = { "Damage",
                                                            "SecondDamage",
                                                            "BattleStart",
                                                            "Attack",
                                                            "DeadlyAttack" };                                   // 敵キャラボイスタイプ

    public const string ENEMY_ID_BOSS_HAVE_VOICE = "109";

    public const string ENEMY_ID_BOSS_MAIN_CHARACTER = "110";

    public const string ENEMY_VOICE_KEY_DAMAGE = "Damage";

    public const string ENEMY_VOICE_KEY_SECOND_DAMAGE = "SecondDamage";

    public const string ENEMY_VOICE_KEY_BATTLE_START = "BattleStart";
    public const string ENEMY_VOICE_KEY_ATTACK = "Attack";

    /// <summary>
    /// その他
    /// </summary>
    public enum STATE_ENEMY
    {
        /// <summary>
        /// GameEnemyBase plays these names through ToString() as Animator state names, so renaming
        /// a member means renaming the controller state as well. StateStand is value 0, so it is
        /// the default of any new enemy's state field.
        /// </summary>
        StateStand,
        StateMove,
        StateStop,
        StateAttack,
        StateDamage,
        StateDown,
        StateGameClear,
        StateGameOver
    }

    /// <summary>
    /// StateMove is value 0, so a freshly created bullet moves without any explicit setup.
    /// </summary>
    public enum STATE_BULLET
    {
        StateMove,
        StateStop
    }

    public enum EFFECT_SOLDIER
    {
        PowerUpWithHeal, Heal
    }

    // 武器種別 (MstWeapon.weaponKindId、武器IDの先頭2桁)
    public enum WEAPON_KIND
    {
        /// <summary>
        /// HG starts at 1, so the members run 1 to 6; the existing comment says this range matches
        /// the first two digits of a weapon id.
        /// </summary>
        HG = 1, M, SMG, AR, SR, SG
    }


    public enum STATE_CHARACTER
    {
        StateStand, StateMove, StateStop, StateAttack, StateReload, StateDamage, StateDown, StateGameClear, StateGameOver
    }

    public enum STATE_GAME_SCENE
    {
        /// <summary>
        /// GameEnemyBase.BeforeDestroy skips kill counting once the scene is in StateGameClear or
        /// StateGameOver.
        /// </summary>
        StateStart, StatePause, StateGameClear, StateGameOver
    }
}
