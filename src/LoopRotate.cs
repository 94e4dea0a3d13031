/*
 * After delayTime seconds, rotates the object without end: first by backAngles, then by
 * startAngles, each added to the current local rotation over speedTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class LoopRotate : MonoBehaviour
{
    [Header("开始的旋转过程需要的角度")]
    public Vector3 startAngles;
    [Header("回转的旋转过程需要的角度")]
    public Vector3 backAngles;
    [Header("旋转速度")]
    public float speedTime;
    [Header("延迟多少秒开始执行")]
    public float delayTime;
    [Header("动画插值类型，相当于cocos的ActionEase")]
    public Ease ease = Ease.Linear;

    private IEnumerator Start()
    {
        yield return new WaitForSeconds(delayTime);
        Sequence se = DOTween.Sequence();
        se.SetLoops(-1);
        // LocalAxisAdd makes both angles relative, so the object comes back to its start only when
        // they cancel, e.g. (0,0,30) then (0,0,-30).
        se.Append(this.transform.DOLocalRotate(backAngles, speedTime, RotateMode.LocalAxisAdd).SetEase(ease));
        se.Append(this.transform.DOLocalRotate(startAngles, speedTime, RotateMode.LocalAxisAdd).SetEase(ease));
    }
}
