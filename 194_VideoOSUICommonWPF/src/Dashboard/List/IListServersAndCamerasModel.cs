/*
 * Declares a model for server and camera lists. It holds CPU and RAM figures as text and GPU
 * details as an observable collection. It takes tile updates, adds servers or cameras, and
 * refreshes one item or all items asynchronously.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

using VideoOS.UI.Common.WPF.Dashboard.Interfaces;
using VideoOS.UI.Common.WPF.Dashboard.Tiles;

namespace VideoOS.UI.Common.WPF.Dashboard.List
{
    public interface IListServersAndCamerasModel
    {
        string CpuUsage { get; set; }
        string RamUsage { get; set; }
        ObservableCollection<GpuInformation> GpuItems { get; set; }

        void Update(IDashboardTileViewModel tile);
        Task RefreshServerItem();
        Task RefreshServerItems();
        void AddServers(IEnumerable<Server> servers);
        Task RefreshCameraItem();
        Task RefreshCameraItems();
        void AddCameras(IEnumerable<Camera> cameras);

        void Dispose();
    }
}
