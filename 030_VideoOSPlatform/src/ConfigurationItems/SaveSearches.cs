using System;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Value class used for accessing all common properties and subitems under a SaveSearches.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class SaveSearches : IConfigurationItem
    {
        /// <summary>
        /// Availability is a list of supported values for field Availability.
        /// </summary>
        public enum SaveSearchAvailability
        {
            /// <summary>Search is private to the user who created/saved it.</summary>
            Private,

            /// <summary>Search is shared with all users on the Management Server.</summary>
            Public
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverId">Server on which the SaveSearches resides.</param>
        /// <param name="item">ConfigurationItem with all content of the SaveSearches.</param>
        public SaveSearches(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem item)
            : base(serverId, item)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="serverId">Server on which the SaveSearches resides.</param>
        /// <param name="path">Path that identifies the SaveSearches.</param>
        public SaveSearches(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fqid">FQID that identifies the SaveSearches. Fqid.ServerId and Fqid.Path must be set.</param>
        public SaveSearches(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// Gets the ID of the saved search.
        /// </summary>
        public string Id
        {
            // Read from the wrapper's current content on every access; nothing is cached in this
            // class.
            get { return Wrapper.GetPropertyValue("Id"); }
        }

        /// <summary>
        /// Gets or sets the search query of the saved search.
        /// </summary>
        public string SearchQuery
        {
            // The query is returned as stored; its format is never checked on this side.
            get { return Wrapper.GetPropertyValue("SearchQuery"); }

            set
            {
                // Setting the value only changes the local copy; marking it dirty is what flags it
                // for a later save.
                Wrapper.SetPropertyValue("SearchQuery", value);
                // Without this flag the changed query would not count as modified.
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// The availability/visibility of the search (private vs. public configuration).
        /// </summary>
        public SaveSearchAvailability Availability
        {
            get
            {
                // A missing, empty or unrecognized stored value is read as Public, not as the enum
                // default Private.
                if (!Enum.TryParse(Wrapper.GetPropertyValue("Availability"), out SaveSearchAvailability availability))
                    availability = SaveSearchAvailability.Public;

                // Enum.TryParse accepts either the name ("Private", "Public") or a numeric string
                // such as "0".
                return availability;
            }

            set
            {
                // Stored by name, so "Private" or "Public" is written, which the getter parses
                // back.
                Wrapper.SetPropertyValue("Availability", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// Whether the search parameters include scope items, e.g. properties such as View, LocationInfo, CurrentTime (GUI state data).
        /// Obsolete and can be removed at any time, this property is no longer used.
        /// </summary>
        [Obsolete("Property is no longer used in the SmartClient; scope items are always included.")]
        public bool IncludesScopeItems
        {
            get
            {
                // Anything that does not parse as a boolean, including a missing value, is read as
                // false.
                if (!bool.TryParse(Wrapper.GetPropertyValue("IncludesScopeItems"), out bool includesScopeItems))
                    includesScopeItems = false;

                return includesScopeItems;
            }

            set
            {
                // bool.ToString writes "True" or "False", which bool.TryParse reads back without
                // regard to case.
                Wrapper.SetPropertyValue("IncludesScopeItems", value.ToString());
                Wrapper.IsDirty = true;
            }
        }

    }

    /// <summary>
    /// ServerTask that contains the newly added SaveSearches object
    /// </summary>
    public class AddSaveSearchServerTask : ServerTask
    {
        /// <summary>
        /// Only created inside this assembly, from the wrapper returned by the AddSaveSearch
        /// invoke.
        /// </summary>
        internal AddSaveSearchServerTask(VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Returns the configuration object returned from GetItem.
        /// </summary>
        public SaveSearches Item
        {
            get
            {
                // A new SaveSearches is built on each access from whatever item the wrapper
                // currently holds, so it follows later UpdateState calls.
                return new SaveSearches(Wrapper.ServerId, Wrapper.ConfigurationItem);
            }
        }
    }

    /// <summary>
    /// ServerTask that contains the updated SaveSearches object
    /// </summary>
    public class UpdateSaveSearchServerTask : ServerTask
    {
        /// <summary>
        /// Only created inside this assembly, from the wrapper returned by the UpdateSaveSearch
        /// invoke.
        /// </summary>
        internal UpdateSaveSearchServerTask(VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Returns the configuration object returned from GetItem.
        /// </summary>
        public SaveSearches Item
        {
            get
            {
                // A new object is built on each access; two reads do not share edits.
                return new SaveSearches(Wrapper.ServerId, Wrapper.ConfigurationItem);
            }
        }
    }

    /// <summary>
    /// ServerTask that contains the requested SaveSearches object
    /// </summary>
    public class GetSaveSearchServerTask : ServerTask
    {
        /// <summary>
        /// Only created inside this assembly, from the wrapper returned by the GetSaveSearch
        /// invoke.
        /// </summary>
        internal GetSaveSearchServerTask(VideoOS.Platform.Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper)
            : base(paramWrapper)
        {
        }

        /// <summary>
        /// Returns the configuration object returned from GetItem.
        /// </summary>
        public SaveSearches Item
        {
            get
            {
                // Reflects the wrapper's item at the moment of the read, not a copy taken when the
                // task was created.
                return new SaveSearches(Wrapper.ServerId, Wrapper.ConfigurationItem);
            }
        }
    }
}
