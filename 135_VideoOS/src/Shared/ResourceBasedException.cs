using System;
using System.Globalization;
using System.Resources;
using System.Runtime.Serialization;

namespace VideoOS.Shared
{
    /// <summary>
    /// ResourceBasedException class.
    /// </summary>
    [Serializable()]
    public class ResourceBasedException : Exception
    {
		/// <summary>
		/// Manager for string localization
		/// </summary>
		[NonSerialized]
		public static ResourceManager resourceManager = new ResourceManager("VideoOS.Shared.Security", typeof(SecurityException).Assembly);
        private string _resourceid;
        private object[] _args;
        /// <summary>
        /// Gets or sets the Arguments.
        /// </summary>
        public object[] Arguments
        {
            get
            {
                return _args;
            }
            set
            {
                _args = value;
            }
        }

        // Because Exception implements ISerializable,
        // this serialization constructor is necessary.
        /// <summary>
        /// Initializes a new instance of the ResourceBasedException class.
        /// </summary>
        /// <param name="info">SerializationInfo objects.</param>
        /// <param name="context">StreamingContext object.</param>
        protected ResourceBasedException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // The names must match those written in GetObjectData, or deserialization throws.
            _resourceid = (string)info.GetValue("resourceid", typeof(string));
            _args = (object[])info.GetValue("arguments", typeof(object[]));
        }

        // This method sets the System.Runtime.Serialization.SerializationInfo
        // object with the ResourceBasedException information.
        /// <summary>
        /// This method sets the SerializationInfo object with the ResourceBasedException information.
        /// </summary>
        /// <param name="info">SerializationInfo object.</param>
        /// <param name="context">StreamingContext object.</param>
        public override void GetObjectData(SerializationInfo info,
            StreamingContext context)
        {
            // The base data is written first so the message and inner exception survive alongside
            // the resource id and arguments.
            base.GetObjectData(info, context);
            // The resource id is sent, not the text, so the receiver can localize the message
            // again.
            info.AddValue("resourceid", _resourceid, typeof(String));
            info.AddValue("arguments", _args, typeof(object[]));
        }

        /// <summary>
        /// Allows the user specific the resolved message, using the parameters specified.
        /// </summary>
        /// <param name="resourceid">Resource ID</param>
        /// <param name="innerException">An exception that happened a previous logical step.</param>
        /// <param name="args">The parameters specified.</param>
		public ResourceBasedException(String resourceid, Exception innerException, params object[] args)
			: base(resourceManager.GetString(resourceid), innerException)
        {
            _resourceid = resourceid;
            _args = args;
        }

        /// <summary>
        /// Allows the user to specific the resource id needed to fetch message resource.
        /// </summary>
        /// <param name="resourceid">Resource ID</param>
        public ResourceBasedException(String resourceid)
            : base(resourceManager.GetString(resourceid))
        {
            _resourceid = resourceid;
            _args = null;
        }

        /// <summary>
        /// Gets the ResolvedMessages.
        /// </summary>
        public string ResolvedMessage
        {
            get
            {
                string finalMessage = "";
                // With no arguments the resource string is returned as is, so braces in it are not
                // treated as format items.
                if (_args != null)
                {
                    switch (_args.Length)
                    {
                        case 0:
                            finalMessage = resourceManager.GetString(_resourceid);
                            break;
                        case 1:
                            // Formatting uses invariant culture, so numbers and dates in arguments
                            // do not follow the user's locale.
                            finalMessage = string.Format(CultureInfo.InvariantCulture, resourceManager.GetString(_resourceid),
                                _args[0]);
                            break;
                        case 2:
                            finalMessage = string.Format(CultureInfo.InvariantCulture, resourceManager.GetString(_resourceid),
                                _args[0], _args[1]);
                            break;
                        case 3:
                            finalMessage = string.Format(CultureInfo.InvariantCulture, resourceManager.GetString(_resourceid),
                                _args[0], _args[1], _args[2]);
                            break;
                        case 4:
                            finalMessage = string.Format(CultureInfo.InvariantCulture, resourceManager.GetString(_resourceid),
                                _args[0], _args[1], _args[2], _args[3]);
                            break;
                        case 5:
                            finalMessage = string.Format(CultureInfo.InvariantCulture, resourceManager.GetString(_resourceid),
                                _args[0], _args[1], _args[2], _args[3], _args[4]);
                            break;
                        case 6:
                            finalMessage = string.Format(CultureInfo.InvariantCulture, resourceManager.GetString(_resourceid),
                                _args[0], _args[1], _args[2], _args[3], _args[4], _args[5]);
                            break;
                        case 7:
                            finalMessage = string.Format(CultureInfo.InvariantCulture, resourceManager.GetString(_resourceid),
                                _args[0], _args[1], _args[2], _args[3], _args[4], _args[5], _args[6]);
                            break;
                        case 8:
                            finalMessage = string.Format(CultureInfo.InvariantCulture, resourceManager.GetString(_resourceid),
                                _args[0], _args[1], _args[2], _args[3], _args[4], _args[5], _args[6], _args[7]);
                            break;
                        // More than eight arguments throw instead of formatting.
                        default:
                            throw new Exception("Resolved Message only support from 0 to 8 arguments");
                    }
                }
                else
                {
                    // A null array is treated like an empty one.
                    finalMessage = resourceManager.GetString(_resourceid);
                }
                return finalMessage;
            }
        }
    }
}
