using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Hardware scanner detection info structure
    /// </summary>
    [Serializable]
    public class HardwareDetectionInfo
    {
        private Uri uri;
        private string scanRangeXml;
        private string username;
        /// <summary>
        /// The credentials are kept in plain fields and are serialized with the object.
        /// </summary>
        private string password;
        private string productId;
        private string autodetectresult;

        /// <summary>
        /// Constructor for ScanComplete result
        /// </summary>
        /// <param name="uri"></param>
        /// <param name="scanRangeXml"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="productId"></param>
        /// <param name="autodetectresult"></param>
        public HardwareDetectionInfo(Uri uri, string scanRangeXml, string username, string password, string productId, string autodetectresult)
        {
            // All values are fixed at construction; no setters exist, so an instance does not
            // change after it is built.
            this.uri = uri;
            this.scanRangeXml = scanRangeXml;
            this.username = username;
            this.password = password;
            this.productId = productId;
            this.autodetectresult = autodetectresult;
        }

        /// <summary>
        /// URI of detected device
        /// </summary>
        public Uri Uri
        {
            get
            {
                return uri;
            }
        }

        /// <summary>
        /// Hardware Scan Range autodetect
        /// </summary>
        public string ScanRangeXml
        {
            get
            {
                return scanRangeXml;
            }
        }

        /// <summary>
        /// Hardware username
        /// </summary>
        public string Username
        {
            get
            {
                return username;
            }
        }

        /// <summary>
        /// Hardware password
        /// </summary>
        public string Password
        {
            get
            {
                return password;
            }
        }

        /// <summary>
        /// Hardware product ID (driver class ID)
        /// </summary>
        public string ProductId
        {
            get
            {
                return productId;
            }
        }

        /// <summary>
        /// Hardware Autodetect Potential Devices result
        /// </summary>
        public string AutoDetectResult
        {
            get
            {
                return autodetectresult;
            }
        }
    }

    /// <summary>
    /// Hardware scanner complete response
    /// </summary>
    [Serializable]
    public class HardwareScanCompleteResponse : ResponseBase
    {
        /// <summary>
        /// Each array may be null if it was never set; the default constructor assigns none of
        /// them.
        /// </summary>
        private HardwareDetectionInfo[] hardwareDetected;
        private HardwareDetectionInfo[] hardwareRejected;
        private HardwareDetectionInfo[] hardwareTimedOut;

        /// <summary>
        /// Hardware scanner complete response
        /// </summary>
        public HardwareScanCompleteResponse()
        {
        }

        /// <summary>
        /// List of devices detected by scanner
        /// </summary>
        public HardwareDetectionInfo[] HardwareDetected
        {
            get
            {
                return hardwareDetected;
            }
            set
            {
                hardwareDetected = value;
            }
        }

        /// <summary>
        /// List of devices detected by scanner, but not found when probed
        /// </summary>
        public HardwareDetectionInfo[] HardwareRejected
        {
            get
            {
                return hardwareRejected;
            }
            set
            {
                hardwareRejected = value;
            }
        }

        /// <summary>
        /// List of timed out devices during scan
        /// </summary>
        public HardwareDetectionInfo[] HardwareTimedOut
        {
            // Callers must check for null before enumerating any of the three lists.
            get
            {
                return hardwareTimedOut;
            }
            set
            {
                hardwareTimedOut = value;
            }
        }

        /// <summary>Overridden ToString for diagnostics</summary>
        public override string ToString()
        {
            // Only the type name is returned, so detection lists and the credentials in them never
            // reach diagnostic output.
            string ret = GetType().Name;
            return ret;
        }
    }

    /// <summary>
    /// Hardware Scan Aborted response
    /// </summary>
    [Serializable]
    public class HardwareScanAbortedResponse : ResponseBase
    {
        /// <summary>
        /// Hardware scanner aborted response
        /// </summary>
        public HardwareScanAbortedResponse()
        {
        }

        /// <summary>Overridden ToString for diagnostics</summary>
        public override string ToString()
        {
            // There is no payload; the type alone signals that the scan was aborted.
            string ret = GetType().Name;
            return ret;
        }
    }
}
