using UnityEngine;
//You must manually attach cross-platform ad banner to scene
//This scripts remove banner corner and adapt content for banner height
//Apply for portrait screen mode right now
public class AdaptToBanner : MonoBehaviour
{
    public int defaultOffset = 40;
    public int relativeScreenHeight = 800;

    void Start()
    {
        int height = 0;
        try
        {
            // A temporary banner is created only to read its height, then destroyed.
            GoogleMobileAds.Api.BannerView bannerView = new GoogleMobileAds.Api.BannerView("", GoogleMobileAds.Api.AdSize.SmartBanner, GoogleMobileAds.Api.AdPosition.Bottom);
            int height1 = (int)bannerView.GetHeightInPixels();
            bannerView.Destroy();
            print("Empty Smartbanner height: " + height1);
            // Converts pixels to reference units; 100 px on a 1600 px screen with reference 800
            // gives 50.
            height = (int)(height1 * ((float)relativeScreenHeight / Screen.height));
            print("Empty Smartbanner relative height: " + height);
        }
        catch (System.Exception)
        {
        }
        // If measuring threw or returned zero, defaultOffset is used.
        if (height == 0) height = defaultOffset;

        var r = GetComponent<RectTransform>();
        // Raises the bottom edge so the content sits above the banner.
        r.offsetMin = new Vector2(r.offsetMin.x, r.offsetMin.y + height); //shift bottom border to height
    }

    void Update()
    {

    }
}
