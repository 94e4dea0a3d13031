/*
 * Moves an object back and forth along its local axes without end. After waitTime seconds, each
 * axis with a nonzero moveDistance component gets its own endless DOTween sequence that goes to
 * start plus offset and back. The axes run on their own, each with its own duration and ease, so
 * unequal speeds make the path drift out of phase.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;


public class LoopMoveXYZ : MonoBehaviour
{
    [Header("移动距离增量，正数向正向移动，负数则相反")]
    public Vector3 moveDistance;
    [Header("X移动速度")]
    public float speedTimeX;
    [Header("Y移动速度")]
    public float speedTimeY;
    [Header("Z移动速度")]
    public float speedTimeZ;
    [Header("延迟多少秒开始执行")]
    public float waitTime;
    [Header("每一次动画运行完后等待等待时间")]
    public float delayTime;
    [Header("x轴上的动画插值类型，相当于cocos的ActionEase")]
    public Ease easeX = Ease.Linear;
    [Header("y轴上的动画插值类型，相当于cocos的ActionEase")]
    public Ease easeY = Ease.Linear;
    [Header("z轴上的动画插值类型，相当于cocos的ActionEase")]
    public Ease easeZ = Ease.Linear;

    /// <summary>
    /// Captured once in Start; every leg tweens to these absolute values.
    /// </summary>
    private Vector3 startPosition;
    private Vector3 endPostion;

    private IEnumerator Start()
    {
        startPosition=this.transform.localPosition;
        endPostion=startPosition+moveDistance;
        // Both ends are fixed before the wait, so the tweens return to where the object was when
        // Start began, not where it is when the wait ends.
        yield return new WaitForSeconds(waitTime);
        //左移右移
        if(endPostion.x!=startPosition.x)
        {
            // Skipped when the x offset is zero; e.g. moveDistance (2,0,0) animates only x.
            Sequence se=DOTween.Sequence();
            se.SetLoops(-1);
            // Each leg waits delayTime before it moves, so one loop takes
            // 2*(delayTime+speedTimeX); e.g. delay 0.5 and speed 1 gives 3 seconds.
            se.Append(this.transform.DOLocalMoveX(endPostion.x,speedTimeX,false).SetEase(easeX).SetDelay(delayTime));
            se.Append(this.transform.DOLocalMoveX(startPosition.x,speedTimeX,false).SetEase(easeX).SetDelay(delayTime));
        }
        //上下移动
        if(endPostion.y!=startPosition.y)
        {
            Sequence se=DOTween.Sequence();
            se.SetLoops(-1);
            se.Append(this.transform.DOLocalMoveY(endPostion.y,speedTimeY,false).SetEase(easeY).SetDelay(delayTime));
            se.Append(this.transform.DOLocalMoveY(startPosition.y,speedTimeY,false).SetEase(easeY).SetDelay(delayTime));
        }
        //前后移动
        if(endPostion.z!=startPosition.z)
        {
            Sequence se=DOTween.Sequence();
            se.SetLoops(-1);
            se.Append(this.transform.DOLocalMoveZ(endPostion.z,speedTimeZ,false).SetEase(easeZ).SetDelay(delayTime));
            se.Append(this.transform.DOLocalMoveZ(startPosition.z,speedTimeZ,false).SetEase(easeZ).SetDelay(delayTime));
        }
    }
}
