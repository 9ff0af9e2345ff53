/*
 * Drives the Android ad plugin from game events. Awake publishes the instance through a static
 * property, and Start puts up the bottom banner and three reward links. Other scripts call the
 * public methods to hide these for play, reshow the links lower on the result view, load an
 * interstitial or show a pop banner. Every plugin call is skipped off Android, while the page link
 * opens on any platform. The pause callback stops the ads and restarts them on resume, and
 * quitting stops them.
 */
using UnityEngine;

public class ADManager : MonoBehaviour 
{
	// Ad Manager Class
	static ADManager _instance;
	
	public static ADManager instance
	{
		get
		{
			return _instance;
		}
	}
	
	void Awake()
	{
		// Each Awake overwrites the static field, so other scripts reach the most recently woken
		// ADManager.
		_instance = this;
	}
	
	// Use this for initialization
	void Start () 
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			// 1. 하단 배너 (320 X 50)
			AdlibPlugin.ShowBanner(AdlibPlugin.BannerSize.Banner, true, true);
			
			// 3. 하단 비디오링크 (전면)
			AdlibPlugin.ShowRewardLink("ADLIB_REWARD_LINK_ID_1", AdlibPlugin.RewardLinkAlign.LeftBottom, 70, 155);
			
			// 4. 하단 비디오링크 (우측) - 카테고리 아이콘 광고
			AdlibPlugin.ShowRewardLink("ADLIB_REWARD_LINK_ID_2", AdlibPlugin.RewardLinkAlign.LeftBottom, 150, 155);
			// These three links share y 155; ResultViewRewardLink shows the same ids at y 75.
			AdlibPlugin.ShowRewardLink("ADLIB_REWARD_LINK_ID_3", AdlibPlugin.RewardLinkAlign.RightBottom, 70, 155);
		}
	}
	
	public void ViewTopBanner()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			// 하단 배너 (320 X 50)
			AdlibPlugin.HideBanner();
			AdlibPlugin.ShowBanner(AdlibPlugin.BannerSize.Banner, true, true);
		}
	}

	public void StartGame()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			AdlibPlugin.HideBanner();
			AdlibPlugin.HideRewardLink();
		}
	}

	public void ViewAllScreenADBanner()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			AdlibPlugin.LoadInterstitialAd();
		}
	}

	public void ResultViewRewardLink()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			AdlibPlugin.ShowRewardLink("ADLIB_REWARD_LINK_ID_1", AdlibPlugin.RewardLinkAlign.LeftBottom, 70, 75);
			AdlibPlugin.ShowRewardLink("ADLIB_REWARD_LINK_ID_2", AdlibPlugin.RewardLinkAlign.LeftBottom, 150, 75);
			AdlibPlugin.ShowRewardLink("ADLIB_REWARD_LINK_ID_3", AdlibPlugin.RewardLinkAlign.RightBottom, 70, 75);
		}
	}

	public void GoToFacebook()
	{
		// Opens a fixed page on every platform, with no Android check.
		Application.OpenURL("https://www.facebook.com/SampleStudio.Page");
	}
	
	public void ViewPopBanner()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			AdlibPlugin.ShowPopBanner("#ff444444", AdlibPlugin.PopButton.White, true, false, AdlibPlugin.PopAlign.Bottom, 60);
		}
	}

	void OnApplicationPause(bool pause)
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			if(pause)
			{
				// Stopped on pause and restarted on resume, so ads pause with the app.
				AdlibPlugin.StopAds();
			}
			else
			{
				AdlibPlugin.RestartAds();
			}
		}
	}
	
	void OnApplicationQuit()
	{
		if(Application.platform == RuntimePlatform.Android)
		{
			AdlibPlugin.StopAds();
		}
	}
}
