/*
 * Shows interstitial and rewarded ads through the ad SDK, and pays out the reward chosen by adtype
 * when a rewarded view succeeds. Start initializes the SDK and preloads ads. ShowAd and
 * ShowRewardAd each check that an ad is available, show a cross-promotion view first when it has
 * an image path, then show the ad. The rewarded path also hooks OnAdRewardSuccess, which routes
 * into RewardEvent.
 */
using System;
using Together;
using UnityEngine;
using UnityEngine.UI;

public class AdsController : MonoBehaviour
{
    [HideInInspector] public int adtype;
    [HideInInspector] public UI buttonui;

    private void Start()
    {
        TGSDK.Initialize("YOUR_TGSDK_APP_ID", "YOUR_TGSDK_CHANNEL_ID");
        TGSDK.PreloadAd();
    }
    /// <summary>
    /// Case 0 grants the run's gold a second time through GC: with gaingold 12, stored gold rises
    /// by 12 and gaingold becomes 24, and then the game-over text is refreshed and the button is
    /// disabled. Case 1 adds 50 gold through MainUIGC, removes the button and sets the preflist[5]
    /// flag that MainUIGC.RvButtonSet reads to hide it.
    /// </summary>
    private void RewardEvent(int type)
    {
        switch (type)
        {
            case 0:
                GC.gc.GainGoldMath(GC.gc.gaingold);
                GC.gc.OverUIWordSet();
                buttonui.isable = false;
                buttonui.mysprite.sprite = buttonui.spritelist[1];
                    break;
            case 1:
                MainUIGC.mgc.GoldMath(50);
                Destroy(buttonui.gameObject);
                PlayerPrefs.SetInt(MainUIGC.mgc.pc.preflist[5], 1);
                break;
            case 2:
                break;
        }
    }
    public void ShowAd()
    {

        string adPositionId = "YOUR_AD_POSITION_ID";
        if (TGSDK.CouldShowAd(adPositionId))
        {
            string cpImagePath = TGSDK.GetCPImagePath(adPositionId);

            if (cpImagePath != null)
            {
                TGSDK.ShowCPView(adPositionId);
                TGSDK.ReportCPClose(adPositionId);
            }
            TGSDK.ShowAd(adPositionId);
        }
    }
    public void ShowRewardAd()
    {

        string adPositionId = "YOUR_REWARD_AD_POSITION_ID";
        if (TGSDK.CouldShowAd(adPositionId))
        {
            string cpImagePath = TGSDK.GetCPImagePath(adPositionId);

            if (cpImagePath != null)
            {
                TGSDK.ShowCPView(adPositionId);
                TGSDK.ReportCPClose(adPositionId);
            }
            TGSDK.ShowAd(adPositionId);
            TGSDK.AdRewardSuccessCallback = OnAdRewardSuccess;
        }
    }

    public void OnAdRewardSuccess(string ret)
    {
        RewardEvent(adtype);
    }
}
