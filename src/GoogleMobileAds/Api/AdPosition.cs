/*
 * Six screen anchors used for banner placement, numbered from 0 in declared order.
 */
namespace GoogleMobileAds.Api
{
	public enum AdPosition
	{
		Top,
		Bottom,
		TopLeft,
		TopRight,
		BottomLeft,
		BottomRight
	}
}
