using UnityEngine;

public class EnemyItemController : MonoBehaviour
{
    public void SelectEnemyPictureBookId()
    {
    }
}
