/*
 * Internal callbacks for an ad's lifecycle, from load or load failure through close and leaving.
 */
namespace GoogleMobileAds.Common
{
	internal interface IAdListener
	{
		void FireAdLoaded();

		void FireAdFailedToLoad(string message);

		void FireAdOpened();

		void FireAdClosing();

		void FireAdClosed();

		void FireAdLeftApplication();
	}
}
