using UnityEngine;

public class StageButtonParent : MonoBehaviour
{
    public void PlayTutorial()
    {
    }
}
