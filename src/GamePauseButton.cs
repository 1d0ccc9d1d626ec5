/*
 * Forwards a pause-button tap to the game scene's GamePause.
 */
using UnityEngine;

public class GamePauseButton : MonoBehaviour {
	public GameScene gameScene;

	public void TapButton () {
		this.gameScene.GamePause();
	}
}
