using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// Weapon menu entry screen.
/// </summary>
public class MenuWeapon : SceneBase {

    // Use this for initialization
    public override void StartScene () {
    }

	// Use this for initialization
	void Start () {
        base.Start();

        // Until a stage is cleared, the weapon-buy button is disabled and the unlock hint is shown.
        if (!commonObjectFind.commonParameters.userStage.Exists(x => x.clearFlg == "1"))
        {
            GameObject.Find("WeaponBuy").GetComponent<Button>().interactable = false;
            GameObject.Find("UnlockText").GetComponent<Text>().enabled = true;
        }
    }
}
