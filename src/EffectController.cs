/*
 * Plays the Animator state whose name matches the given effect enum member's name, on this
 * object's own Animator.
 */
using UnityEngine;

public class EffectController : MonoBehaviour
{

    public Animator animator;

    void Start()
    {
        Initialize();
    }

    void Initialize()
    {

        animator = GetComponent<Animator>();
    }

    public void PlayEffect(GameDefine.EFFECT_SOLDIER effect)
    {
        animator.Play(effect.ToString());
    }
}
