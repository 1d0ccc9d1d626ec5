using UnityEngine;

public class TenGachaButton : MonoBehaviour
{
    public void TapTenGacha()
    {
    }
}
