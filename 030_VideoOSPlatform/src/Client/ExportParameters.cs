using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace VideoOS.Platform.Client
{
    /// <summary>
    /// Parameters describing the export
    /// </summary>
    public class ExportParameters
    {
        /// <summary>
        /// Create a ExportParameters instance
        /// </summary>
        public ExportParameters()
        {
        }

        /// <summary>
        /// Begin time of the recorded material to export
        /// </summary>
        public DateTime BeginTime { get; set; }

        /// <summary>
        /// End time of the recorded material to export
        /// </summary>
        public DateTime EndTime { get; set; }

        /// <summary>
        /// List of views which include plugin items selected for export
        /// </summary>
        public List<Item> ViewItems { get; set; }

        /// <summary>
        /// List of cameras selected for export
        /// </summary>
        public List<Item> CameraItems { get; set; }

        /// <summary>
        /// List of audio sources (device and views) which has audio selected.
        /// </summary>
        public List<Item> AudioItems { get; set; }
        
        /// <summary>
        /// List of metadata things that has metadata selected.
        /// </summary>
        public Collection<Item> MetadataItems { get; set; }

        /// <summary>
        /// Directory on file system to place exported items in
        /// </summary>
        public string DestinationDirectory { get; set; }

        /// <summary>
        /// Collection of key value pairs containing parameters set up via 
        /// plugin specific user interface
        /// </summary>
        public IDictionary<string, object> Parameters { get; set; }

        /// <summary>
        /// Flag indicating that the Database export format has been selected
        /// </summary>
        public bool ExportingDatabase { get; set; }

        /// <summary>
        /// Flag indicating that the Video clip export format has been selected
        /// </summary>
        public bool ExportingVideoClip { get; set; }

        /// <summary>
        /// Flag indicating that the Still images export format has been selected
        /// </summary>
        public bool ExportingStillImages { get; set; }
    }
}
