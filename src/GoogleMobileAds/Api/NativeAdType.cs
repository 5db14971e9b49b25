namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Represents the different types of native ads.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Indicates that the ad is a Custom Template Ad.
        /// Custom Template Ads are identified by a template ID, and their
        /// structure is defined outside of the admob front-end.
        /// Custom Template Ads are created by defining a collection of 
        /// text, image assets and click-handlers.
        /// </summary>
        CustomTemplate,
    }
}
