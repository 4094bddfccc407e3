/*
 * Maps a sequence-parameter type (motion, recording, or recording with trigger) to the matching
 * platform sequence data-type Guid through an extension method on SequenceParams.
 */
using System;
using VideoOS.Mobile.Management;
using VideoOS.Mobile.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Windows.Log;
using VideoOS.Platform;
using VideoOS.Platform.Data;
namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal static class SequenceParamsExtesions
    {
        public static Guid GetDataType(this SequenceParams param)
        {
            // Any other sequence type matches no case and returns Guid.Empty, so callers get an
            // empty Guid rather than an exception.
            Guid dataType = Guid.Empty;
            switch (param.Type)
            {
                case SequenceParamsHelper.SequenceType.Motion:
                    dataType = DataType.SequenceTypeGuids.MotionSequence;
                    break;
                case SequenceParamsHelper.SequenceType.Recording:
                    dataType = DataType.SequenceTypeGuids.RecordingSequence;
                    break;
                case SequenceParamsHelper.SequenceType.RecordingWithTrigger:
                    dataType = DataType.SequenceTypeGuids.RecordingWithTriggerSequence;
                    break;
            }
            return dataType;
        }
    }
}
