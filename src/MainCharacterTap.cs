using UnityEngine;

public class MainCharacterTap : MonoBehaviour
{
    public void TapMainCharacter()
    {
    }
}
