using System;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    /// <summary>
    /// A camera group. The Path is the item path name which can be displayed in a tile. Often the same as the Name.
    /// </summary>
    public class CameraGroup
    {
        public object Id { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public CameraGroup()
        {
            Id = null;
            Name = null;
        }

        /// <summary>
        /// Equality rests on Id alone; two groups with null ids are equal whatever their names.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            var item = obj as CameraGroup;
            if (item == null)
                return false;

            if (Id == null)
                return item.Id == null;

            return Id.Equals(item.Id);
        }

        public override int GetHashCode()
        {
            // The hash follows the Id, so equal groups hash alike in dictionaries and sets.
            return Id == null ? 0 : Id.GetHashCode();
        }
    }
}
