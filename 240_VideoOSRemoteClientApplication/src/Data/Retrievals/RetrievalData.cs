using System.Collections.Generic;
using VideoOS.Platform.Util;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.Data.Retrievals
{
    /// <summary>
    /// Contains the data that is used to create retrieval jobs.
    /// </summary>
    internal class RetrievalData
    {
        /// <summary>
        /// Gets a list of cameras to retrieve data from.
        /// </summary>
        public List<Camera> SelectedItems { get; private set; }

        /// <summary>
        /// Gets or sets the interval of time to retrieve data from for all selected cameras. 
        /// </summary>
        public TimeInterval TimeInterval { get; set; }

        /// <summary>
        /// Create a new instance of RetrievalData.
        /// </summary>
        public RetrievalData()
        {
            // The list starts empty and is never replaced; callers fill it. TimeInterval must be
            // set before the job starts, because RetrievalJob reads its start and end for every
            // camera.
            SelectedItems = new List<Camera>();
        }
    }
}
