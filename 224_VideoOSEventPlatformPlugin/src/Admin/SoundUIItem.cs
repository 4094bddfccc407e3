/*
 * Pairs a sound's display name with its Guid; ToString shows the name.
 */
using System;

namespace VideoOS.Event.PlatformPlugin.Admin
{
    public class SoundUIItem : IComparable
    {
        public string Name { get; set; }
        public Guid Id { get; set; }
         
        public SoundUIItem(string name, Guid id)
        {
            Name = name;
            Id = id;
        }
        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Compares the other name to this one, so sorting runs descending by name; non-SoundUIItem
        /// arguments yield -1.
        /// </summary>
        public int CompareTo(object obj)
        {
            SoundUIItem si = obj as SoundUIItem;
            if (si != null)
                return si.Name.CompareTo(Name);
            else
                return -1;
        }
    }
}
