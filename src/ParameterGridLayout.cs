using UnityEngine;

public class ParameterGridLayout : MonoBehaviour
{
    public static void GetParameter(string characterId, string reinforceId, out MstParameter parameter, int offset)
    {
        parameter = null;
    }

    public void UpdateText()
    {
    }
}
