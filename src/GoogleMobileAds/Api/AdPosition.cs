namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents a banner ad position.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Banner positioned at the top of the screen.
        /// </summary>
        Top = 0,

        /// <summary>
        /// Banner positioned at the bottom of the screen.
        /// </summary>
        Bottom = 1,

        /// <summary>
        /// Banner positioned at the top left corner of the screen.
        /// </summary>
        TopLeft = 2,

        /// <summary>
        /// Banner positioned at the top right corner of the screen.
        /// </summary>
        TopRight = 3,

        /// <summary>
        /// Banner positioned at the bottom left corner of the screen.
        /// </summary>
        BottomLeft = 4,

        /// <summary>
        /// Banner positioned at the bottom right corner of the screen.
        /// </summary>
        BottomRight = 5,

        /// <summary>
        /// Banner positioned in the center horizontally and vertically.
        /// </summary>
        Center = 6,
    };
}
