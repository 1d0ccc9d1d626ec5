/*
 * Loads the assets one game stage needs when the object is constructed, and exposes them as public
 * fields and name-keyed dictionaries for the rest of the game to read. The constructor picks the
 * saved-progress path or the tutorial path. Both run the same order: stage, stage sound, main
 * character, weapon soldiers, enemies. The order matters because each later step reads mstStage
 * and the keys earlier steps put in the shared dictionaries. Where a key can repeat across steps,
 * a ContainsKey check skips it, and every asset is fetched by Resources.Load with a path built
 * from master data ids.
 */
using UnityEngine;

using System.Linq;
using System.Collections.Generic;

public class GameResources
{
    /// <summary>
    /// Gives access to master data (mstData) and saved user progress (commonParameters) for the
    /// lookups below. It is set in the constructor before any loader runs.
    /// </summary>
    private CommonObjectFind commonObjectFind;

    //リソースロード
    public Dictionary<string, GameObject> dicGameObjectBullet = new Dictionary<string, GameObject>();
    //リソースロード
    public Dictionary<string, GameObject> dicGameObjectSoldier = new Dictionary<string, GameObject>();
    //リソースロード
    public Dictionary<string, RuntimeAnimatorController> dicAnimatorSoldier = new Dictionary<string, RuntimeAnimatorController>();

    public Sprite spriteBackground;
    public Sprite spriteFloor;

    /// <summary>
    /// Stage sound effects, keyed by each name in GameDefine.SE_KEYS_STAGE.
    /// </summary>
    public Dictionary<string, AudioClip> dicAudioClipSeStage = new Dictionary<string, AudioClip>();
    /// <summary>
    /// Attack sound effects keyed by sound name, shared by the main character, the weapons and the
    /// enemies. The first step to add a name keeps it and later steps skip it.
    /// </summary>
    public Dictionary<string, AudioClip> dicAudioClipSeAttack = new Dictionary<string, AudioClip>();
    public AudioClip audioClipBGM;

    //リソースロード
    public Dictionary<string, AudioClip> dicAudioClipVoiceMainCharacter = new Dictionary<string, AudioClip>();
    //リソースロード
    public Dictionary<string, AudioClip> dicAudioClipVoiceEnemy = new Dictionary<string, AudioClip>();


    public Sprite spriteMainCharacterIcon;
    public Sprite spriteMainCharacterStand;
    /// <summary>
    /// Chosen in GetMainCharacter. It also forms the paths of the character prefab, icon, stand
    /// picture and voice folder.
    /// </summary>
    public string characterId;
    /// <summary>
    /// Weapon ids whose soldiers are loaded. This must be filled before GetSoldiers runs.
    /// </summary>
    public string[] weaponIds;

    //リソースロード
    public Dictionary<string, GameObject> dicGameObjectWeapon = new Dictionary<string, GameObject>();
    //リソースロード
    public Dictionary<string, Sprite> dicSpriteWeapon = new Dictionary<string, Sprite>();

    //リソースロード
    public Dictionary<string, GameObject> dicGameObjectEnemy = new Dictionary<string, GameObject>();
    //リソースロード
    public Dictionary<string, GameObject> dicGameObjectEnemyBoss = new Dictionary<string, GameObject>();
    //リソースロード
    public Dictionary<string, GameObject> dicGameObjectEnemyAttack = new Dictionary<string, GameObject>();

    //リソースロード
    public GameObject gameObjectMainCharacter;
    //リソースロード
    public GameObject gameObjectWeaponButton;
    //リソースロード
    public GameObject gameObjectEffectSoldier;
    //リソースロード
    public GameObject gameObjectHitEffect;
    //リソースロード
    public GameObject gameObjectFinger;

    /// <summary>
    /// Master row of the current stage. Every loader after GetStage reads its ids, so it has to be
    /// non-null once GetStage returns.
    /// </summary>
    public MstStage mstStage;
    /// <summary>
    /// GetEnemy fills these three lists. The first holds non-boss rows with loopFlg 0, the second
    /// non-boss rows with loopFlg 1, and the third rows with bossEnemyFlg 1 whatever their loopFlg.
    /// </summary>
    public List<MstStageEnemy> mstStageEnemiesNotloop = new List<MstStageEnemy>();
    public List<MstStageEnemy> mstStageEnemiesLoop = new List<MstStageEnemy>();
    public List<MstStageEnemy> mstStageEnemiesBoss = new List<MstStageEnemy>();
    public MstCharacter mstCharacter;
    /// <summary>
    /// Three mission values that default to "0". GetStage replaces them with mission1 to mission3
    /// of the saved stage record when one exists.
    /// </summary>
    public string[] missions = { "0", "0", "0" };

    /// <summary>
    /// The field is stored before loading because every loader reads master data through it.
    /// isNeedTutorial picks the fixed tutorial stage and weapon instead of the saved progress.
    /// </summary>
    public GameResources(CommonObjectFind commonObjectFind, bool isNeedTutorial)
    {
        this.commonObjectFind = commonObjectFind;

        if (isNeedTutorial)
        {
            TutorialResourcesLoad();
        }
        else
        {
            ResourcesLoad();
        }
    }

    private void ResourcesLoad()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key. With no saved progress the lookup
        // becomes stage (0, 0, 0), the same stage the tutorial uses.
        int LastScenarioNumber = PlayerPrefs.GetInt("LastScenarioNumber");
        int LastChapterNumber = PlayerPrefs.GetInt("LastChapterNumber");
        int LastStageNumber = PlayerPrefs.GetInt("LastStageNumber");
        // GetStage sets mstStage, which the next three loaders read, and weaponIds must be filled
        // before GetSoldiers runs.
        GetStage(LastScenarioNumber, LastChapterNumber, LastStageNumber);
        GetStageSound();
        GetMainCharacter();
        // Entries equal to "-1" are dropped and the rest keep their order, so ["a", "-1", "b"]
        // becomes ["a", "b"].
        weaponIds = CommonFunction.GetWeaponEdit().Where(data => data != "-1").ToArray();
        GetSoldiers();
        GetEnemy();
    }

    private void TutorialResourcesLoad()
    {
        // The tutorial always uses stage (0, 0, 0) and a single fixed weapon instead of saved
        // values.
        GetStage(0, 0, 0);
        GetStageSound();
        GetMainCharacter();
        weaponIds = new string[] { "01001" };
        GetSoldiers();
        GetEnemy();

        // The finger prefab is loaded only on this path. In a normal game gameObjectFinger stays
        // null.
        gameObjectFinger = Resources.Load("Game/Tutorial/Finger", typeof(GameObject)) as GameObject;
    }

    private void GetStage(int scenarioId, int chapterId, int stageId)
    {
        // Find returns the first row whose three ids all match, or null. A match is required
        // because its fields are read on the next lines.
        mstStage = commonObjectFind.mstData.mstStage.Find(
            data => data.scenarioId == scenarioId
                && data.chapterId == chapterId
                && data.stageId == stageId
        );
        // The background path joins backgroundId and timezone with an underscore. For example, 3
        // and 1 give Background/background3_1.
        spriteBackground = Resources.Load("Background/background" + mstStage.backgroundId + "_" + mstStage.timezone, typeof(Sprite)) as Sprite;
        spriteFloor = Resources.Load("Game/Floor/" + mstStage.floorId, typeof(Sprite)) as Sprite;

        // Saved record for the same stage, cleared or not. Without one, the missions keep their
        // "0" defaults.
        TblStage userStage = commonObjectFind.commonParameters.userStage.Find(data => data.scenarioId == mstStage.scenarioId && data.chapterId == mstStage.chapterId && data.stageId == mstStage.stageId);
        if (userStage != null)
        {
            missions[0] = userStage.mission1;
            missions[1] = userStage.mission2;
            missions[2] = userStage.mission3;
        }
    }

    private void GetStageSound()
    {
        // The BGM path appends soundId to "BGM". Resources.Load returns null for a missing asset,
        // so audioClipBGM would stay null.
        audioClipBGM = Resources.Load("Game/BGM/BGM" + mstStage.soundId, typeof(AudioClip)) as AudioClip;

        foreach (string key in GameDefine.SE_KEYS_STAGE)
        {
            var audioClip = Resources.Load("Game/SE/Stage/" + key, typeof(AudioClip)) as AudioClip;
            // Dictionary.Add throws on a repeated key, so each name in SE_KEYS_STAGE must be
            // unique.
            dicAudioClipSeStage.Add(key, (AudioClip)audioClip);
        }
    }

    private void GetMainCharacter()
    {
        // Unlike the lookup in GetStage, this one matches only a saved row whose clearFlg is "1",
        // so a non-null result means the stage has been cleared.
        TblStage tblStage = commonObjectFind.commonParameters.userStage.Find(
            data => data.scenarioId == mstStage.scenarioId
                    && data.chapterId == mstStage.chapterId
                    && data.stageId == mstStage.stageId
                    && data.clearFlg.Equals("1")
        );
        // A tutorial target always plays "001". Otherwise an uncleared stage whose characterId is
        // not "000" forces that character, and in every other case the last chosen id from
        // PlayerPrefs is used. For example, an uncleared stage with "005" gives "005", and after
        // it is cleared the saved choice applies. The flag is read through the static accessor,
        // not the stored field.
        if (CommonObjectFind.GetCommonObjectFind().commonParameters.isTutorialTarget)
        {
            characterId = "001";
        }
        else if (tblStage == null && mstStage.characterId != "000")
        {
            characterId = mstStage.characterId;
        }
        else
        {
            characterId = PlayerPrefs.GetString("LastMainCharacterId");
        }
        gameObjectMainCharacter = Resources.Load("Game/Character/MainCharacter/" + characterId, typeof(GameObject)) as GameObject;
        spriteMainCharacterIcon = Resources.Load("Game/Icon/Chara_icon_" + characterId, typeof(Sprite)) as Sprite;
        spriteMainCharacterStand = Resources.Load("PictureBook/Character/c" + characterId + "a", typeof(Sprite)) as Sprite;

        // A row must exist for characterId, since its bullet and sound names are read right after.
        mstCharacter = commonObjectFind.mstData.mstCharacter.Find(
            data => data.characterId == characterId
        );
        // The first attack sound and bullet are added without a ContainsKey check because their
        // dictionaries are still empty at this point. GetSoldiers and GetEnemy run later and skip
        // names already present.
        var audioClipAttack1 = Resources.Load("Game/SE/Attack/" + mstCharacter.bulletSound1, typeof(AudioClip)) as AudioClip;
        dicAudioClipSeAttack.Add(mstCharacter.bulletSound1, (AudioClip)audioClipAttack1);

        // An empty string or "-" in bulletSound2 means there is no second sound, so the load is
        // skipped.
        if (!mstCharacter.bulletSound2.Equals(string.Empty) && !mstCharacter.bulletSound2.Equals("-"))
        {
            var audioClipAttack2 = Resources.Load("Game/SE/Attack/" + mstCharacter.bulletSound2, typeof(AudioClip)) as AudioClip;
            dicAudioClipSeAttack.Add(mstCharacter.bulletSound2, (AudioClip)audioClipAttack2);
        }

        var objectBullet1 = Resources.Load("Game/Character/Bullet/" + mstCharacter.bulletKind1, typeof(GameObject)) as GameObject;
        dicGameObjectBullet.Add(mstCharacter.bulletKind1, objectBullet1);

        // Same rule as the second sound: empty or "-" means there is no second bullet.
        if (!mstCharacter.bulletKind2.Equals(string.Empty) && !mstCharacter.bulletKind2.Equals("-"))
        {
            var objectBullet2 = Resources.Load("Game/Character/Bullet/" + mstCharacter.bulletKind2, typeof(GameObject)) as GameObject;
            dicGameObjectBullet.Add(mstCharacter.bulletKind2, objectBullet2);
        }

        // Voices are keyed by the bare voice key, without characterId, since only one main
        // character is loaded.
        foreach (string key in GameDefine.VOICE_KEYS_MAIN_CHARACTER)
        {
            var audioClip = Resources.Load("Game/Voice/MainCharacter/" + characterId + "/" + key, typeof(AudioClip)) as AudioClip;
            dicAudioClipVoiceMainCharacter.Add(key, (AudioClip)audioClip);
        }
    }

    private void GetSoldiers()
    {
        // One shared button prefab, loaded whatever the number of weapons.
        gameObjectWeaponButton = Resources.Load("Game/Button/WeaponButton", typeof(GameObject)) as GameObject;

        foreach (var weaponId in weaponIds)
        {
            // Ids with no master row are skipped, so such an id loads nothing and adds no entries.
            var mstWeapon = commonObjectFind.mstData.mstWeapon.Find(data => data.weaponId == weaponId);
            if (mstWeapon == null)
            {
                continue;
            }

            // Soldier prefab, animator, bullet and attack sound are keyed by shared kinds, so
            // weapons with the same attackKind or animatorId reuse one entry. The checks also skip
            // bullets and sounds that GetMainCharacter already added.
            if (!dicGameObjectSoldier.ContainsKey(mstWeapon.attackKind))
            {
                var gameObjectSoldier = Resources.Load("Game/Character/Soldier/" + mstWeapon.attackKind, typeof(GameObject)) as GameObject;
                dicGameObjectSoldier.Add(mstWeapon.attackKind, gameObjectSoldier);
            }

            if (!dicAnimatorSoldier.ContainsKey(mstWeapon.animatorId))
            {
                var animatorSoldier = Resources.Load("Game/Character/Soldier/Soldier_" + mstWeapon.animatorId, typeof(RuntimeAnimatorController)) as RuntimeAnimatorController;
                dicAnimatorSoldier.Add(mstWeapon.animatorId, animatorSoldier);
            }

            if (!dicGameObjectBullet.ContainsKey(mstWeapon.bulletKind))
            {
                var objectBullet = Resources.Load("Game/Character/Bullet/" + mstWeapon.bulletKind, typeof(GameObject)) as GameObject;
                dicGameObjectBullet.Add(mstWeapon.bulletKind, objectBullet);
            }

            if (!dicAudioClipSeAttack.ContainsKey(mstWeapon.bulletSound))
            {
                var audioClipAttack = Resources.Load("Game/SE/Attack/" + mstWeapon.bulletSound, typeof(AudioClip)) as AudioClip;
                dicAudioClipSeAttack.Add(mstWeapon.bulletSound, (AudioClip)audioClipAttack);
            }

            // Weapon prefab and sprite are keyed by weaponId with no ContainsKey check, so each id
            // must appear only once in weaponIds.
            var gameObjectWeapon = Resources.Load("Game/Weapon/" + mstWeapon.weaponId, typeof(GameObject)) as GameObject;
            dicGameObjectWeapon.Add(mstWeapon.weaponId, gameObjectWeapon);

            var spriteWeapon = Resources.Load("Weapon/" + mstWeapon.weaponId, typeof(Sprite)) as Sprite;
            dicSpriteWeapon.Add(mstWeapon.weaponId, spriteWeapon);
        }

        //汎用
        gameObjectEffectSoldier = Resources.Load("Game/Effect/EffectSoldier", typeof(GameObject)) as GameObject;
    }

    /// <summary>
    /// Splits the stage's enemy rows into three lists, then loads a prefab, attack effects and
    /// attack sounds for each distinct enemyId in each list. Normal and loop enemies share
    /// dicGameObjectEnemy and are looked up in mstEnemy. Bosses go to dicGameObjectEnemyBoss and
    /// are looked up in mstEnemyBoss by enemyBossId.
    /// </summary>
    private void GetEnemy()
    {
        //通常
        mstStageEnemiesNotloop = commonObjectFind.mstData.mstStageEnemy.FindAll(
            data => data.scenarioId == mstStage.scenarioId
                 && data.chapterId == mstStage.chapterId
                 && data.stageId == mstStage.stageId
                 && data.bossEnemyFlg == 0
                 && data.loopFlg == 0
        );
        //ループ
        mstStageEnemiesLoop = commonObjectFind.mstData.mstStageEnemy.FindAll(
            data => data.scenarioId == mstStage.scenarioId
                 && data.chapterId == mstStage.chapterId
                 && data.stageId == mstStage.stageId
                 && data.bossEnemyFlg == 0
                 && data.loopFlg == 1
        );
        //ボス
        mstStageEnemiesBoss = commonObjectFind.mstData.mstStageEnemy.FindAll(
            data => data.scenarioId == mstStage.scenarioId
                 && data.chapterId == mstStage.chapterId
                 && data.stageId == mstStage.stageId
                 && data.bossEnemyFlg == 1
        );

        //通常
        var distinctEnemyIds = mstStageEnemiesNotloop.Select(data => data.enemyId).Distinct();
        // Distinct keeps one entry per enemyId, so an enemy placed many times in the stage is
        // loaded once. The enemy dictionary is empty here, so Add needs no check.
        foreach (string enemyId in distinctEnemyIds)
        {
            // A master row must exist for every enemyId in the stage rows, since prefabName is
            // read at once.
            var mstEnemy = commonObjectFind.mstData.mstEnemy.Find(data => data.enemyId == enemyId);
            var gameObjectEnemy = Resources.Load("Game/Enemy/Normal/" + mstEnemy.prefabName, typeof(GameObject)) as GameObject;
            dicGameObjectEnemy.Add(enemyId, gameObjectEnemy);

            //通常
            if (!dicGameObjectEnemyAttack.ContainsKey(mstEnemy.attackKind) && !mstEnemy.attackKind.Equals(string.Empty) && !mstEnemy.attackKind.Equals("-"))
            {
                // Attack effects are keyed by attackKind and skipped when the kind is empty, "-"
                // or already loaded, so enemies with the same kind share one prefab.
                var gameObject = Resources.Load("Game/Enemy/AttackEffect/" + mstEnemy.attackKind, typeof(GameObject)) as GameObject;
                dicGameObjectEnemyAttack.Add(mstEnemy.attackKind, gameObject);
            }

            // Sound names already loaded for the character or the weapons are skipped, and empty
            // or "-" means the enemy has no attack sound.
            if (!dicAudioClipSeAttack.ContainsKey(mstEnemy.attackSound) && !mstEnemy.attackSound.Equals(string.Empty) && !mstEnemy.attackSound.Equals("-"))
            {
                var audioClipAttack = Resources.Load("Game/SE/Attack/" + mstEnemy.attackSound, typeof(AudioClip)) as AudioClip;
                dicAudioClipSeAttack.Add(mstEnemy.attackSound, (AudioClip)audioClipAttack);
            }
        }

        //ループ
        distinctEnemyIds = mstStageEnemiesLoop.Select(data => data.enemyId).Distinct();
        foreach (string enemyId in distinctEnemyIds)
        {
            // A loop enemy that also appears in the non-loop list was loaded above and is skipped.
            // Otherwise the same three loads are repeated.
            if (!dicGameObjectEnemy.ContainsKey(enemyId))
            {
                var mstEnemy = commonObjectFind.mstData.mstEnemy.Find(data => data.enemyId == enemyId);
                var gameObjectEnemy = Resources.Load("Game/Enemy/Normal/" + mstEnemy.prefabName, typeof(GameObject)) as GameObject;
                dicGameObjectEnemy.Add(enemyId, gameObjectEnemy);

                //通常
                if (!dicGameObjectEnemyAttack.ContainsKey(mstEnemy.attackKind) && !mstEnemy.attackKind.Equals(string.Empty) && !mstEnemy.attackKind.Equals("-"))
                {
                    var gameObject = Resources.Load("Game/Enemy/AttackEffect/" + mstEnemy.attackKind, typeof(GameObject)) as GameObject;
                    dicGameObjectEnemyAttack.Add(mstEnemy.attackKind, gameObject);
                }

                if (!dicAudioClipSeAttack.ContainsKey(mstEnemy.attackSound) && !mstEnemy.attackSound.Equals(string.Empty) && !mstEnemy.attackSound.Equals("-"))
                {
                    var audioClipAttack = Resources.Load("Game/SE/Attack/" + mstEnemy.attackSound, typeof(AudioClip)) as AudioClip;
                    dicAudioClipSeAttack.Add(mstEnemy.attackSound, (AudioClip)audioClipAttack);
                }
            }
        }

        //ボス
        distinctEnemyIds = mstStageEnemiesBoss.Select(data => data.enemyId).Distinct();
        foreach (string enemyId in distinctEnemyIds)
        {
            // Boss rows are resolved through mstEnemyBoss, whose enemyBossId must equal the stage
            // row's enemyId, because prefabName is read right after.
            var mstEnemyBoss = commonObjectFind.mstData.mstEnemyBoss.Find(
                data => data.enemyBossId == enemyId
            );

            var gameObjectBoss = Resources.Load("Game/Enemy/Boss/" + mstEnemyBoss.prefabName, typeof(GameObject)) as GameObject;
            // A boss can bring two attack effects and three attack sounds. Each goes through the
            // same empty, "-" and already-loaded filter as the normal enemies' ones.
            dicGameObjectEnemyBoss.Add(enemyId, gameObjectBoss);

            //ボス
            if (!dicGameObjectEnemyAttack.ContainsKey(mstEnemyBoss.attackKind1) && !mstEnemyBoss.attackKind1.Equals(string.Empty) && !mstEnemyBoss.attackKind1.Equals("-"))
            {
                var attackBoss1 = Resources.Load("Game/Enemy/AttackEffect/" + mstEnemyBoss.attackKind1, typeof(GameObject)) as GameObject;
                dicGameObjectEnemyAttack.Add(mstEnemyBoss.attackKind1, attackBoss1);
            }

            if (!dicGameObjectEnemyAttack.ContainsKey(mstEnemyBoss.attackKind2) && !mstEnemyBoss.attackKind2.Equals(string.Empty) && !mstEnemyBoss.attackKind2.Equals("-"))
            {
                var attackBoss2 = Resources.Load("Game/Enemy/AttackEffect/" + mstEnemyBoss.attackKind2, typeof(GameObject)) as GameObject;
                dicGameObjectEnemyAttack.Add(mstEnemyBoss.attackKind2, attackBoss2);
            }

            if (!dicAudioClipSeAttack.ContainsKey(mstEnemyBoss.attackSound1) && !mstEnemyBoss.attackSound1.Equals(string.Empty) && !mstEnemyBoss.attackSound1.Equals("-"))
            {
                var audioClipAttackBoss1 = Resources.Load("Game/SE/Attack/" + mstEnemyBoss.attackSound1, typeof(AudioClip)) as AudioClip;
                dicAudioClipSeAttack.Add(mstEnemyBoss.attackSound1, (AudioClip)audioClipAttackBoss1);
            }

            if (!dicAudioClipSeAttack.ContainsKey(mstEnemyBoss.attackSound2) && !mstEnemyBoss.attackSound2.Equals(string.Empty) && !mstEnemyBoss.attackSound2.Equals("-"))
            {
                var audioClipAttackBoss2 = Resources.Load("Game/SE/Attack/" + mstEnemyBoss.attackSound2, typeof(AudioClip)) as AudioClip;
                dicAudioClipSeAttack.Add(mstEnemyBoss.attackSound2, (AudioClip)audioClipAttackBoss2);
            }

            if (!dicAudioClipSeAttack.ContainsKey(mstEnemyBoss.attackSound3) && !mstEnemyBoss.attackSound3.Equals(string.Empty) && !mstEnemyBoss.attackSound3.Equals("-"))
            {
                var audioClipAttackBoss3 = Resources.Load("Game/SE/Attack/" + mstEnemyBoss.attackSound3, typeof(AudioClip)) as AudioClip;
                dicAudioClipSeAttack.Add(mstEnemyBoss.attackSound3, (AudioClip)audioClipAttackBoss3);
            }

            //ボストランスミッターのボイスをロード
            if (enemyId.StartsWith("109"))
            {
                // Ids starting with "109" load voices from a folder named after the boss prefab.
                // Each clip is keyed by enemyId followed by the voice key, so id "109001" and key
                // "k" give "109001k", and several bosses can share one dictionary.
                foreach (string key in GameDefine.ENEMY_VOICE_KEYS)
                {
                    var audioClip = Resources.Load("Game/Voice/Enemy/" + mstEnemyBoss.prefabName + "/" + key, typeof(AudioClip)) as AudioClip;
                    dicAudioClipVoiceEnemy.Add(enemyId + key, (AudioClip)audioClip);
                }
            }

            //清水無双（ボスとして出現）のボイスをロード
            if (enemyId.StartsWith("110"))
            {
                // Ids starting with "110" take their voices from the main-character voice folder,
                // named by characters 2 to 4 of the id. For example, Substring(2, 3) turns
                // "1100123" into "001". Keys use the same enemyId-plus-key form as above.
                foreach (string key in GameDefine.ENEMY_VOICE_KEYS)
                {
                    var audioClip = Resources.Load("Game/Voice/MainCharacter/" + enemyId.Substring(2,3) + "/" + key, typeof(AudioClip)) as AudioClip;
                    dicAudioClipVoiceEnemy.Add(enemyId + key, (AudioClip)audioClip);
                }
            }
        }
    }
}
