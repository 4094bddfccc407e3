using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Xml;
using Syncfusion.Pdf;
using VideoOS.Platform;
using VideoOS.Platform.Util;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.Properties;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Data;
using VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels.Utility;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.UI.Common.Controllers;
using VideoOS.UI.Common.Managers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.ViewModels
{
    /// <summary>
    /// What SearchReportViewModel offers to the classes that take it through this interface.
    /// </summary>
    public interface ISearchReportViewModel : INotifyPropertyChanged
    {
    }
}
