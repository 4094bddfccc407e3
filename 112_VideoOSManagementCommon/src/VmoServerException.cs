using System;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// An exception for subsystems to throw.  This exception is intended to be passed
    /// from an Management Service to its clients.  More information can be passed to
    /// the subsystem using the Business Exception API.
    /// </summary>
    [Serializable]
    public class VmoServerException : Exception
    {
        #region Construction

        #region Public Constructors / Destructor

        /// <summary>
        /// Init a new instance of the my class.
        /// </summary>
        public VmoServerException()
        {
        }

        /// <summary>
        /// Init a new instance of the my class.
        /// </summary>
        /// <param name="message">Message indicating what went wrong.</param>
        public VmoServerException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Init a new instance of the my class.
        /// </summary>
        /// <param name="message">Message indicating what went wrong.</param>
        /// <param name="innerException">Inner Exception.</param>
        public VmoServerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
        #endregion

        /// <summary>
        /// Init a new instance of the my class with serialized data.
        /// </summary>
        /// <param name="info">Information for serialization object.</param>
        /// <param name="context">Serialization context.</param>
        protected VmoServerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets a value indicating whether the exception is a remote exception.
        /// If this property returns true, the exception passed through a WCF end point.
        /// In such case MessageFault.Code.Subcode.Name will hold the code for the exception.
        /// </summary>
        public bool IsRemoteException
        {
            get
            {
                // This is true only when the inner exception is exactly
                // FaultException<ExceptionDetail>. Subclasses of that generic type also match, but
                // a non-generic FaultException does not.
                return (InnerException != null) && (InnerException is FaultException<ExceptionDetail>);
            }

        }

        /// <summary>
        /// This property will return the Name part of <see cref="MessageFault.Code.SubCode.Name"/>, if this exception is a remote exception and satisfy two conditions:<br/>
        /// Firstly, it must actually contain a FaultCode object. Self defined exceptions must be set explicitly.<br/>
        /// Secondly, FaultCode.Name must be set. Self defined exceptions must be set explicitly and decorated with the <see cref="FaultContractAttribute"/> attribute. Only those errors which in WSDL have defined error code can return a processible error code.
        /// </summary>
        public string RemoteExceptionCode
        {
            get
            {
                if (this.InnerException != null)
                {
                    // This null chain returns null rather than throwing whenever any step of the
                    // fault code is missing.
                    FaultException<ExceptionDetail> fex = this.InnerException as FaultException<ExceptionDetail>;
                    if (fex != null)
                    {
                        if (fex.Code != null && fex.Code.SubCode != null)
                        {
                            if (fex.Code.SubCode.Name != null)
                            {
                                // This reads the SubCode name the summary
                                // refers to.
                                return fex.Code.SubCode.Name;
                            }
                        }
                    }
                }
                return null;
            }
        }

        #endregion
    }
}
