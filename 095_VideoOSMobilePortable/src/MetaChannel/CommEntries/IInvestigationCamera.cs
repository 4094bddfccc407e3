using System;

namespace VideoOS.Mobile.Portable.MetaChannel.CommEntries
{
    /// <summary>
    /// One camera of an investigation with the ids of its exports.
    /// </summary>
    public interface IInvestigationCamera : IInvestigationExports
    {
        Guid CameraId { get; }
        Guid RelatedMicrophone { get; }
        Guid RelatedSpeaker { get; }
        string CameraName { get; }
    }
}
