using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Used to retrieve, change and save data for DRARIVEL Kind.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class DRARIVELKind : IConfigurationItem
    {
        /// <summary>
        /// Constructor that builds an instance of this class the the specified server id and a ConfigurationItem
        /// </summary>
        /// <param name="serverId">The ServerId identifying the Mobile Server where DRARIVEL Kind is configured.</param>
        /// <param name="drarivelKind">The ConfigurationItem for the specified ItemType.</param>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "drarivel")]
        public DRARIVELKind(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem drarivelKind) : base(serverId, drarivelKind)
        {
        }

        /// <summary>
        /// Constructor that builds an instance of this class the the specified server id and a Guid
        /// </summary>
        /// <param name="serverId">The ServerId identifying the Mobile Server where DRARIVEL Kind is configured.</param>
        /// <param name="kind">The Guid of the DRARIVEL Kind</param>
        public DRARIVELKind(ServerId serverId, Guid kind) : base(serverId, string.Format(CultureInfo.InvariantCulture, "DRARIVELKind[{0}]", kind)) { }


        /// <summary>
        /// Gets the DRARIVEL Item Folder of the DRARIVEL Kind.
        /// </summary>
        public DRARIVELItemFolder DRARIVELItemFolder
        {
            get
            {
                // Only the first child whose ItemType is "DRARIVELItemFolder" is wrapped; any further
                // ones are ignored, and null is returned when the kind has no such child.
                foreach (VideoOS.ConfigurationApi.ClientService.ConfigurationItem item in Wrapper.Children())
                {
                    if (item.ItemType == "DRARIVELItemFolder")
                    {
                        return new DRARIVELItemFolder(ServerId, item);
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gets the Id of the DRARIVEL Kind.
        /// </summary>
#pragma warning disable CA1707
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id => Wrapper.GetPropertyValue("Id");
#pragma warning restore CA1707

        /// <summary>
        /// Gets the solution framework Guid of the DRARIVEL Kind
        /// This Guid should also be defined in the plugin xml file (as AttributeGuid).
        /// </summary>
        public Guid Guid => Guid.Parse(Id);

        /// <summary>
        /// Gets the Id of the plugin this DRARIVEL Kind is associated with.
        /// </summary>
#pragma warning disable CA1707
#pragma warning disable CA1720 // Identifier contains type name
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PluginId => Wrapper.GetPropertyValue("PluginId");
#pragma warning restore CA1720 // Identifier contains type name
#pragma warning restore CA1707

        /// <summary>
        /// Gets the name of the plugin this DRARIVEL Kind is associated with.
        /// </summary>
#pragma warning disable CA1707
#pragma warning disable CA1720 // Identifier contains type name
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string PluginName
        {
            get
            {
                return Wrapper.GetPropertyValue("PluginName");
            }
            set
            {
                // The change is only local until the item is saved; marking it dirty is what flags
                // it for that later save.
                Wrapper.SetPropertyValue("PluginName", value);
                Wrapper.IsDirty = true;
            }
        }
#pragma warning restore CA1720 // Identifier contains type name
#pragma warning restore CA1707

        /// <summary>
        /// Gets the last modified time of the DRARIVEL Kind.
        /// </summary>
#pragma warning disable CA1707
#pragma warning disable CA1720 // Identifier contains type name
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public DateTime LastModified
        {
            get
            {
                // An empty or unparsable server value yields DateTime.MinValue rather than an
                // exception. The parse uses the current culture, so the stored text must match the
                // client's date format.
                if (DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"), out DateTime result))
                {
                    return result;
                }

                return DateTime.MinValue;
            }
        }
#pragma warning restore CA1720 // Identifier contains type name
#pragma warning restore CA1707

        /// <summary>
        /// Gets the data version of the DRARIVEL Kind.
        /// </summary>
        public long DataVersion
        {
            get
            {
                // A missing or non-numeric DataVersion reads as 0, so 0 cannot tell "version zero"
                // apart from "unknown".
                if (long.TryParse(Wrapper.GetPropertyValue("DataVersion"), out long result))
                {
                    return result;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the details of a kind in the DRARIVEL Kind.
        /// </summary>
        public string KindType
        {
            get => Wrapper.GetPropertyValue("KindType");
            // Unlike PluginName, these setters go through SetProperty rather than SetPropertyValue
            // plus IsDirty. Any dirty tracking therefore depends on what SetProperty does.
            set => Wrapper.SetProperty("KindType", value);
        }

        /// <summary>
        /// Gets or sets whether instances of a kind type should be displayed in a Map element
        /// </summary>
        public bool DisplayOnGisMap
        {
            // bool.Parse throws on a missing or non-boolean value. The setter writes
            // bool.ToString(), which is "True" or "False", and that round-trips through this
            // getter.
            get => bool.Parse(Wrapper.GetPropertyValue("DisplayOnGisMap"));
            set => Wrapper.SetProperty("DisplayOnGisMap", value.ToString());
        }

        /// <summary>
        /// Gets or sets the parent kind ID for the kind entry as Guid.
        /// </summary>
        public Guid ParentKindId
        {
            // Guid.Parse throws when ParentKind is empty or malformed. The setter stores the
            // default "D" format, for example 00000000-0000-0000-0000-000000000000 for Guid.Empty.
            get => Guid.Parse(Wrapper.GetPropertyValue("ParentKind"));
            set => Wrapper.SetProperty("ParentKind", value.ToString());
        }

        /// <summary>
        /// Gets or sets the security action for the kind entry as string.
        /// </summary>
        public string SecurityAction
        { 
            get => Wrapper.GetPropertyValue("SecurityAction");
            set => Wrapper.SetProperty("SecurityAction", value);
        }

        /// <summary>
        /// Gets or sets the display names of the security actions, in the order of SecurityAction.
        /// </summary>
        public string SecurityActionNames
        { 
            get => Wrapper.GetPropertyValue("SecurityActionNames");
            set => Wrapper.SetProperty("SecurityActionNames", value);
        }
    }
}
