using System.Diagnostics.CodeAnalysis;

namespace VideoOS.MetadataSearch.Common
{
    /// <summary>
    /// Contains a list of metadata properties that are available to search
    /// </summary>
    [ExcludeFromCodeCoverage]
    public static class Properties
    {
        /// <summary>
        /// Vehicle class
        /// </summary>
        public const string Class = nameof(Class);
        /// <summary>
        /// Latitude value
        /// </summary>
        public const string Latitude = nameof(Latitude);
        /// <summary>
        /// Longitude value
        /// </summary>
        public const string Longitude = nameof(Longitude);
        /// <summary>
        /// Vehicle color
        /// </summary>
        public const string VehicleColor = nameof(VehicleColor);

        /// <summary>
        /// Color space
        /// </summary>
        public const string Colorspace = nameof(Colorspace);

        /// <summary>
        /// The height in metadata
        /// </summary>
        public const string Height = nameof(Height);
        /// <summary>
        /// The height in onvif
        /// </summary>
        public const string HeightOnvif = nameof(HeightOnvif);
        /// <summary>
        /// The age in metadata
        /// </summary>
        public const string Age = nameof(Age);
        /// <summary>
        /// The age in onvif
        /// </summary>
        public const string AgeOnvif = nameof(AgeOnvif);
    }
}
