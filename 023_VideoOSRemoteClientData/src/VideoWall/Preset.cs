using System;

namespace VideoOS.RemoteClient.Data.VideoWall
{
    /// <summary>
    /// Map & Defines PresetItem of the configuration (VideoWall > Presets > PresetItem)
    /// </summary>
    public class Preset
    {
        private Guid _id;
        private string _name;
        private VideoWall _parent; // VideoWall
        private Permission _permission;
        private string _createdDate;
        private string _description;
        private string _lastModified;

        /// <summary>
        /// Create a blank Preset
        /// </summary>
        public Preset()
        {
        }

        /// <summary>
        /// Create a copy of a Preset.
        /// </summary>
        /// <param name="src">Preset to be copied, Can't be NULL.</param>
        public Preset(Preset src)
        {
            Id = src.Id;
            Name = src.Name;
            Parent = src.Parent;
            Permission = src.Permission;
        }

        /// <summary>
        /// A uniqe id given to the preset 
        /// </summary>
        public Guid Id
        {
            get => _id;
            set => _id = value;
        }

        /// <summary>
        ///  User friendly identifier of the preset.
        /// </summary>
        public string Name
        {
            get => _name;
            set => _name = value;
        }

        public VideoWall Parent
        {
            get => _parent;
            set => _parent = value;
        }

        public Permission Permission
        {
            get => _permission;
            set => _permission = value;
        }

        public string CreatedDate
        {
            get => _createdDate;
            set => _createdDate = value;
        }

        public string Description
        {
            get => _description;
            set => _description = value;
        }

        public string LastModified
        {
            get => _lastModified;
            set => _lastModified = value;
        }

        /// <summary>
        /// Name of the Preset, or null if not set.
        /// </summary>
        public override string ToString()
        {
            // Can return null, unlike the usual ToString contract.
            return _name;
        }
    }
}
