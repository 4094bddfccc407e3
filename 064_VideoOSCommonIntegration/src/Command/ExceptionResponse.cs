/*
 * Reply that carries an exception raised while a command was handled, so the failure can travel
 * back to whoever sent the command. It implements ISerializable by hand. GetObjectData writes the
 * base fields through Serialize and stores the exception as BinaryFormatter bytes under the key
 * Exception. The private serialization constructor reads both back the same way. The two methods
 * must stay in step, because that key name and byte format are the only contract between them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading.Tasks;
namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Class representing an exception response.
    /// </summary>
    [Serializable]
    public sealed class ExceptionResponse:CommonResponseBase, ISerializable
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionResponse"/> class.
        /// </summary>
        /// <param name="exception">The exception.</param>
        public ExceptionResponse(Exception exception)
        {
            // Not checked for null, so Exception may be null; ToString then prints empty
            // parentheses.
            Exception = exception;
        }

        /// <summary>
        /// Gets the exception returned with this response.
        /// </summary>
        /// <value>The exception returned with this response.</value>
        public Exception Exception { get; private set; }

        /// <summary>
        /// Get a string representation of this object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", GetType().Name, Exception);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ExceptionResponse"/> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        private ExceptionResponse(SerializationInfo info, StreamingContext context)
        {
            // Restores the base fields through Deserialize, the counterpart of the Serialize call
            // in GetObjectData.
            Deserialize(info);

            // Deserialize the exception with a binary serializer.
            var formatter = new BinaryFormatter();
            // GetValue throws if there is no Exception entry, so data not written by GetObjectData
            // cannot be read back.
            var stream = new MemoryStream((byte[])info.GetValue("Exception", typeof(byte[])));
            Exception = (Exception)formatter.Deserialize(stream);
            stream.Close();
        }


        /// <summary>
        /// Populates a <see cref="T:System.Runtime.Serialization.SerializationInfo"/> with the data needed to serialize the target object.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="T:System.Runtime.Serialization.StreamingContext"/>) for this serialization.</param>
        public void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            if (info == null)
                throw new ArgumentNullException("info");
            Serialize(info);

            // Serialize the exception with a binary serializer.
            var stream = new MemoryStream();
            var formatter = new BinaryFormatter();
            // The exception must itself be serializable. Otherwise BinaryFormatter throws here and
            // the whole response fails to serialize.
            formatter.Serialize(stream, Exception);
            var buffer = stream.ToArray();
            stream.Close();
            info.AddValue("Exception", buffer);
        }

        /// <summary>
        /// Accept a visitor to this command.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            visitor.Visit(this);
        }

        /// <summary>
        /// Async version of the Accept method. 
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            await visitor.Visit(this);
        }
    }
}
