// Stand-in for the AdMob plug-in (namespace admob): an ad service is not rebuilt here. It writes the
// requests it gets and shows nothing.
using UnityEngine;

namespace admob
{
	public enum AdSize { Banner }

	public enum AdPosition { TOP_CENTER }

	public class Admob
	{
		static Admob instance;

		public static Admob Instance()
		{
			return instance ?? (instance = new Admob());
		}

		public void initAdmob(string bannerID, string fullID)
		{
			Debug.Log("Admob: initialised with banner unit " + bannerID + " and interstitial unit " + fullID);
		}

		public void showBannerRelative(AdSize size, AdPosition position, int marginY, string instanceName)
		{
			Debug.Log("Admob: banner " + instanceName + " asked for, " + size + " at " + position + ", margin " + marginY + " (stand-in: nothing is shown)");
		}
	}
}
