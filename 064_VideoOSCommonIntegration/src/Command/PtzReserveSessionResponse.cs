/*
 * Wraps a PtzSessionInfo as a common-layer response and dispatches it to the matching Visit
 * overload of a synchronous or asynchronous response visitor.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;

namespace VideoOS.Common.Integration.Command
{
    [DataContract]
    [Serializable]
    public sealed class PtzReserveSessionResponse : CommonResponseBase
    {
        /// <summary>
        /// No constructor is declared, so besides Create the implicit public parameterless
        /// constructor can build an instance with PtzSessionInfo left null.
        /// </summary>
        public static PtzReserveSessionResponse Create(PtzSessionInfo ptzSessionInfo)
        {
            return new PtzReserveSessionResponse { PtzSessionInfo = ptzSessionInfo };
        }

        [DataMember]
        public PtzSessionInfo PtzSessionInfo { get; set; }

        public override string ToString()
        {
            // Returns only the type name, so logged output never includes the session info.
            return GetType().Name;
        }

        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            visitor.Visit(this);
        }

        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException(nameof(visitor));
            await visitor.Visit(this);
        }
    }
}
