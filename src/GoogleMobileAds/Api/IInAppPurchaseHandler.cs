/*
 * App-side purchase contract: supplies an Android public key, validates SKUs and receives finished
 * purchases.
 */
namespace GoogleMobileAds.Api
{
	public interface IInAppPurchaseHandler
	{
		string AndroidPublicKey
		{
			get;
		}

		void OnInAppPurchaseFinished(IInAppPurchaseResult result);

		bool IsValidPurchase(string sku);
	}
}
