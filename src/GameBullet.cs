/*
 * Moves a bullet along its local right axis while it is in the move state, and destroys it after
 * it travels past its range plus one unit.
 */
using UnityEngine;

public class GameBullet : MonoBehaviour {
	public float speed;
	public float damageVolume;
	public float throughCount = 1;
	public float range;
	public GameDefine.STATE_BULLET state;
	public GameObject hitEffect;
	private float moveVolume;
	public string weaponId = string.Empty;

	void Update () {
		switch (this.state) {
		case GameDefine.STATE_BULLET.StateMove:
			Move();
			break;
		case GameDefine.STATE_BULLET.StateStop:
			break;
		default:
			break;
		}
	}

	void Move () {
		Vector3 newPosition = this.transform.position;
		// The step is speed / 5 per frame and is not scaled by frame time, so a speed of 2 gives
		// 0.4 units each frame.
		newPosition += this.transform.right * speed / 5;
		this.transform.position = newPosition;
		this.moveVolume += speed / 5;
		if (this.moveVolume >= this.range + 1) {
			Destroy(this.gameObject);
		}
	}
}
