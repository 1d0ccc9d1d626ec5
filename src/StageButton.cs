using UnityEngine;

public class StageButton : MonoBehaviour
{
    public void TapStageButton()
    {
    }
}
