/*
 * Wraps image server failures in an exception, with Create turning a connect or connect-update
 * response into one whose message is the response's ErrorReason.
 */
namespace Calbevia.AxWrapper.ServiceClients
{
    #region Namespaces

    using System;
    using System.Runtime.Serialization;

    #endregion

    [Serializable]
    public class ImageServerException : Exception
    {
        #region Constructors
        public ImageServerException(string message)
            : base(message)
        {
        }

        public ImageServerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Used by runtime serialization to rebuild the exception; state is restored by the base
        /// Exception.
        /// </summary>
        public ImageServerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region Internal Functions
        /// <summary>
        /// Only ErrorReason is carried over; other response fields are dropped.
        /// </summary>
        internal static ImageServerException Create(ImageServer.ConnectResponse response)
        {
            return new ImageServerException(response.ErrorReason);
        }

        internal static ImageServerException Create(ImageServer.ConnectUpdateResponse response)
        {
            return new ImageServerException(response.ErrorReason);
        }
        #endregion
    }
}
