// Stand-in for the ads SDK's types, which the ad client interfaces name as parameters only.
namespace GoogleMobileAds.Api
{
	/// <summary>
	/// What an ad load asks for; empty here.
	/// </summary>
	public class AdRequest
	{
	}

	/// <summary>
	/// A banner's size; empty here.
	/// </summary>
	public class AdSize
	{
	}
}
