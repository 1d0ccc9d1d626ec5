using UnityEngine;

public class GachaList : MonoBehaviour
{
    public void ActiveTrue()
    {
    }
}
