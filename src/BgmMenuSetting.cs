using UnityEngine;

public class BgmMenuSetting : MonoBehaviour
{
    public void SetBgm()
    {
    }
}
