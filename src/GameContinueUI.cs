/*
 * Lays out the continue screen's two options: paying with coins or watching a rewarded video. When
 * only one option is usable, the other is hidden, the remaining one is centred and the tip moves
 * from y 250 to 144. When both or neither are usable, both stay and the tip stays at 250. The tip
 * is hidden once KeyHasContinueGame holds a nonzero value.
 */
using UnityEngine;
using TMPro;

public class GameContinueUI : MonoBehaviour
{
    public GameObject coinImage;
    public GameObject videoImage;

    public GameObject continueTip;

    void Start()
    {
        if (coinImage && videoImage)
        {
            int coinCounts = GamePlayerPrefs.GetInt(GameData.KeyCoinCount, 0);

            continueTip.transform.localPosition = new Vector3(-41, 250, 0);

            if (CrossPlatform.Instance.HasRewardAD() && coinCounts < GameData.ContinuePlayCoins)
            {
                coinImage.SetActive(false);
                videoImage.transform.localPosition = Vector3.zero;

                continueTip.transform.localPosition = new Vector3(-41, 144, 0);
            }
            else if (!CrossPlatform.Instance.HasRewardAD() && coinCounts >= GameData.ContinuePlayCoins)
            {
                videoImage.SetActive(false);
                coinImage.transform.localPosition = Vector3.zero;

                continueTip.transform.localPosition = new Vector3(-41, 144, 0);
            }

            if (GamePlayerPrefs.GetInt(GameData.KeyHasContinueGame, 0) != 0)
            {
                continueTip.SetActive(false);
            }
        }
    }
}
