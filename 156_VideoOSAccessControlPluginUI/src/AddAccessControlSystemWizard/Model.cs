using System.Collections.Generic;
using VideoOS.Platform.AccessControl.Internal.AccessControlSystem;
using VideoOS.Platform.AccessControl.Internal.Data;
using VideoOS.Platform.Data;

namespace VideoOS.AccessControl.Plugin.UI.AddAccessControlSystemWizard
{
    /// <summary>
    /// What the add-system wizard's steps hand on to each other: the name, plug-in and connection properties
    /// that the user entered, the system that the event server created from them, and whether it was activated.
    /// </summary>
    public class Model
    {
        public string Name { get; set; }

        public AccessControlPlugin AccessControlPlugin { get; set; }

        public List<Property> Properties { get; } = new List<Property>();

        public AccessControlSystemManager AccessControlSystemManager { get; set; }

        public bool AccessControlSystemActivated { get; set; }
    }
}
