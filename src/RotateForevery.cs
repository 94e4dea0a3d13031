/*
 * After waitTime seconds, spins the object without end, adding angles to its local rotation every
 * speedTime seconds at constant speed; e.g. (0,360,0) over 2 seconds turns a full circle every 2
 * seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/* 自转脚本 */
public class RotateForevery : MonoBehaviour
{
    [Header("旋转角度")]
    public Vector3 angles;
    [Header("旋转Angles度需要的时间")]
    public float speedTime;
    [Header("延迟多少秒开始执行")]
    public float waitTime;
    private IEnumerator Start()
    {
        yield return new WaitForSeconds(waitTime);
        Sequence se = DOTween.Sequence();
        se.SetLoops(-1);
        se.Append(this.transform.DOLocalRotate(angles, speedTime, RotateMode.LocalAxisAdd).SetEase(Ease.Linear));
    }

}
