namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Indicates the passed in gender value of the user.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Indicates that the user gender is unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// Indicates that the user is male.
        /// </summary>
        Male,

        /// <summary>
        /// Indicates that the user is female.
        /// </summary>
        Female
    }
}
