namespace VideoOS.ConfigurationAPI
{
    using System.Runtime.Serialization;
    using System.ServiceModel;

    /// <summary>
    /// The faults that IConfigurationService declares. Each exception below is a FaultException of
    /// its fault type, so that thrown from a service operation it reaches the client as that
    /// declared fault.
    /// </summary>
    public static class ConfigurationFaultException
    {
        [DataContract]
        public class ArgumentExceptionFault
        {
            [DataMember]
            public string Message { get; set; }
        }

        [DataContract]
        public class ArgumentNullExceptionFault
        {
            [DataMember]
            public string Message { get; set; }
        }

        [DataContract]
        public class LicenseExceptionFault
        {
            [DataMember]
            public string Message { get; set; }
        }

        [DataContract]
        public class NotSupportedExceptionFault
        {
            [DataMember]
            public string Message { get; set; }
        }

        [DataContract]
        public class PathNotFoundExceptionFault
        {
            [DataMember]
            public string Message { get; set; }
        }

        [DataContract]
        public class UnauthorizedAccessFault
        {
            [DataMember]
            public string Message { get; set; }
        }

        [DataContract]
        public class ServerExceptionFault
        {
            [DataMember]
            public string Message { get; set; }
        }

        /// <summary>
        /// No item stands at the asked path.
        /// </summary>
        public class PathNotFoundException : FaultException<PathNotFoundExceptionFault>
        {
            public PathNotFoundException()
                : this(string.Empty)
            {
            }

            public PathNotFoundException(string message)
                : base(new PathNotFoundExceptionFault { Message = message }, message)
            {
            }
        }

        /// <summary>
        /// The licence does not cover the asked feature.
        /// </summary>
        public class LicenseException : FaultException<LicenseExceptionFault>
        {
            public LicenseException()
                : base(new LicenseExceptionFault { Message = string.Empty }, string.Empty)
            {
            }
        }
    }
}
