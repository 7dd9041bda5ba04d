// Stand-in for the ad service: no ad network. Each call prints the ad it would show and tells the
// caller at once that the ad closed, with nothing to report (0).
using UnityEngine;

public class AlphaAdManager : MonoBehaviour
{
	public delegate void OnBannerClose(int iPopupIdx);

	public void ShowStartAd(OnBannerClose callback)
	{
		Show("start ad", callback);
	}

	public void ShowListBanner(OnBannerClose callback)
	{
		Show("list banner", callback);
	}

	public void ShowListAd(OnBannerClose callback)
	{
		Show("list ad", callback);
	}

	void Show(string szAd, OnBannerClose callback)
	{
		Debug.Log("Ad: " + szAd);
		if (callback != null) {
			callback(0);
		}
	}
}
