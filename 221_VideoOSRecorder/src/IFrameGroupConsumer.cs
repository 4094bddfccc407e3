/*
 * Declares the contract for receiving frame groups, each with its expected recording frame rate
 * and keyframe interval, plus sequence breaks and prebuffer clearing.
 */
using System;
using System.Data.OleDb;

using VideoOS.Platform.Database;
using VideoOS.Platform.Database.Utils;
using VideoOS.Recorder.MirrorSQL;

namespace VideoOS.Recorder
{
    internal interface IFrameGroupConsumer
    {
        void PutFrameGroup(VideoOS.Common.Integration.Media.IFrameGroup frameGroup, double expectedRecordingFps, double keyframeInterval);
        void BreakSequence(DateTime newCommitTime);
        void ClearPrebuffer();
    }
}
