using System;

namespace VideoOS.Platform.DriverFramework.Definitions
{
	/// <summary>
	/// Specifies characteristics for the different type of data
	/// </summary>
	public static class MetadataType
	{
        /// <summary>
        /// ID of metadata containing bounding boxes
        /// </summary>
		public static readonly Guid BoundingBoxTypeId = new Guid("8bea15bb-2eb6-4bc3-bdda-d1773374abad");

        /// <summary>
        /// ID for bounding box display name
        /// </summary>
		public static readonly Guid BoundingBoxDisplayId = new Guid("aa02034c-132b-421d-a62e-f3c05808a417");

        /// <summary>
        /// Id of metadata containing GPS data
        /// </summary>
        public static readonly Guid GpsTypeId = new Guid("E634BF72-94F0-497B-A63D-9363AAD3CAB7");

        /// <summary>
        /// ID for GPS display name
        /// </summary>
        public static readonly Guid GpsDisplayId = new Guid("2DD43C94-372C-49C6-B834-15A4AC723C6C");
    }
}
