/*
 * Keeps the main camera following a character, offset 5 units to its right and clamped so the view
 * stays between the left edge recorded on the first SetCharacter and a point 70 units further
 * right. The camera rises as the orthographic size grows. The class also holds touch handlers for
 * pinch zoom within sizes 5 to 10 and for horizontal drag scrolling that must start in a band
 * around world y 0.
 */
using UnityEngine;

public class GameMainCamera : MonoBehaviour {
	public GameObject character;
	Vector2 initializeZeroPoint = Vector2.zero;
	Vector2 size;
	Vector2 beforePos;
	float beforeDist;
	float newDist;
	float diff;
	float sizeMin = 5.0f;
	float sizeMax = 10.0f;
	float diffMin = -0.3f;
	float diffMax = 0.3f;
	// カメラのデフォルト位置からの上位置限界
	float maxPositionY = 1.5f;
	bool isScroll;

	void Start () {
	
	}

	void Update () {
		if (Input.touchCount == 1) {
		} else {
			// Any touch count other than one ends a drag scroll.
			isScroll = false;
		}

		// The half view width is orthographicSize * aspect. The target x is character x + 5,
		// clamped to the range from left + half width to left + 70 - half width. The y is size - 5
		// capped at 1.5, so size 5 gives y 0 and size 7 gives 1.5.
		if (this.character != null) {
			// カメラは一定距離からキャラクターを追跡する
			float newPositionX = Mathf.Clamp(this.character.transform.position.x - -5f, this.initializeZeroPoint.x + Camera.main.orthographicSize * Camera.main.aspect, 70f + this.initializeZeroPoint.x - Camera.main.orthographicSize * Camera.main.aspect);
			// カメラは一定距離からキャラクターを追跡した後、上に一定距離を表示する
			float newPositionY = Mathf.Clamp(Camera.main.orthographicSize - 5.0f, 0, maxPositionY);
			// A current x to the right of the target is kept while it is inside the right bound,
			// so the camera never moves back left when the character falls behind.
			if (this.transform.position.x > newPositionX) {
				if (this.transform.position.x < 70f + this.initializeZeroPoint.x - Camera.main.orthographicSize * Camera.main.aspect) {
					newPositionX = this.transform.position.x;
				}
			}

			this.transform.position = new Vector3(newPositionX, newPositionY, -10f);
		}
	}

	void PinchInOut (Touch tap1, Touch tap2) {
		if (tap2.phase == TouchPhase.Began) {
			// The baseline distance is taken when the second finger lands.
			beforeDist = Vector2.Distance(tap1.position, tap2.position);
		} else {
			if (tap1.phase == TouchPhase.Moved && tap2.phase == TouchPhase.Moved) {
				newDist = Vector2.Distance(tap1.position, tap2.position);
				// The pixel change is clamped to ±0.3 per frame, so spreading the fingers 40 px in
				// one frame still changes the size by only 0.3.
				diff = newDist - beforeDist;
				// 1フレームで拡大縮小する大きさの制御

				if (diff < this.diffMin) {
					diff = this.diffMin;
				} else if (diff > this.diffMax) {
					diff = this.diffMax;
				}

				// カメラサイズが最大か最小だった場合は何もしない (先にサイズを戻す)
				if (!(Camera.main.orthographicSize <= sizeMin && diff > 0) &&
				    !(Camera.main.orthographicSize >= sizeMax && diff < 0)) {
					// A positive diff (fingers apart) shrinks the size, which zooms in. The guard
					// blocks a step that pushes further past a limit, and the clamp trims any
					// overshoot; for example, size 5.1 with diff 0.3 ends at 5.
					Camera.main.orthographicSize -= diff;

					// サイズの最大最小を超えたら、今のフレームを適応しない
					if (Camera.main.orthographicSize < sizeMin) {
						Camera.main.orthographicSize = sizeMin;
					} else if (Camera.main.orthographicSize > sizeMax) {
						Camera.main.orthographicSize = sizeMax;
					}
				}

				// Moving the baseline every frame makes diff a per-frame change rather than a
				// total since the touch began.
				beforeDist = newDist;
			}
		}
	}

	void Scroll (Touch tap) {
		if (tap.phase == TouchPhase.Began) {
			this.beforePos =
				Camera.main.ScreenToWorldPoint(tap.position);

			// 指定したUI部分でタッチ
			if (this.beforePos.y > -2 && this.beforePos.y < 2) {
				this.isScroll = true;
			}

		} else if (tap.phase == TouchPhase.Moved) {
			if (!isScroll) {
				return;
			}

			// The finger's world-x delta is subtracted from the camera position, so the scene
			// follows the finger.
			diff = (float)Camera.main.ScreenToWorldPoint(tap.position).x - beforePos.x;

			// ボタンを押した距離を加算した位置
			Vector2 newPos = (Vector2)transform.position;
			newPos.x -= diff;


			// 指定したエンドより先にカメラが移動しない
			if (newPos.x < 70f + this.initializeZeroPoint.x- Camera.main.orthographicSize * Camera.main.aspect &&
			    newPos.x > initializeZeroPoint.x + Camera.main.orthographicSize * Camera.main.aspect) {
				// A step that would leave the bounds is dropped entirely rather than clamped.
				transform.position = newPos;
			}
			this.beforePos =
				Camera.main.ScreenToWorldPoint(tap.position);

		} else if (tap.phase == TouchPhase.Ended) {
			isScroll = false;
		}
	}

	public void SetCharacter (GameObject character) {
		// The left edge is captured only while the stored point is still zero, so later calls keep
		// the first edge even after the camera has moved.
		if (this.initializeZeroPoint.Equals(Vector2.zero)) {
			this.initializeZeroPoint = Camera.main.ViewportToWorldPoint(Vector2.zero);
		}
		this.character = character;
		float newPositionX = Mathf.Clamp(character.transform.position.x - -5f, initializeZeroPoint.x + Camera.main.orthographicSize * Camera.main.aspect, 70f + initializeZeroPoint.x - Camera.main.orthographicSize * Camera.main.aspect);
		this.transform.position = new Vector3(newPositionX, this.transform.position.y, -10f);
	}

	public void ChangeCharacter (GameObject character) {
		// Unlike SetCharacter, this does not snap the camera; Update repositions it on the next
		// frame, still without moving left.
		this.character = character;
	}
}
