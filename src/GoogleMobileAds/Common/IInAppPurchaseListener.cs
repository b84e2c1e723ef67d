/*
 * Internal purchase events: reports finished results and asks whether a SKU is valid.
 */
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
	internal interface IInAppPurchaseListener
	{
		void FireOnInAppPurchaseFinished(IInAppPurchaseResult result);

		bool FireIsValidPurchase(string sku);
	}
}
