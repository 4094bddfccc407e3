using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    [DataContract]
    [Serializable]
    public class PtzReserveSessionCommand : CommonCommandBase
    {
        /// <summary>
        /// Sets DeviceId and UserToken through object initialisers, since both setters are private.
        /// </summary>
        public static PtzReserveSessionCommand Create(Guid deviceId, string userToken)
        {
            return new PtzReserveSessionCommand { DeviceId = deviceId, UserToken = userToken };
        }

        /// <summary>
        /// The DeviceId of the element that the command applies to.
        /// </summary>
        [DataMember]
        public Guid DeviceId { get; private set; }

        /// <summary>
        /// Identifies the user reserving the session; it is passed through without validation.
        /// </summary>
        [DataMember]
        public string UserToken { get; private set; }

        /// <summary>
        /// Calls the <see cref="ICommandVisitor.Visit(PtzReserveSessionCommand)"/> method.
        /// </summary>
        /// <param name="visitor">
        /// The visitor of the object.
        /// </param>
        public override void Accept(ICommandVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            visitor.Visit(this);
        }

        /// <summary>
        /// Calls the <see cref="ICommandVisitor.Visit(PtzReserveSessionCommand)"/> method to
        /// complete the requests.
        /// </summary>
        /// <param name="visitor">
        /// The visitor of the object.
        /// </param>
        /// <returns>
        /// Task completing the execution of the request.
        /// </returns>
        public override async Task AcceptAsync(ICommonCommandVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));

            await visitor.Visit(this);
        }
    }
}
