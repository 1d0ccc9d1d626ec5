/*
 * Shakes this object's world position for a set time. StartShake sets the seconds left, and Update
 * jitters the object around its start position, restoring it when time runs out.
 */
using UnityEngine;

public class ShakeObject : MonoBehaviour
{
    private float shakeTime;
    private Vector3 originPos;

    private void Start()
    {
        // A negative value means idle.
        shakeTime = -1;
        originPos = transform.position;
    }

    private void Update()
    {
        if (shakeTime >= 0)
        {
			//画面サイズから、揺らす幅を決定
			Vector3 dispSize = new Vector3(Screen.width * 0.0125f, Screen.height*0.0166f, 0);
			transform.position = originPos + MulVector3(dispSize, Random.insideUnitSphere);
			shakeTime -= Time.deltaTime;

			if (shakeTime <= 0)
			{
				transform.position = originPos;
			}
        }
    }

    public void StartShake(float _shakeTime)
    {
        shakeTime = _shakeTime;
    }

	private Vector3 MulVector3(Vector3 a, Vector3 b) {
		return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
	}
}
