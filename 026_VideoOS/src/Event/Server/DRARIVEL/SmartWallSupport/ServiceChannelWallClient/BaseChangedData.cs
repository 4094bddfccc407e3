/*
 * Defines event data for a changed item: its ID, an Action and an optional parent ID. Each
 * subclass fixes which base constructor its kind uses.
 */
using System.Diagnostics.CodeAnalysis;
using VideoOS.SCH.Clients.SmartClient;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ServiceChannelWallClient
{
    public class BaseChangedData : System.EventArgs
    {
        /// <summary>
        /// Items without a parent get Guid.Empty as ParentId, so callers test against Empty instead
        /// of null.
        /// </summary>
        public BaseChangedData(System.Guid id, Action action)
        {
            Id = id;
            Action = action;
            ParentId = System.Guid.Empty;
        }
        public BaseChangedData(System.Guid id, System.Guid parentId, Action action)
        {
            Id = id;
            Action = action;
            ParentId = parentId;
        }
        public System.Guid Id { get; }
        public System.Guid ParentId { get; } //Not always used
        public Action Action { get; }
    }
    /// <summary>
    /// Video wall and recorder changes take no parent and keep ParentId as Guid.Empty. Monitor view
    /// and monitor changes take a parent ID.
    /// </summary>
    public class VideoWallChangedData : BaseChangedData
    {
        public VideoWallChangedData(System.Guid id, Action action) : base(id, action)
        {
        }
    }

    public class MonitorViewChangedData : BaseChangedData
    {
        public MonitorViewChangedData(System.Guid id, System.Guid parentId, Action action) : base(id, parentId, action)
        {
        }
    }

    public class MonitorChangedData : BaseChangedData
    {
        public MonitorChangedData(System.Guid id, System.Guid parentId, Action action) : base(id, parentId, action)
        {
        }
    }

    public class RecorderChangedData : BaseChangedData
    {
        public RecorderChangedData(System.Guid id, Action action) : base(id, action)
        {

        }
    }
}
