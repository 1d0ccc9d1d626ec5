/*
 * Static helpers for coroutine code that needs to wait on Animator layer 0. PlayWaitStartAnimation
 * starts a state and yields until the animator reports it, and IsAnimationFinished then tells when
 * that state's clip has played once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// ゲーム全体で使用する共通処理用のクラス
public static class GameFunction
{

    // Animatorを指定の再生状態にして指定の再生状態になるまで待機する
    public static IEnumerator PlayWaitStartAnimation(Animator animator, string animatorState)
    {
        // 指定の再生状態の再生を開始する
        animator.Play(animatorState);

        // Play takes effect only on a later animator update, so this polls every 0.01 seconds
        // until layer 0 reports the requested state.
        while (!animator.GetCurrentAnimatorStateInfo(0).IsName(animatorState))
        {
            // 指定の再生状態になるまで待機する
            yield return new WaitForSeconds(0.01f);
        }
    }

    // Animatorの指定の再生状態のアニメーションが終わったかどうか
    public static bool IsAnimationFinished(Animator animator, string animatorState)
    {
        // This returns false only while the named state is playing and has not completed one clip
        // length. Any other current state counts as finished, including the moment before the
        // named state begins, so calling PlayWaitStartAnimation first avoids a premature true.
        if (animator.GetCurrentAnimatorStateInfo(0).IsName(animatorState))
        {
            if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        return true;
    }

}
