/*
 * Wraps a TimeProfileDefinition as an Item of kind TimeProfile on the local server, using the
 * definition's id as object id and an empty parent id. Description, Definition and Path each keep
 * a backing field and copy every assignment into Properties under the same name, so the values
 * also travel in the item's property bag. Items are marked as having children.
 */
using VideoOS.EventServer.Communication.Configuration;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.Admin.Admin
{
    using Configuration = VideoOS.Platform.Configuration;
    public class TimeProfileItem : Item
    {
        private string _description;
        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                Properties["Description"] = value;
            }
        }

        private string _definition;
        public string Definition
        {
            get => _definition;
            set
            {
                _definition = value;
                Properties["Definition"] = value;
            }
        }

        private string _path;
        public string Path
        {
            get => _path;
            set
            {
                _path = value;
                Properties["Path"] = value;
            }
        }

        public TimeProfileItem(TimeProfileDefinition timeProfile)
            : base(new FQID(Configuration.Instance.ServerFQID.ServerId, System.Guid.Empty, timeProfile.Id, FolderType.No, Kind.TimeProfile), timeProfile.Name)
        {
            HasChildren = HasChildren.Yes;

            Name = timeProfile.Name;
            Description = timeProfile.Description;
            Definition = timeProfile.Definition;
            Path = timeProfile.Path;
        }
    }
}
