/*
 * Bundles one CUDA alarm with its CUDAInfo, message id and source, given both as FQID and as Item;
 * only CudaInfo can be set.
 */
using VideoOS.CUDAPlugin.CUDAComm;
using VideoOS.Platform;

namespace VideoOS.CUDAPlugin.MessageHandlers
{
    public interface IMessageWrapper
    {
        CUDAAlarm CudaAlarm { get; }

        CUDAInfo CudaInfo { get; set; }

        int CudaMessageId { get; }

        FQID SourceId { get; }

        Item Source { get; }
    }
}
