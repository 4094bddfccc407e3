using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.DrarivelComponents.Report.UI;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data
{
    /// <summary>
    /// What SearchReportClientMessage offers to the classes that take it through this interface.
    /// </summary>
    public interface ISearchReportClientMessage : IClientMessage
    {
        void SetErrorState(IEnumerable<string> errorMessages);
        void UpdateStates(int progress);
    }
}
