// Stand-in for the ad network: prints where an ad would show.
using UnityEngine;

public class AdsController : MonoBehaviour
{
    private static AdsController instance;

    void Awake()
    {
        instance = this;
    }

    public void ShowInterstitial()
    {
        Debug.Log("ad: an interstitial would show");
    }

    public static AdsController Instance
    {
        get
        {
            return instance;
        }
    }
}
