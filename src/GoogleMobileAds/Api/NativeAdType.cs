namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad types.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom template ad
        /// </summary>
        CustomTemplate = 0,
    }
}
