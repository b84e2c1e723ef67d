/*
 * Gender values with Unknown at 0, Male at 1 and Female at 2.
 */
namespace GoogleMobileAds.Api
{
	public enum Gender
	{
		Unknown,
		Male = 1,
		Female = 2
	}
}
