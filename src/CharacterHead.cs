/*
 * Shows a character's expression by taking a one-based numeric string as the index into the
 * ordered sprite array, and shows the child SweatImage only when the flag is "1".
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterHead : MonoBehaviour
{

    //表情表示用スプライト
    [SerializeField , Header("表情順にアタッチしてください")]
    private Sprite[] characterFace;

    public void ChangeFace(string face , string sweatFlag)
    {
        this.GetComponent<Image>().sprite = characterFace[int.Parse(face)-1];
        
        if(sweatFlag == "1"){
            transform.Find("SweatImage").gameObject.SetActive(true);
        }
        else{
            transform.Find("SweatImage").gameObject.SetActive(false);
        }

    }

}
