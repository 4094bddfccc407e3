/*
 * Reads GPU information as a bindable collection and writes updates back one item at a time.
 */
using System.Collections.ObjectModel;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    public interface IGPUInfoWrapper
    {
        ObservableCollection<GpuInformation> GetGPUInformation();

        void UpdateGPUInformation(GpuInformation info);
    }
}
