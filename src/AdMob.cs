/*
 * Shows a smart banner ad at the bottom of the screen when the component starts, then hides and
 * destroys it again if a saved "removeads" flag is true. RequestBanner picks which unit id to load
 * from isTest. Remove can also be called from outside, but it needs bannerView to have been
 * created in Start first.
 */
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

//広告表示用コンポーネント
public class AdMob : MonoBehaviour
{
    RectTransform rectTransform;
    [SerializeField] bool isTest;
    [System.NonSerialized] public BannerView bannerView;
    [SerializeField] Purchasing purchasing;
    public bool isRemoveAds;
    
    void Start()
    {
        rectTransform = GetComponent<RectTransform>();
        string adUnitId = "YOUR_ADMOB_BANNER_UNIT_ID";
        RequestBanner(adUnitId);
        // The Exists check comes first so that Load is only attempted on a key that is present.
        // The Load key also appends GameDataManager.PASSWORD_TAG.
        if (ES2.Exists(GameDataManager.FILE_NAME + "?tag=" + "removeads"))
        {
            if (ES2.Load<bool>(GameDataManager.FILE_NAME + "?tag=" + "removeads" + GameDataManager.PASSWORD_TAG))
            {
                Remove();
            }
        }
    }

    void RequestBanner(string adUnitId)
    {
        if (isTest)
        {
            // The test banner shows the sample test unit in place of the real one.
            bannerView = new BannerView("ca-app-pub-3940256099942544/6300978111", AdSize.SmartBanner, AdPosition.Bottom);
            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);
        }
        else
        {
            bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
            AdRequest request = new AdRequest.Builder().Build();
            bannerView.LoadAd(request);
        }
    }

    /// <summary>
    /// Hides the banner before destroying it. If this is called before Start has run, bannerView is
    /// still null.
    /// </summary>
    public void Remove()
    {
        bannerView.Hide();
        bannerView.Destroy();
    }
}
