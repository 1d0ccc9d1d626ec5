using UnityEngine;

public class DiaContent : MonoBehaviour
{
    public void RestoreProduct()
    {
    }
}
