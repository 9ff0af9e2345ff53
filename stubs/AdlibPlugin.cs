// Stand-in for the Adlib ad plug-in (an ad service): no ad is shown; each call prints one line with
// its name and arguments.
using System;

public static class AdlibPlugin
{
	public enum BannerSize
	{
		Banner
	}

	public enum RewardLinkAlign
	{
		LeftBottom, RightBottom
	}

	public enum PopButton
	{
		White
	}

	public enum PopAlign
	{
		Bottom
	}

	static void Print(string call, params object[] args)
	{
		Console.WriteLine("Adlib " + call + "(" + string.Join(", ", args) + ")");
	}

	public static void ShowBanner(BannerSize size, bool option1, bool option2)
	{
		Print("ShowBanner", size, option1, option2);
	}

	public static void HideBanner()
	{
		Print("HideBanner");
	}

	public static void ShowRewardLink(string id, RewardLinkAlign align, int x, int y)
	{
		Print("ShowRewardLink", id, align, x, y);
	}

	public static void HideRewardLink()
	{
		Print("HideRewardLink");
	}

	public static void LoadInterstitialAd()
	{
		Print("LoadInterstitialAd");
	}

	public static void ShowPopBanner(string color, PopButton button, bool option1, bool option2, PopAlign align, int padding)
	{
		Print("ShowPopBanner", color, button, option1, option2, align, padding);
	}

	public static void StopAds()
	{
		Print("StopAds");
	}

	public static void RestartAds()
	{
		Print("RestartAds");
	}
}
