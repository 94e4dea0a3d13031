/*
 * Slides the object to a touched position while any finger is down and back to its rest position
 * once all fingers lift, only while the game allows touch. Both targets are fixed in Start.
 * hasMoved makes each change of touch state start exactly one tween, which replaces any tween
 * still running.
 */
using UnityEngine;
using DG.Tweening;

/* 接受触碰方向移动的类,一定要结合LeanTouch */
public class TouchMove : MonoBehaviour
{

    [Header("移动距离增量，正数向正向移动，负数则相反")]
    public Vector3 moveDistance;
    [Header("移动速度")]
    public float speedTime;

    private Vector3 positionOnTouch;
    private Vector3 positionOnEndTouch;
    /// <summary>
    /// True from the first frame with a finger until the frame all fingers lift; it keeps Update
    /// from restarting the tween every frame.
    /// </summary>
    private bool hasMoved = false;

    private Tweener currentTweener;

    void Start()
    {
        positionOnEndTouch = this.transform.localPosition;
        positionOnTouch = positionOnEndTouch + moveDistance;
    }

    void Update()
    {
        // When touch is not allowed, state is left as is, so a release in that time is handled on
        // the first allowed frame with no fingers.
        if (TheGame.Instance.IsCanTouchWhenGamePlaying())
        {
            if (Lean.Touch.LeanTouch.Fingers.Count > 0)
            {
                if (!hasMoved)
                {
                    hasMoved = true;
                    this.moveOnTouch();
                }
            }
            else if (Lean.Touch.LeanTouch.Fingers.Count == 0)
            {
                if (hasMoved)
                {
                    this.moveOnEndTouch();
                    hasMoved = false;
                }
            }
        }

    }

    private void moveOnTouch()
    {
        // Killing the running tween first lets a quick release mid-move head back from the current
        // position.
        if (currentTweener != null)
        {
            currentTweener.Kill();
            currentTweener = null;
        }
        // Duration is always speedTime, so reversing from halfway covers half the distance in the
        // full time.
        currentTweener = this.transform.DOLocalMove(this.positionOnTouch, speedTime, false).SetEase(Ease.Linear);
    }
    private void moveOnEndTouch()
    {
        if (currentTweener != null)
        {
            currentTweener.Kill();
            currentTweener = null;
        }
        currentTweener = this.transform.DOLocalMove(this.positionOnEndTouch, speedTime, false).SetEase(Ease.Linear);
    }
}
