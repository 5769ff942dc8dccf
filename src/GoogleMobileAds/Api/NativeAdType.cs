namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Native ad types supported.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// Custom template type, created and displayed in Unity code with the 
        /// associated CustomNativeTemplateClient instance.
        /// </summary>
        CustomTemplate
    }
}
