/*
 * Destroys its own game object when an animation event calls OnAnimationFinish.
 */
using UnityEngine;

public class GameEffect : MonoBehaviour {

	void OnAnimationFinish()
	{
		Destroy(gameObject);
	}
}
