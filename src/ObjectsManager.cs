/*
 * Streams level pieces along x around the player. A child of this object is active only while its
 * x offset from the player lies between backDistanceToPlayer and frontDistanceToPlayer, and is
 * destroyed once it falls behind. Awake switches off children outside the window, and Update
 * switches them on as the player approaches.
 */
using UnityEngine;

public class ObjectsManager : MonoBehaviour {

    [Header("当玩家前方的物体距离玩家多远时开始激活")]
    public float frontDistanceToPlayer = 30.0f;

    [Header("当玩家后方的物体距离玩家多远时开始销毁")]
    public float backDistanceToPlayer = -15.0f;

    private Transform playerTransform;
    
    void Awake()
    {
        // An object tagged Player must exist when this Awake runs.
        playerTransform = GameObject.FindGameObjectWithTag(GameTags.Player).transform;

        int childCount = transform.childCount;
        GameObject tempChildObj = null;

        for (int i = childCount - 1; i > -1; i--)
        {
            tempChildObj = transform.GetChild(i).gameObject;

            // With the player at x = 10 and default bounds, a child at 35 (offset 25) stays
            // active, while children at 45 (offset 35) and -10 (offset -20) are switched off.
            if ((tempChildObj.transform.position.x - playerTransform.position.x) < frontDistanceToPlayer &&
                (tempChildObj.transform.position.x - playerTransform.position.x) > backDistanceToPlayer)
            {

            }
            else
            {
                tempChildObj.SetActive(false);
            }
        }
    }

    void Update()
    {
        GameObject tempChildObj = null;

        for (int i = (transform.childCount - 1) ; i > -1; i--)
        {
            tempChildObj = transform.GetChild(i).gameObject;

            // 前方物体激活
            if ((tempChildObj.transform.position.x - playerTransform.position.x) < frontDistanceToPlayer &&
                (tempChildObj.transform.position.x - playerTransform.position.x) > backDistanceToPlayer)
            {
                // Any child inside the window is switched back on, including one deactivated by
                // other code.
                if (!tempChildObj.activeSelf)
                {
                    tempChildObj.SetActive(true);
                }
            }
            else if ((tempChildObj.transform.position.x - playerTransform.position.x) < backDistanceToPlayer)  // 后方物体销毁
            {
                // A child at offset -20 is destroyed here. An offset exactly on a bound matches
                // neither branch and is left unchanged.
                Destroy( tempChildObj );
            }
        }
    }
}
