using System;
using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries.AccessControl
{
    /// <summary>
    /// AccessControlDoor
    /// </summary>
    public class AccessControlDoor
    {
        /// <summary>
        /// AccessControlDoor Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// AccessControlSystem Id
        /// </summary>
        public Guid AccessControlSystemId { get; set; }

        /// <summary>
        /// AccessControlDoor Name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// AccessControlSystem Name
        /// </summary>
        public string AccessControlSystemName { get; set; }

        /// <summary>
        /// AccessControlDoor Type
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// AccessControlDoor Categories
        /// </summary>
        public List<string> Categories { get; set; }

        /// <summary>
        /// Optional parameter, represents Connected Cameras
        /// Item1: Guid of Camera
        /// Item2: Name of camera
        /// </summary>
        public List<Tuple<Guid, string>> RelatedCameras { get; set; }

        /// <summary>
        /// List of Commands that can be performed on AccessControlDoor
        /// </summary>
        public List<AccessControlCommandBase> Commands { get; set; }
    }
}
