/*
 * Initialises AdMob when the scene starts and shows a standard banner centred at the top of the
 * screen.
 */
using UnityEngine;
using admob;

public class AdsManager : MonoBehaviour {

	void Start()
	{
		admob.Admob.Instance().initAdmob("YOUR_BANNER_AD_UNIT_ID", "YOUR_INTERSTITIAL_AD_UNIT_ID");

		admob.Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 0, "defaultBanner");
	}
	private void Update()
	{
		
	}
}
