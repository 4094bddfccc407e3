/*
 * Reports that a backup configuration command failed, carrying an error code, an English
 * description, text parameters and optionally the server-side exception. The exception is kept as
 * bytes produced by BinaryFormatter, and only those bytes are a data member, so the exception
 * object itself never travels through the data contract. Setting ServerException fills the bytes,
 * and reading it rebuilds an exception from them through ExceptionBinder, which limits the types
 * that may appear in the stream.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;

namespace VideoOS.Installer.UI.Framework.Backup
{

    /// <summary>
    /// Final response to a BackupConfigCommand request sent to VideoOS Server, indicating that there
    /// has been an error during the processing of the request.
    /// </summary>
    [Serializable]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/VideoOS.Common.Integration.Command")]
    public sealed class BackupConfigFailedResponse : CommonResponseBase
    {
        #region Public Properties

        /// <summary>
        /// Gets or sets the error code.
        /// </summary>
        [DataMember]
        public BackupConfigError ErrorCode { get; set; }

        /// <summary>
        /// Gets or sets the English error.
        /// </summary>
        [DataMember]
        public string EnglishErrorDescription { get; set; }

        /// <summary>
        /// Gets the error parameters.
        /// </summary>
        [DataMember]
        public string[] ErrorParameters { get; private set; }

        /// <summary>
        /// Gets or sets the server exception, in a generic format.
        /// </summary>
        /// <value>
        /// The server exception.
        /// </value>
        public Exception ServerException
        {
            get
            {
                // No stored bytes, either because no exception was set or null was assigned, gives
                // a null result.
                if (_exceptionBinary == null)
                {
                    return null;
                }
                else
                {
                    var binFormatter = new BinaryFormatter();
                    // The binder is attached before Deserialize, so every type named in the stream
                    // goes through ExceptionBinder.BindToType; a type outside its list makes
                    // Deserialize throw SerializationException out of this getter.
                    binFormatter.Binder = new ExceptionBinder();
                    var mStream = new MemoryStream(_exceptionBinary);

                    // Each read deserializes again, so two reads return two distinct exception
                    // objects, and _exception is overwritten with the latest one.
                    _exception = (Exception)binFormatter.Deserialize(mStream);
                    mStream.Close();

                    return _exception;
                }
            }
            set
            {
                // The bytes are cleared first so that assigning null leaves nothing behind for the
                // getter to rebuild.
                this._exceptionBinary = null;
                this._exception = value;

                if (_exception == null)
                {
                    return;
                }
                else
                {
                    var memoryStream = new MemoryStream();
                    var sBinFormatter = new BinaryFormatter();
                    // The exception and everything it references must be serializable or
                    // BinaryFormatter throws, and because the constructor assigns this property,
                    // the constructor then throws as well.
                    sBinFormatter.Serialize(memoryStream, _exception);
                    this._exceptionBinary = memoryStream.ToArray();
                    memoryStream.Close();
                }
            }
        }

        #endregion

        #region constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="BackupConfigFailedResponse"/> class.
        /// </summary>
        /// <param name="errorCode">The error code.</param>
        /// <param name="englishErrorDescription">The English error.</param>
        /// <param name="errorParameters">The error parameters.</param>
        /// <param name="serverException">Server exception.</param>
        public BackupConfigFailedResponse(BackupConfigError errorCode, string englishErrorDescription, IList<string> errorParameters, Exception serverException)
        {
            ErrorCode = errorCode;
            EnglishErrorDescription = englishErrorDescription;

            // Cannot be null!
            if (errorParameters == null)
            {
                // A null parameter list is stored as an empty array, so ErrorParameters is never
                // null.
                ErrorParameters = new string[0];
            }
            else
            {
                // ToArray copies the list, so later changes by the caller do not reach the
                // response.
                ErrorParameters = errorParameters.ToArray();
            }
            // Assigned through the property so that the setter produces the serialized bytes right
            // away.
            ServerException = serverException;
        }

        #endregion

        #region Private Properties

        /// <summary>
        /// The only form of the server exception that is serialized with the response; the
        /// ServerException setter writes it and the getter reads it.
        /// </summary>
        [DataMember]
        private byte[] _exceptionBinary; //binary serialized exception from server
        /// <summary>
        /// Holds the last exception assigned or deserialized; it is not a data member, so it is not
        /// carried with the response.
        /// </summary>
        private Exception _exception; //deserialized exception from server

        #endregion

        #region Private Types

        /// <summary>
        /// Limits the types read from the serialized exception to exception types and their plain data.
        /// </summary>
        private sealed class ExceptionBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Passing false makes GetType return null for a name it cannot resolve instead of
                // throwing, so such names fall through to the rejection below.
                var type = Type.GetType(typeName + ", " + assemblyName, false);
                // Allowed are exception types, primitives, enums, strings, Guids, byte arrays and
                // ListDictionaryInternal, the type Exception uses for its Data dictionary; the
                // prefix match also admits the nested types of ListDictionaryInternal.
                if (type != null &&
                    (typeof(Exception).IsAssignableFrom(type) ||
                     type.IsPrimitive ||
                     type.IsEnum ||
                     type == typeof(string) ||
                     type == typeof(Guid) ||
                     type == typeof(byte[]) ||
                     (type.FullName != null && type.FullName.StartsWith("System.Collections.ListDictionaryInternal", StringComparison.Ordinal))))
                {
                    return type;
                }
                // Any other type ends deserialization with this exception, which names the
                // rejected type.
                throw new SerializationException("Type not allowed in serialized exception: " + typeName);
            }
        }

        #endregion

        #region Object members

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return this.GetType().Name;
        }

        #endregion

        #region ResponseBase members

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Accepts the specified visitor.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }

        #endregion
    }
}
