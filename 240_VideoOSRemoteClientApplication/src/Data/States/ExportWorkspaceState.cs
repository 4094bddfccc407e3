/*
 * Registers an export workspace state type that carries no data: Serialize writes nothing,
 * Deserialize reads nothing, LoadOfflineDefaults does nothing, and Clone returns a memberwise
 * copy.
 */
using System.Xml;

namespace VideoOS.RemoteClient.Application.Data.States
{
    public class ExportWorkspaceState : StateBase
    {
        public ExportWorkspaceState() : base(StateTypes.ExportWorkspaceState)
        {
        }

        internal override SerializedType SerializedType => SerializedType.LocalMachineUserServer;

        #region IData Members

        public override object Clone()
        {
            return (MemberwiseClone());
        }

        public override void Deserialize(XmlNode xmlNode)
        {
        }

        public override void Serialize(XmlWriter writer, bool includePropertiesNotPersistedBetweenSessions)
        {
        }

        internal override void LoadOfflineDefaults()
        {
        }
        #endregion
    }
}
