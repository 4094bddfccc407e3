/*
 * Wraps a client profile configuration item so callers can reach its settings groups, read a few
 * of its properties and change its priority. All data goes through the inherited Wrapper. Each of
 * the eleven collection getters reads Wrapper.Children(), keeps only the children of one item
 * type, and wraps each in a child item that gets this same Wrapper as its parent. The scalar
 * getters read string property values and parse them with fallbacks instead of throwing. The two
 * priority methods run a server method in two ExecuteMethod steps, and return null when an
 * ArgumentException is caught and logged.
 */
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;
using System;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Client Profiles.
    /// Found under the tree node: Client
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class ClientProfile : IConfigurationItem
    {
        /// <summary>
        /// Initializes a new instance of the ClientProfile class.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="clientProfile"></param>
        public ClientProfile(ServerId serverId, ConfigurationItem clientProfile)
            : base(serverId, clientProfile)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ClientProfile class.
        /// </summary>
        /// <param name="serverId"></param>
        /// <param name="path"></param>
        public ClientProfile(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Initializes a new instance of the ClientProfile class.
        /// </summary>
        /// <param name="fqid"></param>
        public ClientProfile(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        /// ClientProfileAccessControlChildItem within this container.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<ClientProfileAccessControlChildItem> ClientProfileAccessControlChildItems
        {
            // Builds the list fresh on each read, so nothing is cached and two reads give two
            // separate lists; adding to or removing from the returned list does not change the
            // profile.
            get
            {
                // Every collection getter in this class repeats this Children() call, so reading
                // several of the collections walks the child array once per property.
                ConfigurationItem[] childs = Wrapper.Children();
                var returnCollection = new List<ClientProfileAccessControlChildItem>();
                foreach (var child in childs)
                {
                    // The match is an exact, case-sensitive string comparison, so a child whose
                    // ItemType differs in any way, even only in letter case, is skipped.
                    if (child.ItemType == "ClientProfileAccessControl")
                        returnCollection.Add(new ClientProfileAccessControlChildItem(ServerId, child, Wrapper));
                }
                // Returns an empty list, not null, when no child has the wanted type.
                return returnCollection;
            }
        }

        /// <summary>
        /// ClientProfileAdvancedChildItem within this container.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<ClientProfileAdvancedChildItem> ClientProfileAdvancedChildItems
        {
            // Same filter as the access-control getter, with its own item type; children of other
            // types stay in the array but are left out here.
            get
            {
                ConfigurationItem[] childs = Wrapper.Children();
                var returnCollection = new List<ClientProfileAdvancedChildItem>();
                foreach (var child in childs)
                {
                    // Entries keep the order they have in the Children() array, and each child of
                    // this type gets its own entry if there are several.
                    if (child.ItemType == "ClientProfileAdvanced")
                        returnCollection.Add(new ClientProfileAdvancedChildItem(ServerId, child, Wrapper));
                }
                return returnCollection;
            }
        }

        /// <summary>
        /// ClientProfileAlarmManagerChildItem within this container.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<ClientProfileAlarmManagerChildItem> ClientProfileAlarmManagerChildItems
        {
            get
            {
                ConfigurationItem[] childs = Wrapper.Children();
                var returnCollection = new List<ClientProfileAlarmManagerChildItem>();
                foreach (var child in childs)
                {
                    // Each created child is handed this profile's Wrapper as its parent wrapper,
                    // so all the child collections share one parent wrapper.
                    if (child.ItemType == "ClientProfileAlarmManager")
                        returnCollection.Add(new ClientProfileAlarmManagerChildItem(ServerId, child, Wrapper));
                }
                return returnCollection;
            }
        }

        /// <summary>
        /// ClientProfileExportChildItem within this container.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<ClientProfileExportChildItem> ClientProfileExportChildItems
        {
            get
            {
                // Reads the whole child array again rather than reusing the result of another
                // getter.
                ConfigurationItem[] childs = Wrapper.Children();
                var returnCollection = new List<ClientProfileExportChildItem>();
                foreach (var child in childs)
                {
                    if (child.ItemType == "ClientProfileExport")
                        returnCollection.Add(new ClientProfileExportChildItem(ServerId, child, Wrapper));
                }
                return returnCollection;
            }
        }

        /// <summary>
        /// ClientProfileGeneralChildItem within this container.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<ClientProfileGeneralChildItem> ClientProfileGeneralChildItems
        {
            get
            {
                ConfigurationItem[] childs = Wrapper.Children();
                // Declared as ICollection but built as a List here; callers should rely only on
                // the declared type.
                var returnCollection = new List<ClientProfileGeneralChildItem>();
                foreach (var child in childs)
                {
                    if (child.ItemType == "ClientProfileGeneral")
                        returnCollection.Add(new ClientProfileGeneralChildItem(ServerId, child, Wrapper));
                }
                return returnCollection;
            }
        }

        /// <summary>
        /// ClientProfileGisMapChildItem within this container.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<ClientProfileGisMapChildItem> ClientProfileGisMapChildItems
        {
            get
            {
                ConfigurationItem[] childs = Wrapper.Children();
                var returnCollection = new List<ClientProfileGisMapChildItem>();
                foreach (var child in childs)
                {
                    // The type string must match the server's ItemType exactly; changing either
                    // side silently makes this collection empty.
                    if (child.ItemType == "ClientProfileGisMap")
                        returnCollection.Add(new ClientProfileGisMapChildItem(ServerId, child, Wrapper));
                }
                return returnCollection;
            }
        }

        /// <summary>
        /// ClientProfileLiveChildItem within this container.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<ClientProfileLiveChildItem> ClientProfileLiveChildItems
        {
            get
            {
                ConfigurationItem[] childs = Wrapper.Children();
                var returnCollection = new List<ClientProfileLiveChildItem>();
                foreach (var child in childs)
                {
                    if (child.ItemType == "ClientProfileLive")
                        returnCollection.Add(new ClientProfileLiveChildItem(ServerId, child, Wrapper));
                }
                return returnCollection;
            }
        }

        /// <summary>
        /// ClientProfilePlaybackChildItem within this container.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<ClientProfilePlaybackChildItem> ClientProfilePlaybackChildItems
        {
            get
            {
                ConfigurationItem[] childs = Wrapper.Children();
                // An empty Children() array gives an empty list, because the loop body never runs.
                var returnCollection = new List<ClientProfilePlaybackChildItem>();
                foreach (var child in childs)
                {
                    if (child.ItemType == "ClientProfilePlayback")
                        returnCollection.Add(new ClientProfilePlaybackChildItem(ServerId, child, Wrapper));
                }
                return returnCollection;
            }
        }

        /// <summary>
        /// ClientProfileSetupChildItem within this container.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<ClientProfileSetupChildItem> ClientProfileSetupChildItems
        {
            get
            {
                ConfigurationItem[] childs = Wrapper.Children();
                var returnCollection = new List<ClientProfileSetupChildItem>();
                foreach (var child in childs)
                {
                    // A child of another type that happens to sit among these children is not an
                    // error; it is just not included.
                    if (child.ItemType == "ClientProfileSetup")
                        returnCollection.Add(new ClientProfileSetupChildItem(ServerId, child, Wrapper));
                }
                return returnCollection;
            }
        }

        /// <summary>
        /// ClientProfileTimelineChildItem within this container.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<ClientProfileTimelineChildItem> ClientProfileTimelineChildItems
        {
            get
            {
                ConfigurationItem[] childs = Wrapper.Children();
                var returnCollection = new List<ClientProfileTimelineChildItem>();
                foreach (var child in childs)
                {
                    if (child.ItemType == "ClientProfileTimeline")
                        returnCollection.Add(new ClientProfileTimelineChildItem(ServerId, child, Wrapper));
                }
                return returnCollection;
            }
        }

        /// <summary>
        /// ClientProfileViewLayoutsChildItem within this container.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<ClientProfileViewLayoutsChildItem> ClientProfileViewLayoutsChildItems
        {
            get
            {
                ConfigurationItem[] childs = Wrapper.Children();
                var returnCollection = new List<ClientProfileViewLayoutsChildItem>();
                foreach (var child in childs)
                {
                    // The same child can appear in only one of these collections, because each
                    // getter tests for a single distinct type string.
                    if (child.ItemType == "ClientProfileViewLayouts")
                        returnCollection.Add(new ClientProfileViewLayoutsChildItem(ServerId, child, Wrapper));
                }
                return returnCollection;
            }
        }

        /// <summary>
        /// Internal id of the profile.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            // Returns the raw string with no parsing or validation, so any format checks fall to
            // the caller.
            get { return Wrapper.GetPropertyValue("Id"); }
        }

        /// <summary>
        /// Whether this is the default profile.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool IsDefaultProfile
        {
            get
            {
                // The value is read as text and may be null or any string.
                string value = Wrapper.GetPropertyValue("IsDefaultProfile");
                bool result;
                // bool.TryParse accepts "True" or "false" in any letter case with surrounding
                // spaces, so " TRUE " gives true, while "1", "yes", null or an empty value fail
                // and fall through.
                if (bool.TryParse(value, out result))
                    return result;
                // A missing or unreadable flag therefore reads as not-default rather than raising
                // an error.
                return false;
            }
        }

        /// <summary>
        /// Last modification date.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                DateTime result;
                // DateTime.TryParse uses the current culture, so the same stored text can parse
                // differently, or fail, on machines with different regional settings.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out result))
                    return result;
                // DateTime.MinValue marks a missing or unparseable date; callers can compare
                // against it to tell an absent date from a real one.
                return DateTime.MinValue;
            }
        }

        /// <summary>
        ///Server Task completion of the method 'Client profile up priority'.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ClientProfileUpPriority()
        {
            // Only ArgumentException is caught; any other exception from ExecuteMethod propagates
            // to the caller.
            try
            {
                // The first ExecuteMethod call returns a wrapper for the method, and calling
                // ExecuteMethod on that wrapper with the same name runs it.
                // CameraGroupFolder.AddDeviceGroup sets parameters between these two steps; this
                // method takes none, so the calls are chained directly.
                return new ServerTask(Wrapper.ExecuteMethod("ClientProfileUpPriority").ExecuteMethod("ClientProfileUpPriority"));
            }
            catch (ArgumentException e)
            {
                // Logs the failure under the "ClientProfile" source, then swallows it so the
                // method can fall through to return null.
                EnvironmentManager.Instance.Log(false, "ClientProfile", "Unable to call method 'ClientProfileUpPriority':" + e.Message);
            }
            // Null signals failure, so callers must check the result before using the task.
            return null;
        }

        /// <summary>
        ///Server Task completion of the method 'Client profile down priority'.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask ClientProfileDownPriority()
        {
            try
            {
                // Same two-step call as ClientProfileUpPriority, with the down-priority method
                // name used in both steps.
                return new ServerTask(Wrapper.ExecuteMethod("ClientProfileDownPriority").ExecuteMethod("ClientProfileDownPriority"));
            }
            catch (ArgumentException e)
            {
                // Only the exception message is logged; the caller learns of the failure through
                // the null return alone.
                EnvironmentManager.Instance.Log(false, "ClientProfile", "Unable to call method 'ClientProfileDownPriority':" + e.Message);
            }
            // Null here means the call failed, not that there was nothing to do.
            return null;
        }
    }
}
