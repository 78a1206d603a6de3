// Stand-ins of the AdColony and AdMobUniversal ad plug-ins: no ad is ever available or ready, and requests are never answered.
using System;

public static class AdColony
{
	public delegate void V4VCResultDelegate(bool success, string name, int amount);

	public static V4VCResultDelegate OnV4VCResult;

	public static void Configure(string appVersion, string appId, params string[] zoneIds)
	{
	}

	public static bool IsV4VCAvailable(string zoneId)
	{
		return false;
	}

	public static bool ShowV4VC(bool popup, string zoneId)
	{
		return false;
	}
}

public static class AdMobUniversal
{
	public static event Action InterstitialClosedEvent;
	public static event Action<string> InterstitialReceiveFailedEvent;

	public static void Init(string publisherId)
	{
	}

	public static void RequestInterstitial(string adUnitId)
	{
	}

	public static bool IsInterstitialReady()
	{
		return false;
	}

	public static void ShowInterstitial()
	{
	}
}
