using System.Collections.Generic;

namespace VideoOS.UI.Common.Data.DragDrop
{
    /// <summary>
    /// A list of strings representing different content types being dragged.
    /// </summary>
    [System.Serializable]
    public class DraggedContentTypeList : List<string>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DraggedContentTypeList"/> class.
        /// </summary>
        public DraggedContentTypeList()
        {}
    }
}
