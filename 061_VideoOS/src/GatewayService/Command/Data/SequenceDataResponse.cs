/*
 * Converts the SDK's sequence entries into serialisable entries, keeping their order, and exposes
 * them under the property named array.
 */
using System.Collections.Generic;
using VideoOS.Platform.Util;

namespace VideoOS.GatewayService.Command.Data
{
    public class SequenceDataResponse : Response
    {
        /// <summary>
        /// An empty input gives an empty list; a null array throws in the foreach.
        /// </summary>
        internal SequenceDataResponse(SequenceEntry[] seqs)
        {
            TaskResult = TaskResultEnum.Success;
            List<SequenceDataEntry> list = new List<SequenceDataEntry>();

            foreach (var seq in seqs)
            {
                list.Add(new SequenceDataEntry(seq.TimeBeginField, seq.TimeTriggedField, seq.TimeEndField));
            }

            array = list;
        }

        public List<SequenceDataEntry> array
        {
            get; set;
        }
    }
}
