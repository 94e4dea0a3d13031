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

    private bool hasRotated = false;

    private Tweener currentTweener;

    void Start()
    {
        // The added angle is computed from the starting euler angles, but is then applied as a
        // relative rotation.
        angleOnTouch = this.transform.localEulerAngles + rotateAngels;
    }

    void Update()
    {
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
        // With LocalAxisAdd the full angleOnTouch, including the starting angles, is added on
        // touch.
        currentTweener = this.transform.DOLocalRotate(angleOnTouch, speedTime, RotateMode.LocalAxisAdd);
    }
    private void rotateOnEndTouch()
    {
        if (currentTweener != null)
        {
            currentTweener.Kill();
            currentTweener = null;
        }
        // Subtracts the same amount on release; a tween killed midway leaves its partial rotation
        // in place.
        currentTweener = this.transform.DOLocalRotate(-1.0f * angleOnTouch, speedTime, RotateMode.LocalAxisAdd);
    }
}
