using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

/// <summary>
/// Flies copies of a coin from here to the coin counter, one after another, then hides itself.
/// </summary>
public class CoinsFlyEffect : MonoBehaviour
{
    public GameObject flyCoin;
    [Header("每个金币飞行时间")]
    public float flyTime = 0.05f;

    public UnityEvent OnUpdateCoinText = new UnityEvent();

    public void handleAnimal(int coins, Vector3 target)
    {
        Sequence seq = DOTween.Sequence();
        for (int i = 0; i < coins; i++)
        {
            GameObject coin = Instantiate(flyCoin, transform);
            coin.transform.position = transform.position;
            seq.Append(coin.transform.DOMove(target, flyTime).SetEase(Ease.Linear));
            seq.AppendCallback(() =>
            {
                Destroy(coin);
                OnUpdateCoinText.Invoke();
            });
        }
        seq.AppendCallback(() => gameObject.SetActive(false));
    }
}
