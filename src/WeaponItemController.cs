using UnityEngine;

public class WeaponItemController : MonoBehaviour
{
    public void SelectWeaponPictureBookId()
    {
    }
}
