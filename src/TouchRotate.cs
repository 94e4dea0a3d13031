/*
 * Rotates the object by rotateAngels while any finger is down and back to its rest angle once
 * every finger lifts, only while the game allows touch. As in TouchMove, a flag ensures each press
 * and release starts one tween, which replaces the running one and heads for absolute angles
 * captured in Start.
 */
using UnityEngine;
using DG.Tweening;

/* 挂载到要触碰开始和结束的旋转物体上，建议搭配DOtweener插件使用 */
public class TouchRotate : MonoBehaviour
{
    [Header("旋转增量，正数向正向旋转，负数则相反")]
    public Vector3 rotateAngels;
    [Header("旋转速度")]
    public float speedTime;

    private Vector3 angleOnTouch;
    private Vector3 angleOnEndTouch;

    /// <summary>
    /// Set on the first frame with a finger and cleared when all fingers lift, so Update does not
    /// restart the turn every frame.
    /// </summary>
    private bool hasRotated = false;

    private Tweener currentTweener;

    void Start()
    {
        // Rest and touched angles are fixed at Start, so each tween turns to an absolute angle
        // regardless of where a killed tween left off.
        angleOnEndTouch = this.transform.localEulerAngles;
        angleOnTouch = angleOnEndTouch + rotateAngels;
    }

    void Update()
    {
        // When touch is not allowed, the flag is kept, so a release in that time is handled on the
        // first allowed frame.
        if (TheGame.Instance.IsCanTouchWhenGamePlaying())
        {
            if (Lean.Touch.LeanTouch.Fingers.Count > 0)
            {
                if (!hasRotated)
                {
                    hasRotated = true;
                    this.rotateOnTouch();
                }
            }
            else if (Lean.Touch.LeanTouch.Fingers.Count == 0)
            {
                if (hasRotated)
                {
                    this.rotateOnEndTouch();
                    hasRotated = false;
                }
            }
        }
    }

    private void rotateOnTouch()
    {
        if (currentTweener != null)
        {
            currentTweener.Kill();
            currentTweener = null;
        }
        // No ease or rotate mode is set, so DOTween's defaults apply, unlike the linear ease in
        // TouchMove.
        currentTweener = this.transform.DOLocalRotate(angleOnTouch, speedTime);
    }
    private void rotateOnEndTouch()
    {
        // Killing first lets a release mid-turn head back from the current angle.
        if (currentTweener != null)
        {
            currentTweener.Kill();
            currentTweener = null;
        }
        currentTweener = this.transform.DOLocalRotate(angleOnEndTouch, speedTime);
    }
}
