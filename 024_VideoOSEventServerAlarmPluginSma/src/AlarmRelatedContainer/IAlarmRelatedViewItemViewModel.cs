/*
 * Disposable view model contract: Init takes a message id and two GUIDs, and VisibleArtifact gets
 * or sets the AlarmRelated value shown.
 */
using System;
using VideoOS.Platform;

namespace VideoOS.EventServer.AlarmPlugin.SmartClient.Client.AlarmRelatedContainer
{
    public interface IAlarmRelatedViewItemViewModel : IDisposable
    {
        void Init(string retrieverMessageId, Guid windowId, Guid guid);

        AlarmRelated VisibleArtifact { get; set; }
    }
}
