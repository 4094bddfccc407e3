using System;

namespace VideoOS.IO.Drivers
{
    /// <summary>
    /// Class to Define device status information.
    /// </summary>
    [Serializable]
    public class DriverStatusInformation
    {
        /// <summary>
        /// A public parameterless constructor is kept so the class can be created by serialization.
        /// </summary>
        public DriverStatusInformation() { }

        /// <summary>
        /// Status visible in the Management Application.
        /// </summary>
        public enum GeneralStatusCode
        {
            /// <summary>
            /// These numeric values may be stored or sent across processes, so existing numbers
            /// must not be reordered.
            /// </summary>
            InError = 0,
            Indeterminate = 1,
            Operating = 2,
        }
    }
}
