/*
 * Base for clients bound to one image server, identified by a GUID and a server type, that share a
 * packet handler provider. The status session is not stored; each read asks the provider for the
 * handler of this server type, then asks that handler for the session of this GUID. A static
 * helper builds auxiliary PTZ command strings.
 */
using System;
using System.Globalization;
using static VideoOS.EventServer.Common.Domain.ConfigHost;
using VideoOS.EventServer.Common.Infrastructure;
using VideoOS.EventServer.Common.Infrastructure.Communication;
using VideoOS.EventServer.Common.Domain;

namespace VideoOS.Event.Server.Communication
{
    public abstract class ImageServerClientBase
    {
        protected Guid _serverGuid;
        protected ServerType _serverType;
        protected IPacketHandlerProvider _packetHandlerProvider;

        internal ImageServerClientBase(Guid serverGuid, ServerType serverType, IPacketHandlerProvider packetHandlerProvider)
        {
            _serverGuid = serverGuid;
            _serverType = serverType;
            // A null provider is rejected here, so StatusSession can dereference it without a
            // check.
            _packetHandlerProvider = packetHandlerProvider ?? throw new ArgumentNullException(nameof(packetHandlerProvider));
        }

        /// <summary>
        /// Example: AUX 3 with On gives "PTZ_AUX_3_ON", and any state other than On gets the OFF
        /// suffix; invariant culture keeps the number's digits independent of locale.
        /// </summary>
        protected static string BuildAUXcommand(int AUX, OnOffState state)
        {
            var auxid = "PTZ_AUX_" + AUX.ToString(CultureInfo.InvariantCulture) + "_";

            if (state == OnOffState.On)
                auxid += "ON";
            else
                auxid += "OFF";

            return auxid;
        }

        #region VMS server methods

        public Guid ServerGuid
        {
            get { return _serverGuid; }
        }

        public ServerType ServerType
        {
            get { return _serverType; }
        }

        protected IStatusSession StatusSession
        {
            // Resolved on every access. With PacketHandlerProvider, Corporate and Recorder types
            // reach the status API handler and every other type reaches the empty handler.
            get { return _packetHandlerProvider.GetPacketHandler(ServerType).GetStatusSession(ServerGuid); }
        }

        #endregion
    }
}
