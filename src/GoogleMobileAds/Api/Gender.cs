namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Gender values to be used in an AdRequest.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Value is not specified.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Value is male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Value is female.
        /// </summary>
        Female = 2,
    };
}
