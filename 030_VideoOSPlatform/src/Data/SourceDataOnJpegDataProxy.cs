/*
 * Exposes a JPEGData through ISourceData by forwarding every property read and write to the
 * wrapped object. Setting a value through the proxy changes the JPEGData itself.
 */
using System;

namespace VideoOS.Platform.Data
{
    /// <summary>
    /// Specialization of ISourceData for JpegData, supporting interface of proxy object.
    /// </summary>
    public class SourceDataOnJpegDataProxy : ISourceData
    {
        /// <summary>
        /// Not null-checked, so with a null argument any property access throws
        /// NullReferenceException.
        /// </summary>
        private readonly JPEGData _jpegData;

        public SourceDataOnJpegDataProxy(JPEGData jpegData)
        {
            _jpegData = jpegData;
        }

        /// <summary>
        /// Protected so subclasses, such as VideoSourceDataOnJpegDataProxy, can forward further
        /// JPEGData properties.
        /// </summary>
        protected JPEGData JpegData
        {
            get { return _jpegData; }
        }

        public DateTime DateTime
        {
            get { return _jpegData.DateTime; }
            set { _jpegData.DateTime = value; }
        }
        public bool IsNextAvailable
        {
            get { return _jpegData.IsNextAvailable; }
            set { _jpegData.IsNextAvailable = value; }
        }
        public DateTime NextDateTime 
        { 
            get { return _jpegData.NextDateTime; }
            set { _jpegData.NextDateTime = value; }
        }
        public bool IsPreviousAvailable 
        {
            get { return _jpegData.IsPreviousAvailable; }
            set { _jpegData.IsPreviousAvailable = value; }
        }
        public DateTime PreviousDateTime 
        { 
            get { return _jpegData.PreviousDateTime; }
            set { _jpegData.PreviousDateTime = value; }
        }
    }
}
