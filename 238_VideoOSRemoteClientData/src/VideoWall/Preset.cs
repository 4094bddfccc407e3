/*
 * A named preset that belongs to a video wall, with a permission and metadata strings. All members
 * are plain get/set properties with no checks. The copy constructor copies only Id, Name, Parent
 * and Permission. CreatedDate, Description and LastModified stay null in the copy.
 */
using System;

namespace VideoOS.RemoteClient.Data.VideoWall
{
    public class Preset
    {
        private string _createdDate;
        private string _description;
        private string _lastModified;
        private Guid _id;
        private string _name;
        private VideoWall _parent;
        private Permission _permission;

        /// <summary>
        /// Leaves Id as Guid.Empty and every reference, including Name and Parent, null until set.
        /// </summary>
        public Preset()
        {
        }

        public Preset(Preset src)
        {
            Id = src.Id;
            Name = src.Name;
            // The parent wall is shared by reference. VideoWall's copy constructor doesn't repoint
            // it, so a copied preset still refers to whatever wall the source referred to.
            Parent = src.Parent;
            Permission = src.Permission;
        }

        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public VideoWall Parent
        {
            get { return _parent; }
            set { _parent = value; }
        }

        public Permission Permission
        {
            get { return _permission; }
            set { _permission = value; }
        }

        public string CreatedDate
        {
            get { return _createdDate; }
            set { _createdDate = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public string LastModified
        {
            get { return _lastModified; }
            set { _lastModified = value; }
        }

        /// <summary>
        /// Returns Name as-is, so it is null while no name is set.
        /// </summary>
        public override string ToString()
        {
            return _name;
        }
    }
}
