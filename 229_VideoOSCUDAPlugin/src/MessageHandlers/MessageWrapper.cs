/*
 * Pairs alarm details (CUDAInfo) with the item they concern and builds a CUDAAlarm from them on
 * demand; each read of CudaAlarm calls CUDAAlarmFactory again. The four wrapper types differ in
 * what makes two of them equal. The base type compares message id and source FQID, the action type
 * also compares the event id, the group type compares the message id alone, and the state type
 * compares its state type instead of a message id. Because Equals and GetHashCode agree on these
 * keys, hash-based collections treat two wrappers with the same key as one.
 */
using VideoOS.CUDAPlugin.CUDAComm;
using VideoOS.Platform;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    /// <summary>
    /// A MessageWrapper responsible for creation of a CUDAAlarm.
    /// </summary>
    public class MessageWrapper : IMessageWrapper
    {
        public Item Source { get; set; }

        public CUDAInfo CudaInfo { get; set; }

        public MessageWrapper() { }

        public MessageWrapper(CUDAInfo cudaInfo, Item source)
        {
            Source = source;
            CudaInfo = cudaInfo;            
        }

        /// <summary>
        /// Gets the id of the CUDA message
        /// </summary>
        public int CudaMessageId
        {
            get
            {
                // Reads the code from CudaInfo, which the parameterless constructor leaves unset.
                return CudaInfo.Code;
            }
        }

        /// <summary>
        /// Gets the source id of the Item causing the message. 
        /// </summary>
        public FQID SourceId
        {
            get
            {
                return Source.FQID;
            }
        }
                
        public CUDAAlarm CudaAlarm
        {
            get { return CUDAAlarmFactory.CreateCUDAAlarm(CudaInfo); }
        }
        public override int GetHashCode()
        {
            // XORs the same two values that Equals compares, so equal wrappers always get equal
            // hashes.
            return CudaMessageId.GetHashCode() ^ SourceId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            MessageWrapper item = obj as MessageWrapper;
            if (item != null)
            {
                return this.CudaMessageId.Equals(item.CudaMessageId) && this.SourceId.Equals(item.SourceId);
            }

            return false;
        }
    }

    public class ActionMessageWrapper : MessageWrapper
    {
        public System.Guid EventId { get; set; }

        public ActionMessageWrapper() { }

        public ActionMessageWrapper(CUDAInfo cudaInfo, Item source,  System.Guid eventId)
            : base(cudaInfo, source)
        {
            EventId = eventId;
        }

        public override int GetHashCode()
        {
            // Adding EventId keeps actions on the same message and source but from different
            // events apart.
            return CudaMessageId.GetHashCode() ^ SourceId.GetHashCode() ^ EventId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            ActionMessageWrapper item = obj as ActionMessageWrapper;
            if (item != null)
            {
                return this.CudaMessageId.Equals(item.CudaMessageId) && this.SourceId.Equals(item.SourceId) && this.EventId.Equals(item.EventId);
            }

            return false;
        }
    }

    /// <summary>
    /// A GroupMessageWrapper responsible for creation of a CUDAAlarm.
    /// </summary>
    public class GroupMessageWrapper : IMessageWrapper
    {
        public GroupMessageWrapper(CUDAInfo cudaInfo)
        {
            CudaInfo = cudaInfo;
        }

        public Item Source { get; set; }

        /// <summary>
        /// A GroupMessageWrapper don't have a source id.
        /// </summary>
        public FQID SourceId
        {
            get
            {
                // With no source id, a group wrapper is identified by its message id alone; for
                // example, two group wrappers with code 1500 are equal whatever their Source is.
                return null;
            }
        }

        public CUDAAlarm CudaAlarm
        {
            get { return CUDAAlarmFactory.CreateCUDAAlarm(CudaInfo); }
        }

        public CUDAInfo CudaInfo { get; set; }

        public int CudaMessageId
        {
            get
            {
                return CudaInfo.Code;
            }
        }

        public override int GetHashCode()
        {
            return CudaMessageId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            GroupMessageWrapper item = obj as GroupMessageWrapper;
            if (item != null)
            {
                return this.CudaMessageId.Equals(item.CudaMessageId);
            }

            return false;
        }
    }
    
    public class StateMessageWrapper : IMessageWrapper
    {
        public Common.State.IState State { get; private set; }

        public Item Source { get; set; }

        public CUDAInfo CudaInfo { get; set; }

        public StateMessageWrapper(Common.State.IState state, Item source, ICUDASourceMessageFactory sourceMessageFactory)
        {
            State = state;
            Source = source;
            CUDAInfo cUDAInfo = null;
            // Looks up the entry for the info derived from the state. On a miss CudaInfo stays
            // null, so CudaAlarm returns null and CudaMessageId returns -1.
            if (CUDAMessageMap.StateToCudaMap.TryGetValue(StateInfoFactory.GetStateInfo(State), out cUDAInfo))
            {
                // Message is written to the object returned by Clone rather than to the entry held
                // in StateToCudaMap.
                CudaInfo = cUDAInfo.Clone() as CUDAInfo;
                // The text comes from the receiver that CUDASourceMessageFactory picks for this
                // state type.
                CudaInfo.Message = sourceMessageFactory.GetReceiver(state, Source).GetMessage();
            }
        }

        public override int GetHashCode()
        {
            // Keys on state type and source rather than on the CUDA code, so two states of the
            // same type on the same source are equal even if their mapped codes differ.
            return State.StateType.GetHashCode() ^ SourceId.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            StateMessageWrapper item = obj as StateMessageWrapper;
            if (item != null)
            {
                return State.StateType.Equals(item.State.StateType) && SourceId.Equals(item.SourceId);
            }

            return false;
        }

        public CUDAAlarm CudaAlarm
        {
            get
            {
                if (CudaInfo != null)
                {
                    return CUDAAlarmFactory.CreateCUDAAlarm(CudaInfo);
                }
                return null;
            }
        }

        public int CudaMessageId
        {
            get
            {
                if (CudaInfo != null)
                {
                    return CudaInfo.Code;
                }

                // -1 marks a state that had no entry in StateToCudaMap.
                return -1;
            }
        }

        public FQID SourceId
        {
            get { return Source.FQID; }
        }
    }
}
