using System;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Wrapper for an error reported by a MetadataSupplier
    /// </summary>
    public class MetadataSupplierErrorEventArgs : EventArgs
    {
        private readonly string _errorText;

        /// <summary>
        /// Error text
        /// </summary>
        public string ErrorText
        {
            get { return _errorText; }
        }

        /// <summary>
        /// The text is stored as given; nothing checks it for null or empty.
        /// </summary>
        internal MetadataSupplierErrorEventArgs(string errorText)
        {
            _errorText = errorText;
        }
    }
}
