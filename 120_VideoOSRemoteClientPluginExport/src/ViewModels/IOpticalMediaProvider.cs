using System.Collections.ObjectModel;

namespace VideoOS.RemoteClient.Plugin.Export.ViewModels
{
    /// <summary>
    /// The optical media recorders that the export dialog offers.
    /// </summary>
    public interface IOpticalMediaProvider
    {
        bool IsPrerequisitesSatisfied { get; }

        void DetectRecorders();

        ReadOnlyCollection<OpticalMediaRecorderViewModel> DetectedRecorders { get; }
    }
}
