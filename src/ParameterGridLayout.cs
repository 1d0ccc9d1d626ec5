using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parameter grid of the character training screen. Each child is named by its reinforceId
/// ("001" to "012") and its Text shows that parameter of the selected character.
/// </summary>
public class ParameterGridLayout : MonoBehaviour
{
    private void Start()
    {
        UpdateText();
    }

    /// <summary>
    /// The MstParameter row of the character's rank for this reinforceId, at the user's reinforce
    /// level plus offset (0 the current level, 1 the next). Null when no such row exists.
    /// </summary>
    public static void GetParameter(string characterId, string reinforceId, out MstParameter parameter, int offset)
    {
        CommonObjectFind commonObjectFind = CommonObjectFind.GetCommonObjectFind();
        MstCharacter mstCharacter = commonObjectFind.mstData.mstCharacter.Find((data) => data.characterId == characterId);
        int level = commonObjectFind.commonParameters.userCharaReinforce.Find((data) => data.reinforceId == reinforceId && data.charaId == characterId).level + offset;

        // MstCharacter holds a rank letter per parameter
        string rank = string.Empty;
        switch (reinforceId) {
            case CommonDefine.REINFORCE_ID_HP: rank = mstCharacter.hp; break;
            case CommonDefine.REINFORCE_ID_COST_RECOVERY: rank = mstCharacter.costRecovery; break;
            case CommonDefine.REINFORCE_ID_MAX_COST: rank = mstCharacter.maxCost; break;
            case CommonDefine.REINFORCE_ID_DEADLY_POWER: rank = mstCharacter.deadlyPower; break;
            case CommonDefine.REINFORCE_ID_DEADLY_TIME: rank = mstCharacter.deadlyTime; break;
            case CommonDefine.REINFORCE_ID_ATTACK: rank = mstCharacter.attack; break;
            case CommonDefine.REINFORCE_ID_MOVE_SPEED: rank = mstCharacter.moveSpeed; break;
            case CommonDefine.REINFORCE_ID_RANGE: rank = mstCharacter.range; break;
            case CommonDefine.REINFORCE_ID_ATTACK_INTERVAL: rank = mstCharacter.attackInterval; break;
            case CommonDefine.REINFORCE_ID_RELOAD_INTERVAL: rank = mstCharacter.reloadInterval; break;
            case CommonDefine.REINFORCE_ID_ATTACK_COUNT: rank = mstCharacter.attackCount; break;
            case CommonDefine.REINFORCE_ID_ATTACK_BULLET_SPEED: rank = mstCharacter.bulletSpeed; break;
        }

        parameter = commonObjectFind.mstData.mstParameter.Find((data) => data.reinforceId == reinforceId && data.rank == rank && data.level == level);
    }

    /// <summary>
    /// Rewrites every child's text with the selected character's current value.
    /// </summary>
    public void UpdateText()
    {
        foreach (Transform child in transform) {
            MstParameter parameter;
            GetParameter(MenuParameters.selectedTraningCharaId, child.name, out parameter, 0);
            child.GetComponent<Text>().text = parameter.value.ToString();
        }
    }
}
