using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace VideoOS.UI.Common.Data.DragDrop
{
    /// <summary>
    /// A list of strings representing dragged content types, with support for additional properties
    /// for each individual dragged type.
    /// </summary>
    [Serializable]
    public class DraggedPlatformContentTypeList: List<string>
    {
        /// <summary>
        /// Keyed by content type string; entries are not kept in step with the list itself, so a
        /// type may lack properties or have properties without being listed.
        /// </summary>
        private Dictionary<string, ListDictionary> _propertiesByContentType =
            new Dictionary<string, ListDictionary>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DraggedPlatformContentTypeList"/> class.
        /// </summary>
        public DraggedPlatformContentTypeList()
        {}

        /// <summary>
        /// Get all properties of all types
        /// </summary>
        public Dictionary<string, ListDictionary> PropertiesByContentType
        {
            // Returns the live dictionary, so callers add and edit properties in place.
            get
            {
                return _propertiesByContentType;
            }
        }
    }
}
