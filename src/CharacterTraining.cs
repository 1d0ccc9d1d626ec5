/*
 * Shows the selected training character's sprite, bracketed name and experience, using the id in
 * MenuParameters.selectedTraningCharaId. SetInitParam looks that id up in three places: the
 * inspector list pair, the master picture-book data and the user's possession table. Start calls
 * it once. Any lookup that fails leaves the "-----" placeholder or the current sprite in place.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CharacterTraining : MonoBehaviour {

	public Image charaImage;
	public Text charaNameText;
	public Text charaExpText;

	public List<Sprite> charaImageList = new List<Sprite>();
	/// <summary>
	/// charaIdList and charaImageList are parallel: the sprite at index i belongs to the id at
	/// index i, so both must be ordered alike.
	/// </summary>
	public List<string> charaIdList = new List<string> ();

	// Use this for initialization
	void Start () {
		SetInitParam ();
	}

	// Update is called once per frame
	void Update () {

	}

	public void SetInitParam(){
		string charaName = "-----";
		string exp = "-----";

		// -1 means "not found". The loop breaks on the first matching id, so any duplicate ids
		// after it are ignored.
		int charaPosition = -1;

		for (int i = 0; i < charaIdList.Count; i++) {
			if (charaIdList [i] == MenuParameters.selectedTraningCharaId) {
				charaPosition = i;
				break;
			}
		}

		// The sprite stays unchanged when the id is missing or the image list is shorter; for
		// example, an id at index 3 with only 3 sprites.
		if (charaPosition >= 0 && charaImageList.Count > charaPosition) {
			charaImage.sprite = charaImageList [charaPosition];
		}


		MstCharaPictureBook mstCharaPictureBook = CommonObjectFind.GetCommonObjectFind ().mstData.mstCharaPictureBook.Find (data => data.characterId == MenuParameters.selectedTraningCharaId);
		//名称
		if (mstCharaPictureBook != null) {
			charaName = "【" + mstCharaPictureBook.characterName + "】";
		}

		TblCharaPossession tblCharaPossession = CommonObjectFind.GetCommonObjectFind ().commonParameters.userCharaPossession.Find (data => data.charaId == MenuParameters.selectedTraningCharaId);

		if (tblCharaPossession != null) {
			exp = tblCharaPossession.exp.ToString ();
		}

		charaNameText.text = charaName;
		charaExpText.text = exp;

	}
}
