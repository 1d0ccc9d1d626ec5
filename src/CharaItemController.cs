using UnityEngine;

public class CharaItemController : MonoBehaviour
{
    public void SelectCharaPictureBookId()
    {
    }
}
