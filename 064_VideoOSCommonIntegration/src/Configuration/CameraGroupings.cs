using System;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Hack to extract camera configuration without using the generic DevicesGroup.
    /// </summary>
    public static  class CameraGroupings
    {
        /// <summary>
        /// SingleCameraGroup
        /// </summary>
        public readonly static Guid SingleCameraGroup = new Guid("5AE874DE-2E4E-469E-B55C-8D2EF5F7D844");
        /// <summary>
        /// SingleCamera
        /// </summary>
        public readonly static Guid SingleCamera = new Guid("D6502C98-1DF0-4503-952E-BAC4DC0536F4");
    }
}
