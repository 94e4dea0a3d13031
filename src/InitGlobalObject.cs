using UnityEngine;

public class InitGlobalObject : MonoBehaviour
{
    public GameObject CrossPlatformPrefab;
    public GameObject LeanLocalizationPrefab;
    public GameObject soundManagerPrefab;

    void Awake()
    {
        Application.targetFrameRate = 60;

        // The name lookup finds the copy kept from an earlier scene, so each service exists only
        // once across scene loads.
        GameObject temp = GameObject.Find(LeanLocalizationPrefab.name);
        if (temp == null)
        {
            temp = Instantiate(LeanLocalizationPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            temp.name = LeanLocalizationPrefab.name;
            DontDestroyOnLoad(temp);
        }

        GameObject temp1 = GameObject.Find(soundManagerPrefab.name);
        if (temp1 == null)
        {
            temp1 = Instantiate(soundManagerPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            temp1.name = soundManagerPrefab.name;
            DontDestroyOnLoad(temp1);
        }

        GameObject temp2 = GameObject.Find(CrossPlatformPrefab.name);
        if (temp2 == null)
        {
            temp2 = Instantiate(CrossPlatformPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            temp2.name = CrossPlatformPrefab.name;
            DontDestroyOnLoad(temp2);
        }
    }

    void Start()
    {
        // Deferred so the banner call runs after every Awake, including the services created here.
        this.Invoke( "ShowBannerAd", 0 );
    }

    private void ShowBannerAd()
    {
        TheGame.Instance.ShowBannerAd( true );
    }

    private void HideBannerAd()
    {
        TheGame.Instance.HideBannerAd();
    }

}
