/*
 * Sways a pointer sprite sideways around the x position given to SetPosition, updating every
 * frame.
 */
using UnityEngine;

public class TutorialFinger : MonoBehaviour {

	private float initialX;
	/// <summary>
	/// The sign of moveVolume, chosen by isLeft, flips the swing phase and goes with the rotation
	/// and mirrored scale.
	/// </summary>
	private float moveVolume = -0.2f;

	void Update () {

		Move();

	}

	public void SetPosition(Vector3 position, bool isLeft) {

		if(isLeft) {
			
			moveVolume = -0.2f;
			transform.rotation = Quaternion.Euler(0, 0, 90);
			transform.localScale = new Vector3(1, 1, 1);

		} else {
		
			moveVolume = 0.2f;
			transform.rotation = Quaternion.Euler(0, 0, -90);
			transform.localScale = new Vector3(-1, 1, 1);

		}

		transform.position = position;

		initialX = transform.position.x;

	}

	private void Move() {

		// The offset repeats about every 31 frames (2π/0.2), so speed depends on frame rate. At
		// frame 8, the offset is sin(1.6)·0.2 ≈ 0.2.
		Vector3 position = new Vector3 (
			
			initialX + (Mathf.Sin (Time.frameCount * 0.2f)) * moveVolume, 
			transform.position.y, 
			transform.position.z);

		transform.position = position;

	}

}
