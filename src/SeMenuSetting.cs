using UnityEngine;

public class SeMenuSetting : MonoBehaviour
{
    public void SetSe()
    {
    }
}
