using System;
using System.Runtime.Serialization;

namespace VideoOS.SoftwareManager.Core.Utils
{
    /// <summary>
    /// An exception thrown when try to access a software package that cannot be found or not correct version etc.
    /// </summary>
    [Serializable]
    public class SoftwareManagerInvalidPackageException : SoftwareManagerException
    {
        public SoftwareManagerInvalidPackageException() { }

        public SoftwareManagerInvalidPackageException(string message) : base(message) { }

        public SoftwareManagerInvalidPackageException(string message, Exception innerException) : base(message, innerException) { }

        protected SoftwareManagerInvalidPackageException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
