using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Serializable exception that wraps the UnlicensedInterconnectedProductsFeatureException generated on the Server. 
    /// </summary>
    [Serializable]
    public class UnlicensedInterconnectedProductsFeatureException : VmoException
    {
        ///<summary>
        ///Creates a new <see cref="UnlicensedInterconnectedProductsFeatureException"/> instance with its Message property initialized to String.Empty.
        ///</summary>
        public UnlicensedInterconnectedProductsFeatureException()
        { }

        ///<summary>
        ///Creates a new instance of the <see cref="UnlicensedInterconnectedProductsFeatureException"/> class with serialized data.
        ///</summary>
        ///
        ///<param name="info">The <see cref="SerializationInfo"/> object containing the serialized 
        ///exception info.</param>
        ///
        ///<param name="context">The <see cref="StreamingContext"/> info.</param>
        ///
        ///<summary>
        ///Constructor is implemented to provide binary serialization, as required by the 
        ///[Serializable] attribute.
        ///</summary>
        protected UnlicensedInterconnectedProductsFeatureException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        ///<summary>
        ///Creates a new instance of the <see cref="UnlicensedInterconnectedProductsFeatureException"/> class with property Message set to the parameter.
        ///</summary>
        ///<param name="message">Exception message</param> 
        public UnlicensedInterconnectedProductsFeatureException(string message)
            : base(message)
        { }

        ///<summary>
        ///Creates a new instance of the <see cref="UnlicensedInterconnectedProductsFeatureException"/> class with property Message set to the parameter message, and the InnerException to the given exception.
        ///</summary>
        ///<param name="message">Exception message</param> 
        ///<param name="ex">Indicates the InnerException</param>
        public UnlicensedInterconnectedProductsFeatureException(string message, Exception ex)
            : base(message, ex)
        { }
    }
}
