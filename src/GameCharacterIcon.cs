/*
 * Shows a character portrait with a special-move prompt. Once the move is charged, the portrait,
 * prompt text and gauge pulse in alpha until the button is tapped. The tap clears the charge and
 * asks the game scene to run the special attack.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameCharacterIcon : MonoBehaviour {
	public Image icon;					//　キャラクターの写真
	public Text textTap;				//　必殺の発動を促すテキスト
	public Image guageSpecialMax;		//　必殺ゲージ
	public bool isCharged;				//　必殺技が溜まったか
	public GameScene gameScene;
	private float time;
	private float angularFrequency = 2;	//　つまり半径１の円を一周する振動数

	void Start () {
		Initialize();
	}

	void Update () {
		if (this.isCharged) {
			// Time grows by angularFrequency per second, so alpha cos(time) * 0.4 + 0.6 swings
			// between 0.2 and 1.0 with a period of about 3.1 s at the default of 2.
			time += angularFrequency * Time.deltaTime;
			Color iconColor = this.icon.color;
			Color textTapColor = this.textTap.color;
			Color guageSpecialMaxColor = this.guageSpecialMax.color;

			//　振動する
			iconColor.a = Mathf.Cos(time) * 0.4f + 0.6f;
			textTapColor.a = iconColor.a;
			guageSpecialMaxColor.a = iconColor.a;

			this.icon.color = iconColor;
			this.textTap.color = textTapColor;
			this.guageSpecialMax.color = guageSpecialMaxColor;
		}
	}

	void Initialize () {
		this.textTap.enabled = false;
		this.guageSpecialMax.enabled = false;
	}

	public void DeadlyCharged () {
		this.isCharged = true;
		this.textTap.enabled = true;
		this.guageSpecialMax.enabled = true;
		// Restarting the phase at 0 makes each new charge begin the pulse at full opacity.
		this.time = 0;
	}

	public void TapButton () {
		// Taps while uncharged do nothing. The icon alpha is reset to 1 because Update stops
		// writing it once the charge clears.
		if (isCharged) {
			isCharged = false;
			this.textTap.enabled = false;
			this.guageSpecialMax.enabled = false;
			Color iconColor = this.icon.color;
			iconColor.a = 1;
			this.icon.color = iconColor;
			this.gameScene.DeadlyAttack();
		}
	}

	public void SetIcon (Sprite spriteCharacterIcon) {
		Image icon = GetComponent<Image>();
		icon.sprite = spriteCharacterIcon;
	}
}
