/*
 * Holds the viewer panel's log tabs and the selected one, and opens the export dialog for that
 * tab. The factory creates one tab per log kind enabled in TabVisibility, each with its own log
 * reader, and returns the panel only as IDisposable; disposing it disposes every tab and empties
 * the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using VideoOS.Diagnostics.Logging;
using VideoOS.LogServer.Communication.Readers;
using VideoOS.LogViewer.Oem;
using VideoOS.LogViewer.UI.Views;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using Visibility = System.Windows.Visibility;

namespace VideoOS.LogViewer.UI.ViewModels
{
    internal class LogViewerPanelViewModel : ViewModelBase, IDisposable
    {
        private readonly ILog _logger;
        private ITab _selectedTab;

        private readonly IOemResourceHandler _oemResourceHandler;

        public IList<ITab> Tabs { get; }

        public ITab SelectedTab
        {
            get
            {
                return _selectedTab;
            }
            set
            {
                SetProperty(ref _selectedTab, value);
            }
        }

        public ICommand ExportCommand { get; }

        public Visibility Visibility
        {
            get
            {
                // Computed on each read and never announced as changed; with no tabs the panel is
                // hidden rather than collapsed.
                return Tabs != null && Tabs.Count > 0 ? Visibility.Visible : Visibility.Hidden;
            }
        }

        public LogViewerPanelViewModel(
            IList<ITab> tabs,
            IOemResourceHandler oemResourceHandler,
            ILog logger)
        {
            if (tabs == null) throw new ArgumentNullException("tabs");
            if (oemResourceHandler == null) throw new ArgumentNullException("oemResourceHandler");
            if (logger == null) throw new ArgumentNullException("logger");

            Tabs = tabs;
            // The first tab is selected by default; an empty list leaves SelectedTab null.
            SelectedTab = Tabs.FirstOrDefault();

            _oemResourceHandler = oemResourceHandler;
            _logger = logger;

            ExportCommand = new DelegateCommand(_ => Export());
        }

        private void Export()
        {
            // Opens a modal export window for the tab selected at this moment; with no tab,
            // SelectedTab is null and the export view model's constructor throws
            // ArgumentNullException.
            var exportWindowViewModel = ExportWindowViewModelFactory.Create(SelectedTab, _oemResourceHandler, _logger);
            var exportWindow = new ExportWindow(exportWindowViewModel);
            exportWindow.ShowDialog();
        }

        #region IDisposable implementation

        private bool _disposed;

        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                foreach (var tab in Tabs)
                {
                    tab.Dispose();
                }

                // Emptying the list after disposal leaves no disposed tabs behind, so Visibility
                // then reads Hidden.
                Tabs.Clear();
            }

            _disposed = true;
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion
    }

    public static class LogViewerPanelViewModelFactory
    {
        public static IDisposable Create(ILog logger, IOemResourceHandler oemResourceHandler, string language, TabVisibility tabVisibility)
        {
            var tabs = new List<ITab>();

            // Tabs are added in the order system, audit, rule, which fixes their list order and
            // makes the first enabled kind the default selection.
            if (tabVisibility.IsSystemLogVisible)
            {
                var reader = LogReaderFactory.Create(logger);
                tabs.Add(new SystemLogTabViewModel(reader, language));
            }

            if (tabVisibility.IsAuditLogVisible)
            {
                var reader = LogReaderFactory.Create(logger);
                tabs.Add(new AuditLogTabViewModel(reader, language));
            }

            if (tabVisibility.IsRuleLogVisible)
            {
                var reader = LogReaderFactory.Create(logger);
                tabs.Add(new RuleLogTabViewModel(reader, language));
            }
            return new LogViewerPanelViewModel(tabs, oemResourceHandler, logger);
        }
    }
}
