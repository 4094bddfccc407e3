using VideoOS.Common.State;
using VideoOS.Platform;
using VideoOS.Platform.Data;
using Item = VideoOS.Platform.Item;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public class ItemProvider : IItemProvider
    {        
        public Item GetItem(FQID fqid)
        {            
            return ItemProviderStatic.GetItem(fqid);            
        }

        public Item GetParent(FQID fqid)
        {
            return ItemProviderStatic.GetParent(fqid);
        }

        public Item GetParent(Item source)
        {
            return ItemProviderStatic.GetParent(source);
        }

        /// <summary>
        /// Returns null when the state type has no mapped source kind.
        /// </summary>
        public Item GetSource(IState state)
        {
            FQID fqid = GetFqid(state);
            if (fqid != null)
            {
                return GetItem(fqid);
            }
            return null;
        }

        /// <summary>
        /// Builds an FQID only for camera and server state types. Every other mapped kind, and any
        /// state type not in the map, gives null.
        /// </summary>
        public FQID GetFqid(IState state)
        {
            if (CUDAMessageMap.StateTypeToSourceKindMap.ContainsKey(state.StateType))
            {
                System.Guid messageSourceType = CUDAMessageMap.StateTypeToSourceKindMap[state.StateType];
                if (messageSourceType.Equals(Kind.Camera))
                {
                    //Use the deviceId to create a fqid. The parentId is the id of the recordingserver which the device is connected to.
                    return new FQID(new ServerId("localhost", "80", 1, state.ParentId), System.Guid.Empty, state.Id, FolderType.No, Kind.Camera);
                }
                if (messageSourceType.Equals(Kind.Server))
                {
                    //Use the deviceId to create a fqid. For recording and management servers the device id is used both as the deviceid and serverId
                    return new FQID(new ServerId("localhost", "80", 1, state.Id), System.Guid.Empty, state.Id, FolderType.No, Kind.Server);
                }
            }
            return null;
        }

        public Item GetSource(BaseEvent bEvent)
        {
            Item source = null;
            // Events without a source or source FQID give a null item rather than an exception.
            if (bEvent.EventHeader.Source != null 
                && bEvent.EventHeader.Source.FQID != null)
            {
                source = this.GetItem(bEvent.EventHeader.Source.FQID);
            }
            return source;
        }
    }
}
