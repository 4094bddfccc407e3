using System;

namespace VideoOS.Administration.AddIn
{
    /// <summary>
    /// Handles the event args for the CameraPresetDialog
    /// </summary>
    public class CameraPresetDialogEventArgs : EventArgs
    {
        private string _name;
        private bool _allowUpdate;
        private bool _cancel;
        private bool _nameAsKey;

        /// <summary>
        /// Constructor for CameraPresetDialogEventArgs
        /// </summary>
        public CameraPresetDialogEventArgs(string name, Guid id, bool allowUpdate)
        {
            // Only name, id and the update permission come from the caller; both conflict flags
            // start false and are meant to be set by event handlers.
            _name = name;
            _allowUpdate = allowUpdate;
            Id = id;
        }

        /// <summary>
        /// GUID for ID event.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Used for setting Name text.
        /// </summary>
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Setter/getter for event handling the update function if necessary.
        /// </summary>
        public bool AllowUpdate
        {
            get
            {
                return _allowUpdate;
            }
            set
            {
                _allowUpdate = value;
            }
        }

        /// <summary>
        /// Set the flag to true if there is a name conflict issue.
        /// </summary>
        public bool CancelNameExists
        {
            get
            {
                return _cancel;
            }
            set
            {
                // A handler sets this when a preset with the same name already exists, so the
                // dialog can refuse to proceed.
                _cancel = value;
            }
        }

        /// <summary>
        /// Set the flag to true if there is a key conflict issue.
        /// </summary>
        public bool CancelKeyExists
        {
            get
            {
                return _nameAsKey;
            }
            set
            {
                // Separate from CancelNameExists so a key clash can be reported apart from a name
                // clash; the backing field name does not match the property name.
                _nameAsKey = value;
            }
        }
    }
}
