using System;
using System.Linq;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represent an ManagementClientProfile instance.
    /// </summary>
    [EntityName("ManagementClientProfile")]
    public class ManagementClientProfile : ClientProfile
    {
        /// <summary>
        /// Caches the administrator check for the lifetime of this instance. null means the server
        /// has not been asked yet.
        /// </summary>
        private bool? _isAdministrator;

        /// <summary>
        /// Initializes a new instance of the <see cref="ManagementClientProfile"/> class.
        /// </summary>
        /// <param name="managementServer">The ManagementServer instance to attach to.</param>
        public ManagementClientProfile(ManagementServer managementServer)
            : base(String.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), managementServer.Repositories, true)
        {
        }

        /// <summary>
        /// This creates an uninitialized profile that has no id, unlike the public constructor,
        /// which passes true.
        /// </summary>
        internal ManagementClientProfile(IVmoRepositories repositories)
            : this(
                  String.Empty,
                  new VmoPropertyCollection(),
                  new VmoRelationCollection(),
                  repositories,
                  false)
        {
        }

        internal ManagementClientProfile(
            string internalId,
            VmoPropertyCollection objectProperties,
            VmoRelationCollection relations,
            IVmoRepositories repositories,
            bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }

        /// <summary>
        /// Check if a certain management element id is visible by current client profile.
        /// If not visible it means the user cannot interact or see the feature of that element.
        /// </summary>
        /// <param name="elementId">The element id to check if visible.  See <see cref="ManagementClientProfileSettings"/> for ids</param>
        /// <returns><c>True</c> when visible, otherwise <c>false</c>.</returns>
        public bool IsElementVisible(string elementId)
        {
            // The server is asked about administrator rights only once. A change in rights is not
            // seen by this instance afterwards.
            if (!_isAdministrator.HasValue)
            {
                _isAdministrator = Repositories.ServerCommunication.IsAdministrator();
            }

            // Administrators see every element, whatever the profile settings say.
            if (_isAdministrator.Value)
            {
                return true;
            }

            // An element counts as visible when its id, matched with a case-sensitive ordinal
            // comparison, is not among the keys listed in the settings XML.
            return !ClientProfileSettings.GetFromXml(SettingsXml).Any(f => string.Equals(f.Key, elementId, StringComparison.Ordinal));
        }
    }

    /// <summary>
    /// A collection of <see cref="ManagementClientProfile"/> instances.
    /// </summary>
    public class ManagementClientProfileCollection : VmoObjectGuidBasedCollection<ManagementClientProfile>
    {
        internal ManagementClientProfileCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(loadMethod.Invoke, parent, isInitialized)
        {
        }
    }
}
