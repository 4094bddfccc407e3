using System;
using VideoOS.Management.Common;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A calender time profile
    /// </summary>
    [EntityName("CalendarTimeProfile")]
    public class CalendarTimeProfile : TimeProfile, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarTimeProfile"/> class.
        /// </summary>
        /// <param name="managementServer">Reference to the management server</param>
        public CalendarTimeProfile(ManagementServer managementServer, Guid customId)
            : this(managementServer.Repositories, customId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarTimeProfile"/> class.
        /// </summary>
        /// <param name="repositories">Reference to the repositories</param>
        internal CalendarTimeProfile(IVmoRepositories repositories, Guid customId)
            : this(repositories)
        {
            // Custom ids require a server at version 7.0 or later. The check runs after the
            // chained constructor has finished.
            ThrowIfCheckVersionFail(ServerVersions.v7_0);
            // An empty Guid is rejected, because it cannot be used as a custom id.
            if (customId == System.Guid.Empty)
            {
                throw new ArgumentException("custom id can not be empty", "customId");
            }
            // Sets the id before Create runs, so the server stores the profile under this id
            // instead of generating one.
            SetPropertyValue<string>(DataModelInformation.TimeProfile_PropertyNameId, customId.ToString());
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarTimeProfile"/> class.
        /// </summary>
        /// <param name="managementServer">Reference to the management server</param>
        public CalendarTimeProfile(ManagementServer managementServer)
            : base(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), managementServer.Repositories, true)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarTimeProfile"/> class.
        /// </summary>
        /// <param name="repositories">Reference to the repositories</param>
        internal CalendarTimeProfile(IVmoRepositories repositories)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalendarTimeProfile"/> class.
        /// </summary>
        /// <param name="internalId">The internal id.</param>
        /// <param name="objectProperties">The object properties.</param>
        /// <param name="relations">The relations.</param>
        /// <param name="repositories">The repositories.</param>
        /// <param name="isInitialized">if set to <c>true</c> the TimeProfile is initialized.</param>
        internal CalendarTimeProfile(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }
    }

    /// <summary>
    /// A sun clock time profile
    /// </summary>
    [EntityName("SunClockTimeProfile")]
    public class SunClockTimeProfile : TimeProfile, ICreatable, IUpdatable, IDeletable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SunClockTimeProfile"/> class.
        /// </summary>
        /// <param name="managementServer">Reference to the management server</param>
        public SunClockTimeProfile(ManagementServer managementServer, Guid customId)
            : this(managementServer.Repositories, customId)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SunClockTimeProfile"/> class.
        /// </summary>
        /// <param name="repositories">Reference to the repositories</param>
        internal SunClockTimeProfile(IVmoRepositories repositories, Guid customId)
            : this(repositories)
        {
            // Uses the same version and empty-id rules as CalendarTimeProfile.
            ThrowIfCheckVersionFail(ServerVersions.v7_0);
            if (customId == System.Guid.Empty)
            {
                throw new ArgumentException("custom id can not be empty", "customId");
            }
            // The custom id is set before Create, in the same way as for CalendarTimeProfile.
            SetPropertyValue<string>(DataModelInformation.TimeProfile_PropertyNameId, customId.ToString());
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SunClockTimeProfile"/> class.
        /// </summary>
        /// <param name="managementServer">Reference to the management server</param>
        public SunClockTimeProfile(ManagementServer managementServer)
            : this(managementServer.Repositories)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SunClockTimeProfile"/> class.
        /// </summary>
        /// <param name="repositories">Reference to the repositories</param>
        internal SunClockTimeProfile(IVmoRepositories repositories)
            : this(string.Empty, new VmoPropertyCollection(), new VmoRelationCollection(), repositories, false)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SunClockTimeProfile"/> class.
        /// </summary>
        /// <param name="internalId">The internal id.</param>
        /// <param name="objectProperties">The object properties.</param>
        /// <param name="relations">The relations.</param>
        /// <param name="repositories">The repositories.</param>
        /// <param name="isInitialized">if set to <c>true</c> the TimeProfile is initialized.</param>
        internal SunClockTimeProfile(string internalId, VmoPropertyCollection objectProperties, VmoRelationCollection relations, IVmoRepositories repositories, bool isInitialized)
            : base(internalId, objectProperties, relations, repositories, isInitialized)
        {
        }
    }
}
