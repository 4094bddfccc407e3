using System.Windows.Controls;
using VideoOS.RemoteClient.Application.Common;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Data.Export;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;

namespace VideoOS.RemoteClient.Application.UI.Export.GeneralSection
{
    /// <summary>
    /// Creates the UI component to summarize information about the export format's media segment, audio segment, and detail report.    
    /// </summary>
    public partial class Footer : UserControl
    {
        internal FooterViewModel ViewModel { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="Footer" /> class.
        /// </summary>
        public Footer()
        {
            ViewModel = new FooterViewModel();
            DataContext = ViewModel;
            InitializeComponent();
        }

        /// <summary>
        /// The footer view model always gets the interval; the size estimate is only set up when
        /// the data is ExportData.
        /// </summary>
        internal void Initialize(ControllerManager controllerManager, TimeIntervalData timeIntervalData)
        {
            ViewModel.Initialize(controllerManager, timeIntervalData);

            ExportData exportData = timeIntervalData as ExportData;
            // For any other TimeIntervalData the estimator is never initialized and keeps its
            // default view model.
            if (exportData != null)
            {
                _estimateSizeControl.Initialize(exportData, controllerManager);
            }
        }
    }
}
