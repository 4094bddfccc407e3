/*
 * Base for export format options. IncludeFormat, and every size-relevant setter in the subclasses,
 * raises ExportSizePropertyChanged so listeners can re-estimate the export size.
 * SizeCalculationEnabler is a separate switch for those calculations, plus a recalculate callback.
 */
using System;
using System.Xml.Serialization;
using VideoOS.RemoteClient.Application.Data.Export.Formats;
using VideoOS.UI.Common.WPF.Timeline.InterfaceData;
using VideoOS.UI.Common.WPF.VideoText;

namespace VideoOS.RemoteClient.Application.Data.Export
{
    public class FormatDataBase
    {
        private bool _includeFormat;

        public bool IncludeFormat
        {
            get { return _includeFormat; }

            set
            {
                _includeFormat = value;
                // Raised on every assignment, even when the value does not change.
                FireExportSizePropertyChanged();
            }
        }

        protected void FireExportSizePropertyChanged()
        {
            EventHandler handler = ExportSizePropertyChanged;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        public event EventHandler ExportSizePropertyChanged;
    }

    public class SizeCalculationEnabler
    {
        /// <summary>
        /// volatile, so a flag flipped on one thread is seen by reads on another without locking.
        /// </summary>
        private volatile bool _enableSizeCalculations = true;

        public bool EnableSizeCalculations
        {
            get
            {
                return _enableSizeCalculations;
            }
            set
            {
                if (value != _enableSizeCalculations)
                {
                    _enableSizeCalculations = value;
                }
            }
        }

        /// <summary>
        /// A public delegate field rather than an event, so any holder can replace it or invoke it
        /// directly.
        /// </summary>
        public EventHandler RecalculateCalled;

        public void FireRecalculate()
        {
            EventHandler handler = RecalculateCalled;
            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        public SizeCalculationEnabler()
        { }
    }
}
