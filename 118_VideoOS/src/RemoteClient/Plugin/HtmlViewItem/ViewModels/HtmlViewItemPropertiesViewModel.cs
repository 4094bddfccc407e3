/*
 * Backs the HTML item's properties panel. DisplayRenderingEngine pairs each rendering engine with
 * its localized label for the engine list. HtmlViewItemPropertiesViewModel copies the URL,
 * scaling, engine and toolbar state from the item when it is constructed, and it writes changed
 * values back into the item. After each change it raises UpdateEvent so the host can mark the item
 * modified. URL editing goes through a shared HtmlViewItemSetupWindowViewModel, which the New
 * command reopens in a setup window. Scaling is enabled only for the InternetExplorer engine, and
 * choosing any other engine resets scaling to none.
 */
using System;
using System.Collections.Generic;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.RemoteClient.Plugin.HtmlViewItem.resources;
using VideoOS.RemoteClient.Plugin.HtmlViewItem.Views;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using System.Windows;
using System.Runtime.InteropServices;

namespace VideoOS.RemoteClient.Plugin.HtmlViewItem.ViewModels
{
    public class DisplayRenderingEngine
    {
        public DisplayRenderingEngine(BrowserRenderingEngine RenderingEngine)
        {
            this.RenderingEngine = RenderingEngine;
        }

        public string LocalName
        {
            get
            {
                switch (RenderingEngine)
                {
                    case BrowserRenderingEngine.InternetExplorer:
                        return Strings.htmlRenderingEngineCompatibility;
                    case BrowserRenderingEngine.IEEdge:
                        return Strings.htmlRenderingEngineStandard;
                    // Any engine other than the two listed gets an empty label.
                    default:
                        return "";
                }
            }
        }

        public BrowserRenderingEngine RenderingEngine { get; }
    }

    /// <summary>
    /// Provides data for the HtmlViewItemPropertiesView.
    /// </summary>
    /// ComVisible has to be set on all WPF classes that was previously
    /// for legacy reasons used by the WPF/WinForms interop layer.
    [ComVisible(false)]
    public class HtmlViewItemPropertiesViewModel : ViewModelBase
    {
        private readonly HtmlViewItem _viewItem;
        private string _url;
        /// <summary>
        /// This list is static and shared by all instances. The Find in the constructor returns
        /// null for an engine that is not in it.
        /// </summary>
        private static readonly List<DisplayRenderingEngine> _displayRenderingEngines = new List<DisplayRenderingEngine> { new DisplayRenderingEngine(BrowserRenderingEngine.InternetExplorer), new DisplayRenderingEngine(BrowserRenderingEngine.IEEdge) };
        private DisplayRenderingEngine _selectedDisplayRenderingEngine;
        private bool _enableScalingComboBox;
        private readonly HtmlViewItemSetupWindowViewModel _htmlViewItemSetupViewModel;
        /// <summary>
        /// Each entry's position is the Scaling number stored on the item, with index 0 meaning no
        /// scaling. The order must therefore match the item's ScalingType values.
        /// </summary>
        private static readonly List<string> _scalingOptions = new List<string> { Strings.NoScaling, "1280x1024", "1024x768", "800x600", "640x480", "320x200" };
        private string _selectedScalingOption;
        private bool _hideToolbar;
        private DelegateCommand _newClickCommand;

        /// <summary>
        /// This event is fired when the model is to be updated.
        /// </summary>
        public event EventHandler UpdateEvent;


        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="viewItem">View item to use for current properties</param>
        public HtmlViewItemPropertiesViewModel(HtmlViewItem viewItem)
        {
            if (viewItem == null)
            {
                throw new ArgumentNullException("viewItem");
            }
            _viewItem = viewItem;
            _htmlViewItemSetupViewModel = new HtmlViewItemSetupWindowViewModel(viewItem);
            _url = _htmlViewItemSetupViewModel.URL;
            // Indexing by the stored Scaling throws if that value lies outside 0 to 5, for example
            // when it comes from an item read from XML.
            _selectedScalingOption = _scalingOptions[viewItem.Scaling];

            // The result is null when the item's engine is not one of the two listed engines.
            _selectedDisplayRenderingEngine = _displayRenderingEngines.Find(x => x.RenderingEngine == viewItem.RenderingEngine);
            _enableScalingComboBox = viewItem.RenderingEngine == BrowserRenderingEngine.InternetExplorer;
            _hideToolbar = viewItem.HideNavigationBar;
        }

        public string URL
        {
            get { return _url; }
            // This setter does not change the item's Url; the item is only updated when the setup
            // window accepts OK. It forwards the value to the setup view model and raises
            // UpdateEvent even when the value is unchanged.
            set
            {
                SetProperty(ref _url, value, nameof(URL));
                _htmlViewItemSetupViewModel.URL = _url;
                FireUpdateEvent();
            }
        }

        public List<DisplayRenderingEngine> DisplayRenderingEngines
        {
            get { return _displayRenderingEngines; }
        }

        public DisplayRenderingEngine SelectedDisplayRenderingEngine
        {
            get { return _selectedDisplayRenderingEngine; }
            set
            {
                // Example: switching to IEEdge sets the item's engine and disables scaling. It
                // then selects the NoScaling label, whose setter stores Scaling 0 on the item and
                // raises its own UpdateEvent before the one below.
                if (SetProperty(ref _selectedDisplayRenderingEngine, value, nameof(SelectedDisplayRenderingEngine)))
                {
                    _viewItem.RenderingEngine = _selectedDisplayRenderingEngine.RenderingEngine;
                    if (_selectedDisplayRenderingEngine.RenderingEngine == BrowserRenderingEngine.InternetExplorer)
                    {
                        EnableScalingComboBox = true;
                    }
                    else
                    {
                        EnableScalingComboBox = false;
                        SelectedScalingOption = ScalingOptions[ScalingOptions.IndexOf(Strings.NoScaling)];
                    }
                    FireUpdateEvent();
                }
            }
        }

        public bool EnableScalingComboBox
        {
            set { SetProperty(ref _enableScalingComboBox, value, nameof(EnableScalingComboBox)); }
            get
            {
                return _enableScalingComboBox;
            }
        }

        public List<string> ScalingOptions
        {
            get { return _scalingOptions; }
        }

        public string SelectedScalingOption
        {
            get
            {
                return _selectedScalingOption;
            }
            set
            {
                if (SetProperty(ref _selectedScalingOption, value, nameof(SelectedScalingOption)))
                {
                    // IndexOf maps the label back to its position, so "1024x768" stores 2. A
                    // string that is not in the list would store -1.
                    _viewItem.Scaling = _scalingOptions.IndexOf(_selectedScalingOption);
                    FireUpdateEvent();
                }
            }
        }

        public bool HideToolbar
        {
            get { return _hideToolbar; }
            set
            {
                if (SetProperty(ref _hideToolbar, value, nameof(HideToolbar)))
                {
                    _viewItem.HideNavigationBar = value;
                    FireUpdateEvent();
                }
            }
        }

        public DelegateCommand NewClickCommand =>
            _newClickCommand ?? (_newClickCommand = new DelegateCommand(
                param =>
                {
                    NewButtonClick();
                }));

        /// <summary>
        /// Reuses the setup view model that URL edits also feed. On OK the window has already
        /// written the item's Url, so assigning URL copies it into this view model and raises
        /// UpdateEvent.
        /// </summary>
        private void NewButtonClick()
        {
            var setupDialog = new HtmlViewItemSetupWindow { DataContext = _htmlViewItemSetupViewModel };
            setupDialog.ShowDialog();
            if (setupDialog.DialogResult.HasValue)
            {
                if (setupDialog.DialogResult.Value == true)
                {
                    URL = _viewItem.Url;
                    return;
                }
            }
            // A cancelled or closed dialog clears any error message, so it does not appear the
            // next time the window opens.
            _htmlViewItemSetupViewModel.ErrorMessage = "";
        }

        /// <summary>
        /// Each raise reaches the HtmlPropertiesControl handler, which marks the item modified.
        /// </summary>
        public void FireUpdateEvent()
        {
            if (UpdateEvent != null)
            {
                UpdateEvent(this, new EventArgs());
            }
        }
    }
}
