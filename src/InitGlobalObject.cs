/*
 * Sets the frame rate to 60 and makes sure one instance each of the localization, sound manager
 * and cross-platform prefabs survives scene loads, then asks TheGame for the banner ad.
 */
using UnityEngine;

public class InitGlobalObject : MonoBehaviour
{
    public GameObject CrossPlatformPrefab;
    public GameObject LeanLocalizationPrefab;
    public GameObject soundManagerPrefab;

    void Awake()
    {
        Application.targetFrameRate = 60;

        // The lookup uses the prefab's name and the new instance is renamed to match. Later scenes
        // holding this component therefore find the surviving copy instead of creating another.
        GameObject localization = GameObject.Find(LeanLocalizationPrefab.name);
        if (localization == null)
        {
            localization = Instantiate(LeanLocalizationPrefab, Vector3.zero, Quaternion.identity);
            localization.name = LeanLocalizationPrefab.name;
            DontDestroyOnLoad(localization);
        }

        GameObject soundManager = GameObject.Find(soundManagerPrefab.name);
        if (soundManager == null)
        {
            soundManager = Instantiate(soundManagerPrefab, Vector3.zero, Quaternion.identity);
            soundManager.name = soundManagerPrefab.name;
            DontDestroyOnLoad(soundManager);
        }

        GameObject crossPlatform = GameObject.Find(CrossPlatformPrefab.name);
        if (crossPlatform == null)
        {
            crossPlatform = Instantiate(CrossPlatformPrefab, Vector3.zero, Quaternion.identity);
            crossPlatform.name = CrossPlatformPrefab.name;
            DontDestroyOnLoad(crossPlatform);
        }
    }

    void Start()
    {
        // Runs through Invoke by method name, so ShowBannerAd must keep this name.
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
