// Stand-in for the ad service's interstitial manager: there is no ad network here, so an
// interstitial that would show is logged instead.
using UnityEngine;

public class AdMobManager : MonoBehaviour
{
    public static AdMobManager _AdMobInstance;
    public int ReSetcount;

    /// <summary>
    /// One instance, kept across scene loads; a copy that a scene brings again removes itself.
    /// </summary>
    void Awake()
    {
        if (_AdMobInstance != null)
        {
            Destroy(gameObject);
            return;
        }
        _AdMobInstance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void showInterstitial()
    {
        // Owning NoAds stops every interstitial.
        if (PlayerPrefs.GetInt("NoAds") > 0)
            return;
        Debug.Log("ad: interstitial shows");
    }
}
