/*
 * Loops the SpriteRenderer through frames at fps per second, showing the first frame immediately
 * in Start.
 */
using UnityEngine;

/// <summary>
/// タイトルの演出アニメを想定通りに動かす
/// </summary>
public class AnimatedTexture : MonoBehaviour
{
    public Sprite[] frames;

    public float fps = 30f;

    private int frameIndex;

    private SpriteRenderer rendererMy;
    void Start()
    {
        this.rendererMy = GetComponent<SpriteRenderer>();
        NextFrame();
        InvokeRepeating("NextFrame", 1 / fps, 1 / fps);
    }
    void NextFrame()
    {
        this.rendererMy.sprite = frames[frameIndex];
        // Wraps to zero: with 3 frames, indices run 0,1,2,0.
        this.frameIndex = (this.frameIndex + 1) % frames.Length;
    }
}
