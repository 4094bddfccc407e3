using System;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// This class allows storage of what various sections/tabs in the MC that a role should have access to. For each role on which
    /// an Instance of this class has been applied, there is defined access to various tabs in theMC. If the tab is checked (Live, Playback
    /// or Setup) it means that it is enabled for that role. If it is unchecked it will not be available for the given role.
    /// </summary>
    public class ClientSetting
    {
        /// <summary>
        /// Gets or sets a value indicating whether client has access to the Live tab.
        /// </summary>
        /// <value>Is true if the role has access to the tab, otherwise false.</value>
        public bool Live { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether client has access to a the Playback tab.
        /// </summary>
        /// <value>Is true if the role has access to the tab, otherwise false.</value>
        public bool Playback { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether client has access to a the Setup tab.
        /// </summary>
        /// <value>Is true if the role has access to the tab, otherwise false.</value>
        public bool Setup { get; set; }

        /// <summary>
        /// Gets the Id of the role.
        /// </summary>
        public Guid RoleId { get; private set; }

        /// <summary>
        /// Constructor accepting information about the associated role.
        /// </summary>
        /// <param name="roleId">The Id of the role that this element is used for.</param>
        public ClientSetting(Guid roleId)
        {
            // RoleId has a private setter, so a setting cannot be moved to another role after
            // construction. Only the three tab flags are mutable.
            RoleId = roleId;
        }
    }
}
