/*
 * Carries one progress report from DRARIVEL_Exporter's polling timer to subscribers: percent done,
 * an error flag and message, the export format, the output folder and a reference object. The
 * constructor sets every value, and all properties except ExportFormat can also be changed
 * afterwards.
 */
using System;

namespace SELRANO.SmartDesk.Alarm.Util.Exporter
{

    public class DBMediaExporterProgressEvent : EventArgs
    {
        private string _errorMessage;
        private bool _hasErrorCode;
        private int _progress;
        private object _referenceObject;
        /// <summary>
        /// Raw format number, readable only through the ExportFormat label.
        /// </summary>
        private int _ExportFormat;
        private string _ExportPath;
        
        public string ExportPath
        {
            get
            {
                return _ExportPath;
            }
            set
            {
                this._ExportPath = value;
            }

        }
        public DBMediaExporterProgressEvent(int progress, bool hasErrorCode, string errorMessage, int exportFormat, object referenceObject, string exportPath)
        {
            this._progress = progress;
            this._hasErrorCode = hasErrorCode;
            this._errorMessage = errorMessage;
            this._referenceObject = referenceObject;
            this._ExportFormat = exportFormat;
            this._ExportPath = exportPath;
        }

        /// <summary>
        /// Percent done as read from the exporter. A negative value marks a failed export, and 100
        /// or more marks a finished one.
        /// </summary>
        public int Progress
        {
            get
            {
                return this._progress;
            }
            set
            {
                this._progress = value;
            }
        }

        public string ErrorMessage
        {
            get
            {
                return this._errorMessage;
            }
            set
            {
                this._errorMessage = value;
            }
        }

        /// <summary>
        /// Holds a flag, not a code: the exporter sets it true when its last error number is
        /// nonzero, and the text of that error is in ErrorMessage.
        /// </summary>
        public bool ErrorCode
        {
            get
            {
                return this._hasErrorCode;
            }
            set { this._hasErrorCode = value; }
        }
        
        /// <summary>
        /// DRARIVEL_Exporter always passes null here.
        /// </summary>
        public object ReferenceObject
        {
            get
            {
                return this._referenceObject;
            }
            set
            {
                this._referenceObject = value;
            }
        }

        /// <summary>
        /// Maps the numeric format to a label: 0 is DB, 1 is AVI, 2 is MKV, any other value gives
        /// UNKNOWN. These numbers match DRARIVEL_Exporter's format constants.
        /// </summary>
        public  string ExportFormat
        {
            get
            {
                 if (_ExportFormat == 0)
                    return "DB";
                else if (_ExportFormat == 1)
                    return "AVI";
                else if (_ExportFormat == 2)
                    return "MKV";

                 return "UNKNOWN";
            }
        }

    }
}
