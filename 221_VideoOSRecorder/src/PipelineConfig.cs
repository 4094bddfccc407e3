/*
 * Reads media pipeline limits from the pipeline XML element, converting millisecond values to
 * TimeSpan and kilobyte stack sizes to bytes. Most values are range-checked by the reader;
 * maxframesinqueue and maxbytesinqueue are read without bounds.
 */
using System;
using System.Xml;
using VideoOS.Recorder.PrivateConfigXmlExtensions;

namespace VideoOS.Recorder
{
    internal sealed class PipelineConfig : IPipelineConfig
    {
        public int GopFrameCountLimit { get; private set; }
        public int GopByteCountLimit { get; private set; }
        public TimeSpan GopTimeSpanLimit { get; private set; }
        public TimeSpan AudioGopTimeSpan { get; private set; }
        public TimeSpan MetadataGopTimeSpan { get; private set; }
        public TimeSpan AudioBurstDelay { get; private set; }
        public int LiveThreadMaxStackSize { get; private set; }
        public int MaxFramesInQueue { get; private set; }
        public UInt64 MaxBytesInQueue { get; private set; }
        public int ProcessingThreadMaxStackSize { get; private set; }
        public TimeSpan MaxActiveTimePipeline2 { get; private set; }

        /// <summary>
        /// Initializes config from the pipeline child XmlElement.
        /// </summary>
        /// <param name="pipelineNode"></param>
        public void Initialize(XmlElement pipelineNode)
        {
            if (pipelineNode is null)
            {
                throw new ArgumentNullException(nameof(pipelineNode));
            }

            GopFrameCountLimit = pipelineNode.ReadChildElementValueAsInt32("gopframecountlimit", 1, 10000);
            // Range 1048576 to 31457280 bytes, which is 1 MB to 30 MB.
            GopByteCountLimit = pipelineNode.ReadChildElementValueAsInt32("gopbytecountlimit", 1048576, 31457280); /* 1048576 1MB */
            // Millisecond limits: the GOP span is 1 s to 10 min, the audio and metadata spans are
            // 1 ms to 30 s, and the audio burst delay is 0 to 100 ms.
            GopTimeSpanLimit = TimeSpan.FromMilliseconds(pipelineNode.ReadChildElementValueAsInt32("goptimespanlimit", 1000, 600000));
            AudioGopTimeSpan = TimeSpan.FromMilliseconds(pipelineNode.ReadChildElementValueAsInt32("audiogoptimespan", 1, 30000));
            MetadataGopTimeSpan = TimeSpan.FromMilliseconds(pipelineNode.ReadChildElementValueAsInt32("metadatagoptimespan", 1, 30000));
            AudioBurstDelay = TimeSpan.FromMilliseconds(pipelineNode.ReadChildElementValueAsInt32("audioburstdelay", 0, 100));
            MaxFramesInQueue = pipelineNode.ReadChildElementValueAsInt32("maxframesinqueue");
            MaxBytesInQueue = pipelineNode.ReadChildElementValueAsUInt64("maxbytesinqueue");
            // 0 to 3600000 ms, which is up to one hour.
            MaxActiveTimePipeline2 = TimeSpan.FromMilliseconds(pipelineNode.ReadChildElementValueAsInt32("maxactivetimepipeline2", 0, 3600000));

            // The indexer returns the first child element named liveThread, or null if there is
            // none. Example: maxStackSizeKB 256 gives 262144 bytes; the 1024 KB cap keeps the
            // product at most 1048576, well within int.
            var liveThreadNode = pipelineNode["liveThread"];
            // convert to bytes
            LiveThreadMaxStackSize = (int)(1024 * (ulong)liveThreadNode.ReadAttributeAsInt32("maxStackSizeKB", 0, 1024));

            // Same conversion and range as the live thread; 0 KB gives 0 bytes.
            var processingThreadNode = pipelineNode["processingThread"];
            // convert to bytes
            ProcessingThreadMaxStackSize = (int)(1024 * (ulong)processingThreadNode.ReadAttributeAsInt32("maxStackSizeKB", 0, 1024));
        }
    }
}
