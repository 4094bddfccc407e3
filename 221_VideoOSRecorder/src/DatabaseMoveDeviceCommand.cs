/*
 * Reads a move-device task: the device's guid and name, the guid of the target storage, and a
 * moveData flag read through ReadTaskBoolNodeValue. The constructor sets the inherited retry limit
 * to 5 for every instance.
 */
namespace VideoOS.Recorder
{
    using System;
    using System.Xml.XPath;

    internal sealed class DatabaseMoveDeviceCommand : DatabaseTaskCommandBase
    {
        public Guid DeviceId { get; private set; }

        public string DeviceName { get; private set; }

        public Guid TargetStorageId { get; private set; }

        public bool MoveData { get; private set; }

        public DatabaseMoveDeviceCommand(string taskXml)
            : base(taskXml)
        {
            // This differs from the -1 that the storage, archive and encryption commands assign,
            // while the archive mount, unmount and delete commands assign none.
            this.MaxRetryCount = 5;
        }

        protected override void Initialize(XPathNavigator taskNode)
        {
            base.Initialize(taskNode);

            this.DeviceId = ReadTaskGuidNodeValue(taskNode, "idDevice");
            this.DeviceName = ReadTaskStringNodeValue(taskNode, "deviceName");
            this.TargetStorageId = ReadTaskGuidNodeValue(taskNode, "idStorageTarget");
            this.MoveData = ReadTaskBoolNodeValue(taskNode, "moveData");
        }
    }
}
