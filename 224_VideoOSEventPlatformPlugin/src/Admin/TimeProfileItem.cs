/*
 * Wraps a TimeProfileDefinition as a platform Item of kind TimeProfile. The constructor copies the
 * definition's name, description, definition text and path into typed properties, and also into
 * the item's Properties dictionary.
 */
using System;
using VideoOS.Event.PlatformPlugin.ConfigurationClient;
using VideoOS.Platform;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    public class TimeProfileItem : Item
    {
        private string _description;
        private string _definition;
        private string _path;

        public string Description
        {
            get { return _description; }
            // Each setter writes both the backing field and the Properties entry with the same
            // key, so the two never disagree after a set.
            set { _description = value; Properties["Description"] = value; }
        }

        public string Definition
        {
            get { return _definition; }
            set { _definition = value; Properties["Definition"] = value; }
        }

        public string Path
        {
            get { return _path; }
            set { _path = value; Properties["Path"] = value; }
        }

        /// <summary>
        /// The FQID takes the server id from the current configuration, an empty parent id and the
        /// profile's Id as object id, with no folder type.
        /// </summary>
        public TimeProfileItem(TimeProfileDefinition timeProfile)
            : base(
                  new FQID(Platform.Configuration.Instance.ServerFQID.ServerId,
                    Guid.Empty, timeProfile.Id, FolderType.No,
                    Kind.TimeProfile),
                timeProfile.Name)
        {
            // The item is marked as having children.
            HasChildren = VideoOS.Platform.HasChildren.Yes;
            Name = timeProfile.Name;
            Description = timeProfile.Description;
            Definition = timeProfile.Definition;
            Path = timeProfile.Path;
        }
    }
}
