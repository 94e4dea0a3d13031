using UnityEngine;
using DG.Tweening;

/// <summary>
/// Loops this object between its start local position and start plus moveDistance until Stop.
/// </summary>
public class LoopMove : MonoBehaviour
{
    [Header("移动距离增量，正数向正向移动，负数则相反")]
    public Vector3 moveDistance;
    [Header("移动速度")]
    public float speedTime;

    private Sequence mSequence;

    void Start()
    {
        Vector3 startPosition = this.transform.localPosition;
        mSequence = DOTween.Sequence();
        mSequence.SetLoops(-1);
        mSequence.Append(this.transform.DOLocalMove(startPosition + moveDistance, speedTime, false).SetEase(Ease.Linear));
        mSequence.Append(this.transform.DOLocalMove(startPosition, speedTime, false).SetEase(Ease.Linear));
    }

    public void Stop()
    {
        if (mSequence != null)
        {
            mSequence.Kill();
        }
    }
}
