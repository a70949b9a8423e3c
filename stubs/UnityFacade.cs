// Stand-in for the ad and platform bridge: no ads are shown; each call prints what an ad would show.
using UnityEngine;

public class UnityFacade
{
	public enum BannerPos
	{
		Middle_Top,
		Middle_Bottom
	}

	private static UnityFacade facade;

	/// Where the banner shows, or null when hidden.
	internal string banner;

	public static UnityFacade instance()
	{
		if (null == facade)
		{
			facade = new UnityFacade();
		}
		return facade;
	}

	public void showBanner(BannerPos pos)
	{
		banner = pos.ToString();
		System.Console.WriteLine("[ad] banner at " + banner);
	}

	public void hideBanner()
	{
		banner = null;
		System.Console.WriteLine("[ad] banner hidden");
	}

	public void showInterstitial()
	{
		System.Console.WriteLine("[ad] interstitial");
	}

	public void quit()
	{
		Application.Quit();
	}

	public string getMoreUrl()
	{
		return "https://play.google.com/store/apps/developer?id=com.example";
	}
}
