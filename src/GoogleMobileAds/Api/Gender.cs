namespace GoogleMobileAds.Api
{
    // Gender supplied in the ad request.
    // https://developers.google.com/mobile-ads-sdk/reference/csharp/enum/Gender
    public enum Gender
    {
        /// <summary>
        /// Unknown is 0, the value a default Gender holds.
        /// </summary>
        Unknown,
        Male,
        Female
    }

}
