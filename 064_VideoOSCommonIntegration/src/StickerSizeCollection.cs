using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Common.Integration
{
    /// <summary>
    /// Internal use only.
    /// </summary>
    [Obsolete("We need to keep class only because it is used in legacy interfaces.")]
    [Serializable]
    public class StickerSizeCollection : Collection<StickerSize>
    {
        /// <summary>
        /// Add a sequence of elements to list.
        /// </summary>
        /// <param name="elements">Element to add.</param>
        public void AddRange(IEnumerable<StickerSize> elements)
        {
            // The null check runs before any element is added, so a null argument leaves the
            // collection unchanged.
            if (elements == null)
            {
                throw new ArgumentNullException("elements");
            }

            // Elements are added one at a time through Add, so any Collection<T> insertion
            // override still runs for each of them.
            foreach (StickerSize element in elements)
            {
                Add(element);
            }
        }
    }
}
