using VideoOS.Common.Controls;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Drivers;
using VideoOS.Common.Integration.Definition;
using System;

namespace VideoOS.Administration.AddIn 
{
    /// <summary>
    /// Stores the information about a specific PTZ state. This class is used for storing the parameter state in the AddPresetPosition custom dialog.
    /// </summary>
    public class ParameterInternalStorage
    {
        #region Variable/method override information
        
        //internal Add Preset Custom Dialog variables
        /// <summary>
        /// Driver PTZ Arguments
        /// </summary>
        public PtzArgs PtzArgs { get; set; }
        
        /// <summary>
        /// Dialog Mode
        /// </summary>
        public DialogMode DialogMode { get; set; }
        
        /// <summary>
        /// Live Feed URI
        /// </summary>
        public Uri LiveFeedUri { get; set; }
        
        /// <summary>
        /// Device Definition
        /// </summary>
        public DeviceDefinition DeviceDefinition { get; set; }

        /// <summary>
        /// Unique Preset ID
        /// </summary>
        public Guid PresetId { get; set; }
        
        /// <summary>
        /// Unique Preset Key
        /// </summary>
        public string PresetKey { get; set; }

        /// <summary>
        /// Preset Name
        /// </summary>
        public string PresetName { get; set; }

        /// <summary>
        /// Preset Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Lock Status
        /// </summary>
        public bool Locked { get; set; }

        /// <summary>
        /// Device Object
        /// </summary>
        public Device Device { get; set; }

        /// <summary>
        /// Use the recording streams
        /// </summary>
        public bool UseRecStreams { get; set; }

        /// <summary>
        /// Constructor for internal variable setup.
        /// </summary>
        public ParameterInternalStorage()
        {
            // A fresh PtzArgs keeps callers from hitting a null reference before any PTZ state is
            // assigned.
            PtzArgs = new PtzArgs();
            // The dialog starts in Add mode; callers editing an existing preset must set
            // DialogMode themselves. PresetId stays Guid.Empty and the strings stay null until
            // assigned.
            DialogMode = DialogMode.Add;
        }
        #endregion
    }
}
