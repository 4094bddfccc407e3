using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// Represent an SmartClientProfile instance.
    /// </summary>
    [EntityName("SmartClientProfile")]
    public class SmartClientProfile : ClientProfile
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SmartClientProfile"/> class.
        /// </summary>
        /// <param name="managementServer">The ManagementServer instance to attach to.</param>
        public SmartClientProfile(ManagementServer managementServer)
            : base(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), managementServer.Repositories, true)
        {
        }

        /// <summary>
        /// This creates an uninitialized, id-less profile, unlike the public constructor, which
        /// passes isInitialized true.
        /// </summary>
        internal SmartClientProfile(IVmoRepositories repositories)
            : this(
                  string.Empty,
                  new VmoPropertyCollection(),
                  new VmoRelationCollection(),
                  repositories,
                  false)
        {
        }

        /// <summary>
        /// This constructor wraps a profile already loaded from the server and passes everything on
        /// to ClientProfile.
        /// </summary>
        internal SmartClientProfile(
            string internalId,
            VmoPropertyCollection objectProperties,
            VmoRelationCollection relations,
            IVmoRepositories repositories,
            bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }
    }

    /// <summary>
    /// A collection of <see cref="SmartClientProfile"/> instances.
    /// </summary>
    public class SmartClientProfileCollection : VmoObjectGuidBasedCollection<SmartClientProfile>
    {
        internal SmartClientProfileCollection(LoadMethod loadMethod, VmoObject parent, bool isInitialized)
            : base(loadMethod.Invoke, parent, isInitialized)
        {
        }
    }
}
