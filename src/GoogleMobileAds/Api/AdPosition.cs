/*
 * Six screen anchors for an ad, with implicit values 0 to 5 in declaration order.
 */
namespace GoogleMobileAds.Api
{
    using UnityEngine;

    // Ad position.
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
