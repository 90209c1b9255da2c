/*
 * Loads and shows full-screen and rewarded video ads through the ByteDance Union SDK, and runs
 * registered reward actions when a rewarded video finishes. Start requests permissions, creates
 * the ad native object and builds one slot for each ad type. The two Show methods only request a
 * load, and the ad is shown in the matching load callback. The component passes itself as the
 * listener for both loads and for rewarded-ad interaction, so its OnVideoComplete fires the shared
 * rewardEvent that callers fill through AddRewardAction.
 */
using UnityEngine;
using UnityEngine.Events;
using ByteDance.Union;

public class ADControl : MonoBehaviour, IFullScreenVideoAdListener, IRewardVideoAdListener, IRewardAdInteractionListener
{
	// Use this for initialization
	void Start()
	{
        SDK.RequestPermissionIfNecessary();
        // adNative stays null until Start runs, so both Show methods do nothing if called before
        // then.
        adNative = SDK.CreateAdNative();
        fullScreenVideoAdSlot = new AdSlot.Builder()
                .SetCodeId("FULLSCREEN_VIDEO_CODE_ID")
                .SetImageAcceptedSize(Screen.width, Screen.height)
                .SetSupportDeepLink(true)
                .SetOrientation(AdOrientation.Vertical)
                .Build();
        rewardVideoAdSlot= new AdSlot.Builder()
        .SetCodeId("REWARD_VIDEO_CODE_ID")
        .SetImageAcceptedSize(Screen.width, Screen.height)
        .SetSupportDeepLink(true)
        .SetOrientation(AdOrientation.Vertical)
        .Build();
    }

	// Update is called once per frame
	void Update()
	{

	}


    public void OnError(int code, string message)
    {

    }

    public void OnFullScreenVideoAdLoad(FullScreenVideoAd ad)
    {
        ad.ShowFullScreenVideoAd();
    }

    public void OnFullScreenVideoCached()
    {

    }

    public void OnExpressFullScreenVideoAdLoad(ExpressFullScreenVideoAd ad)
    {

    }

    public void OnRewardVideoAdLoad(RewardVideoAd ad)
    {
        // The interaction listener is attached before showing so that OnVideoComplete on this
        // component receives the end of the video.
        ad.SetRewardAdInteractionListener(this);
        ad.ShowRewardVideoAd();
    }



    public void OnRewardVideoCached()
    {

    }

 


    public void OnExpressRewardVideoAdLoad(ExpressRewardVideoAd ad)
    {
        
    }

    #region IRewardAdInteractionListener
    public void OnAdShow()
    {
       
    }

    public void OnAdVideoBarClick()
    {
    
    }

    public void OnAdClose()
    {
     
    }

    public void OnVideoComplete()
    {
      // Reward actions run here, when playback completes, while OnRewardVerify has an empty body.
      if (rewardEvent != null)
        {
            rewardEvent.Invoke();
        }
       
    }

    public void OnVideoError()
    {
        
    }

    public void OnRewardVerify(bool rewardVerify, int rewardAmount, string rewardName)
    {
        
    }
    #endregion

    public void ShowFullScreenVideoAd()
	{
	    
        //普通模式下的加载
        if (adNative != null)
        {
            adNative.LoadFullScreenVideoAd(fullScreenVideoAdSlot, this);
        }
    }


    public void ShowRewardVideoAd()
    {
        if (adNative != null)
        {
            adNative.LoadRewardVideoAd(rewardVideoAdSlot, this);
        }
    }

    public void AddRewardAction(UnityAction rewardAction)
    {
        if (rewardEvent != null)
        {
            rewardEvent.AddListener(rewardAction);
        }
    }


    /// <summary>
    /// Created at declaration and never reassigned in this class, so the null checks on it always
    /// pass.
    /// </summary>
    private UnityEvent rewardEvent = new UnityEvent();
    //广告监听
    AdNative adNative;

    //广告位请求配置信息
    AdSlot fullScreenVideoAdSlot;

    //广告位请求配置信息
    AdSlot rewardVideoAdSlot;
}
