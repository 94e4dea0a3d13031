/*
 * Spawns random prefabs as children that slide along local z by carMoveDistance over carSpeedTime,
 * and destroys any child that reaches that distance. Start pre-fills the lane with evenly spaced
 * objects. New ones appear every waitTime seconds only while the game is playing, and cleanup runs
 * every frame whatever the state.
 */
using UnityEngine;
using DG.Tweening;

public class ObjectsSpawn : MonoBehaviour
{
    [Header("间隔多少秒发射一个物体")]
    public float waitTime;
    private float passTime = 0;
    [Header("该物体发射器能够发射的物体类型")]
    public GameObject[] carPrefabs;
    [Header("每种动物对应的动画播放速度,注意一定要和发射物体类型数组一样长")]
    public float[] animalAnimationSpeeds;
    [Header("物体移动距离")]
    public float carMoveDistance = 100;
    [Header("物体移动速度")]
    public float carSpeedTime = 1;

    void Start()
    {
        // The gap is the distance covered in one spawn interval; e.g. distance 100, time 2 and
        // wait 0.5 give a gap of 25 and RoundToInt(100/25) = 4 objects at z 0, 25, 50 and 75.
        float firstMarginInstanceLength = ((carMoveDistance) / carSpeedTime) * waitTime;
        int firstNumber = Mathf.RoundToInt(carMoveDistance / firstMarginInstanceLength);
        int index = 0;
        for (int i = 0; i < firstNumber; i++)
        {
            index = Random.Range(0, carPrefabs.Length);
            Vector3 pos = new Vector3(0, 0, firstMarginInstanceLength * i);
            CreateOneObject(index, pos, Quaternion.identity);
        }
    }

    void Update()
    {
        if (TheGame.Instance.CurrentStatus == TheGame.GameStatus.GamePlaying)
        {
            if (passTime >= waitTime)
            {
                // Reset to 0 rather than reduced by waitTime, so leftover time from that frame is
                // dropped.
                passTime = 0;
                int index = Random.Range(0, carPrefabs.Length);
                CreateOneObject(index, Vector3.zero, Quaternion.identity);

            }
            else
            {
                passTime = passTime + Time.deltaTime;
            }
        }
        for (int i = this.transform.childCount - 1; i > -1; i--)
        {
            Transform t = this.transform.GetChild(i);

            if (t.localPosition.z >= carMoveDistance)
            {
                // Tweens on the transform are killed before Destroy so none keeps driving a
                // destroyed object.
                t.DOKill();
                Destroy(t.gameObject);
            }
        }

    }

    private GameObject CreateOneObject(int index, Vector3 pos, Quaternion rotate)
    {
        GameObject car = Instantiate(carPrefabs[index], transform);
        car.transform.localPosition = pos;
        car.transform.localRotation = rotate;
        // When speeds are given, they are indexed like carPrefabs, and each prefab needs an
        // AnimationSpeedSetting.
        if (animalAnimationSpeeds.Length > 0)
        {
            car.GetComponent<AnimationSpeedSetting>().AnimationSpeed = animalAnimationSpeeds[index];
        }
        Sequence se = DOTween.Sequence();
        // Targets its own start z plus carMoveDistance, so a pre-filled object starting at 25
        // heads for 125 but is removed on reaching 100.
        se.Append(car.transform.DOLocalMoveZ(car.transform.localPosition.z + carMoveDistance, carSpeedTime, false).SetEase(Ease.Linear));
        return car;
    }
}
