/*
 * Base for menu scenes that slides two lists of transforms. StartAnimation brings toRightObject in
 * from the right and toLeftObject in from the left, and EndAnimation moves them out the same ways.
 * Each direction runs WarpAnimation as its own coroutine, and the caller waits the 0.3 s the slide
 * takes. Awake caches the shared finder objects for subclasses.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuSceneBase : MonoBehaviour
{
    public CommonObjectFind		commonObjectFind;
    public MenuObjectFind		menuObjectFind;
    public List<Transform>		toRightObject = new List<Transform>();
    public List<Transform>		toLeftObject = new List<Transform>();

    #region Unityメソッド

    void Awake()
    {
        commonObjectFind = CommonObjectFind.GetCommonObjectFind();
        menuObjectFind   = MenuObjectFind.GetMenuObjectFind();
    }

    #endregion

    #region アニメーション

    public IEnumerator StartAnimation()
    {
        // Each object is first offset by 1500 and then moved back by 1500, so it ends where it
        // started.
        StartCoroutine(WarpAnimation(Vector3.right * 1500f, Vector3.left * 1500f, toRightObject));
        StartCoroutine(WarpAnimation(Vector3.left * 1500f, Vector3.right * 1500f, toLeftObject));
        yield return new WaitForSeconds(0.3f);
    }

    public IEnumerator EndAnimation()
    {
        StartCoroutine(WarpAnimation(Vector3.zero, Vector3.right * 1500f, toRightObject));
        StartCoroutine(WarpAnimation(Vector3.zero, Vector3.left * 1500f, toLeftObject));
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Shifts each target by initWarp, records those positions, then moves them by warpDistance
    /// over 0.3 s with a cubic ease, and finally snaps them to the exact end.
    /// </summary>
    private IEnumerator WarpAnimation(Vector3 initWarp, Vector3 warpDistance, List<Transform> targetObjects)
    {
        List<Vector3> initPos = new List<Vector3>();
        float time = 0;
        Vector3 frameWarpDistance = Vector3.zero;

        for (int i = 0; i < targetObjects.Count; i++)
        {
            if (null == targetObjects[i])
            {
                // A placeholder keeps initPos indices matched to targetObjects, so null entries
                // can be skipped later.
                initPos.Add(Vector3.zero);
                continue;
            }
            targetObjects[i].localPosition += initWarp;
            initPos.Add(targetObjects[i].localPosition);
        }

        while (time < 0.3f)
        {
            time += Time.deltaTime;
            // The fraction is cubed. At time 0.15 it is 0.5³ = 0.125, so 187.5 of 1500 units are
            // covered, and most of the motion happens at the end.
            frameWarpDistance = Vector3.Lerp(Vector3.zero, warpDistance, time / 0.3f * (time / 0.3f) * (time / 0.3f));

            for (int i = 0; i < targetObjects.Count; i++)
            {
                if (null == targetObjects[i])
                {
                    continue;
                }
                targetObjects[i].localPosition = initPos[i] + frameWarpDistance;
            }
            yield return null;
        }

        for (int i = 0; i < targetObjects.Count; i++)
        {
            if (null == targetObjects[i])
            {
                continue;
            }
            // Sets the exact end position, whatever the frame timing was.
            targetObjects[i].localPosition = initPos[i] + warpDistance;
        }
    }

    #endregion
}
