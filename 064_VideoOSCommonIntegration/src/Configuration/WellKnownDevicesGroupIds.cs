using System;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Wellknow "flat" list of all device groups
    /// </summary>
    public static class WellKnownDevicesGroupIds
    {
        /// <summary>
        /// Wellknown id for "All cameras" Device Group
        /// </summary>
        public readonly static Guid AllCameras = new Guid("0E1B0AD3-F67C-4D5F-B792-4BD6C3CF52F8");

        /// <summary>
        /// Wellknown id for "All inputs" Device Group 
        /// </summary>
        public readonly static Guid AllInputs = new Guid("299A8967-CAED-4673-9E7A-A71879AB35FE");

        /// <summary>
        /// Wellknown id for "All microphones" Device Group
        /// </summary>
        public readonly static Guid AllMicrophones = new Guid("76D123CB-1E0E-4A2A-BDD5-E4B4B2894614");

        /// <summary>
        /// Wellknown id for "All outputs" Decice Group
        /// </summary>
        public readonly static Guid AllOutputs = new Guid("80D217D2-B379-4684-A172-EBDC32CD6611");

        /// <summary>
        /// Wellknown id for "All speakers" Decice Group
        /// </summary>
        public readonly static Guid AllSpeakers = new Guid("D92E5C68-F712-49D7-A99D-F88256645D5A");

        /// <summary>
        /// Wellknown id for "All metadata sources" Decice Group
        /// </summary>
        public readonly static Guid AllMetadata = new Guid("875B442C-9E07-4359-8A70-4B64F21E356E");
    }
}
