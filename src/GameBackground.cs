/*
 * Places this background so its left edge meets the camera's left view edge at startup, and swaps
 * in background and floor sprites drawn at fixed tiled sizes.
 */
using UnityEngine;

public class GameBackground : MonoBehaviour {
	public SpriteRenderer floor;

	void Start () {
		Initialize();
	}

	void Initialize () {
		Vector2 cameraScreenLeft = Camera.main.ViewportToWorldPoint(Vector2.zero);
		// Half the world-space width; adding it to the view's left x puts a centre-pivoted sprite
		// flush with that edge.
		float spriteWidth = this.GetComponent<Renderer>().bounds.size.x / 2;
		this.transform.position = new Vector3(cameraScreenLeft.x + spriteWidth, this.transform.position.y, this.transform.position.z);
	}

	public void SetBackGround (Sprite spriteBackground, Sprite spriteFloor) {
		SpriteRenderer spriteRenderer = this.GetComponent<SpriteRenderer>();
		spriteRenderer.sprite = spriteBackground;
		spriteRenderer.size = new Vector2(70, 10);
		this.floor.sprite = spriteFloor;
		floor.size = new Vector2(70, 5);
	}
}
