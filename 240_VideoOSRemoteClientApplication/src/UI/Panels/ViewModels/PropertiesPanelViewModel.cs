/*
 * Drives the side panel that shows properties for the view item selected in a workroom or in its
 * linked child workrooms. While activated, the panel listens to selection changes on the workroom
 * and its children, and to children being added or removed, so each change calls Update with the
 * workroom that holds the selection. Update picks a panel state and builds new content through
 * ViewItemPropertyFactoryVisitor, which each content type dispatches to by its own type. Before
 * swapping content, Update tears down and disposes the old content, including Windows Forms
 * controls wrapped in a scrollable host. Deactivation unsubscribes and runs Update again, which
 * clears the content.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.ContentTypes;
using VideoOS.RemoteClient.Application.Data.ContentTypes.AudioContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.EmptyContentType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.ReportingType;
using VideoOS.RemoteClient.Application.Data.ContentTypes.UnknownContentType;
using VideoOS.RemoteClient.Application.DRARIVEL;
using VideoOS.RemoteClient.Application.UI.Panels.ViewModels.PropertiesPanel;
using VideoOS.UI.Common.WPF.Utils.FormIntegration;
using VideoOS.Utilities.Validation;
using System.Windows.Interop;
using VideoOS.UI.Common.WPF.Annotations;
using ScrollableWindowsFormsHost = VideoOS.Platform.UI.ScrollableWindowsFormsHost;

namespace VideoOS.RemoteClient.Application.UI.Panels.ViewModels
{
    public class PropertiesPanelViewModel : PanelViewModelBase
    {
        /// <summary>
        /// Set in OnActivated and cleared in OnDeactivated; Update checks it together with
        /// IsActive, so any Update after deactivation produces no content.
        /// </summary>
        private bool _activated;
        private PropertiesPanelState _state;
        /// <summary>
        /// Holds whatever the visitor produced (a properties view model, a WPF control or a
        /// ScrollableWindowsFormsHost) or null; Update disposes it when it is replaced.
        /// </summary>
        private object _content;

        public PropertiesPanelViewModel([NotNull] SidePanelsViewModel parentViewModel, [NotNull] IWorkroom workroom) : base(parentViewModel, workroom)
        {
        }

        public PropertiesPanelState PropertiesPanelState 
        {
            get => _state;
            set => SetProperty(ref _state, value, () => PropertiesPanelState);
        }

        public object Content
        {
            get => _content;
            set => SetProperty(ref _content, value, () => Content);
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            
            _activated = true;

            // Every subscription made here is removed in the same shape in OnDeactivated, so both
            // methods must change together.
            Workroom.LinkedWorkroomChildrenChanged += Workroom_LinkedWorkroomChildrenChanged;
            Workroom.ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;

            IWorkroom selectedWorkroom = null;
            if (Workroom.ViewSelector.SelectedViewItem != null)
            {
                selectedWorkroom = Workroom;
            }

            // Children are scanned after the parent, so a child's selection overrides the
            // parent's, and the last child in enumeration order with a selection wins; with the
            // parent and two children all selected, the second child is passed to Update.
            foreach (var childWorkroom in WorkroomExtension.FindAllWorkroomsInHierarchy(Workroom, true))
            {
                childWorkroom.ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;
                if (childWorkroom.ViewSelector.SelectedViewItem != null)
                {
                    selectedWorkroom = childWorkroom;
                }
            }

            Update(selectedWorkroom);
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            // Cleared before the Update below so Update takes the no-properties path and disposes
            // the current content; the workroom search only decides which workroom is passed.
            _activated = false;

            Workroom.LinkedWorkroomChildrenChanged -= Workroom_LinkedWorkroomChildrenChanged;
            Workroom.ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;

            IWorkroom selectedWorkroom = null;
            if (Workroom.ViewSelector.SelectedViewItem != null)
            {
                selectedWorkroom = Workroom;
            }

            foreach (var childWorkroom in WorkroomExtension.FindAllWorkroomsInHierarchy(Workroom, true))
            {
                childWorkroom.ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;
                if (childWorkroom.ViewSelector.SelectedViewItem != null)
                {
                    selectedWorkroom = childWorkroom;
                }
            }

            Update(selectedWorkroom);
        }

        private void Workroom_LinkedWorkroomChildrenChanged(object sender, WorkroomChildrenChangedEventArgs e)
        {
            // Children whose root window manager is not the same instance as this workroom's are
            // ignored; the object casts force a reference comparison.
            if ((object)e.ChildWorkroom.WindowManager.GetRootWindowManager != (object)Workroom.WindowManager.GetRootWindowManager)
                return;
            
            // Keeps selection subscriptions in step with children that are added or removed while
            // the panel is active.
            if (e.IsAdded)
                e.ChildWorkroom.ViewSelector.SelectedViewItemChanged += ViewSelector_SelectedViewItemChanged;
            else 
                e.ChildWorkroom.ViewSelector.SelectedViewItemChanged -= ViewSelector_SelectedViewItemChanged;
        }

        private void ViewSelector_SelectedViewItemChanged(object sender, SelectedViewItemChangedEventArgs e)
        {
            // Uses the selector's SelectedWorkroom rather than the panel's own Workroom, so a
            // selection inside a child workroom shows that child's item.
            var viewSelector = (WorkroomViewSelector) sender;
            Update(viewSelector.SelectedWorkroom);
        }

        /// <summary>
        /// Computes the new state and content, disposes the old content if it differs, then
        /// publishes both; a null workroom or no selected item leaves NoPropertiesAvailable with
        /// null content.
        /// </summary>
        private void Update([CanBeNull] IWorkroom workroom)
        {
            object newFormControl = null;
            var newPanelState = PropertiesPanelState.NoPropertiesAvailable;
            if (IsActive && _activated && workroom != null && workroom.ViewSelector.SelectedViewItem != null)
            {
                var viewGroup = ControllerManager.ApplicationController.Configuration.ViewGroupManager.GetViewGroupContaining(workroom.ViewSelector.SelectedViewItem);
                // Items in a read-only view group get no properties control, only the
                // ViewItemReadOnly state.
                if (viewGroup != null && viewGroup.ReadOnly)
                {
                    newPanelState = PropertiesPanelState.ViewItemReadOnly;
                }
                else
                {
                    var contentType = ContentTypesManager.GetContentTypeUsingViewItem(workroom.ViewSelector.SelectedViewItem);
                    if (contentType != null)
                    {
                        // The visitor's result decides the state: any non-null object means
                        // PropertiesAvailable, null falls back to NoPropertiesAvailable.
                        newFormControl = contentType.AcceptVisitor(new ViewItemPropertyFactoryVisitor(workroom, workroom.ViewSelector.SelectedViewItem));
                        if (newFormControl != null)
                        {
                            newPanelState = PropertiesPanelState.PropertiesAvailable;
                        }
                    }
                }
            }

            // A reference comparison; when the same object comes back, it is neither closed nor
            // disposed.
            if (Content != newFormControl)
            {
                if (Content is IDisposable disposable)
                {
                    // The host's Tag is the properties control stored by
                    // CreateDefaultPropertiesControl, so it is closed and the keyboard sink
                    // unregistered before the host is disposed.
                    if (Content is ScrollableWindowsFormsHost swfh)
                    {
                        if (swfh.Tag is ContentPropertiesControlBase contentProperties)
                        {
                            contentProperties.Close();
                        }
                        if (swfh is IKeyboardInputSink input && input.KeyboardInputSite != null)
                        {
                            input.KeyboardInputSite.Unregister();
                        }
                        // Detaching Child and Tag before Dispose leaves the Windows Forms control
                        // and the properties object unreferenced by the disposed host.
                        swfh.Child = null;
                        swfh.Tag = null;
                    }

                    disposable.Dispose();
                }
            }
            
            // State is set before Content, so listeners to Content already see the matching state.
            PropertiesPanelState = newPanelState;
            Content = newFormControl;
        }

        /// <summary>
        /// Maps each content type to what the panel shows for the selected item, returning null
        /// when no properties are available.
        /// </summary>
        private sealed class ViewItemPropertyFactoryVisitor : IContentTypeVisitor
        {
            private readonly ViewItemBase _viewItem;
            private readonly IWorkroom _workroom;
            private readonly IWindowManager _windowManager;
            private readonly IControllerManager _controllerManager;

            public ViewItemPropertyFactoryVisitor([NotNull] IWorkroom workroom, [NotNull] ViewItemBase viewItem)
            {
                workroom.NullCheck();
                viewItem.NullCheck();

                _workroom = workroom;
                _windowManager = _workroom.WindowManager;
                _controllerManager = _windowManager.ControllerManager;
                _viewItem = viewItem;
            }

            public object Visit(ContentTypeBase contentType)
            {
                return CreateDefaultPropertiesControl(contentType);
            }

            public object Visit(AudioContentType audioContentType)
            {
                // The item is cast to AudioViewItem, which throws InvalidCastException for any
                // other item type; when the check fails the result is null and the panel shows no
                // properties.
                return AudioPropertiesViewModel.CanCreatePropertyViewModel(_controllerManager, (AudioViewItem)_viewItem) ? new AudioPropertiesViewModel(_controllerManager, (AudioViewItem)_viewItem) : null;
            }

            public object Visit(CameraContentType cameraContentType)
            {
                // The check uses the controller manager, but the view model itself is built from
                // the workroom and the camera item.
                return CameraPropertiesViewModel.CanCreatePropertyViewModel(_controllerManager, (CameraViewItem)_viewItem) ? new CameraPropertiesViewModel(_workroom, (CameraViewItem)_viewItem) : null;
            }

            public object Visit(EmptyContentType emptyContentType)
            {
                // Empty view items never have properties.
                return null;
            }

            public object Visit(ReportingContentType reportingContentType)
            {
                return CreateDefaultPropertiesControl(reportingContentType);
            }

            public object Visit(UnknownContentType unknownContentType)
            {
                return CreateDefaultPropertiesControl(unknownContentType);
            }

            public object Visit(PlatformContentType platformContentType)
            {
                var viewItem = (PlatformViewItem)_viewItem;
                // A properties view model exists only when DRARIVELPluginAvailable is true;
                // otherwise null.
                return viewItem.DRARIVELPluginAvailable ? new PlatformPropertiesViewModel(viewItem) : null;
            }

            private object CreateDefaultPropertiesControl(ContentTypeBase contentType)
            {
                // A null result from the content type leads to a null return, which Update turns
                // into NoPropertiesAvailable.
                var propertiesControl = contentType.GeneratePropertiesControl(_viewItem, _workroom);
                if (propertiesControl != null)
                {
                    if (propertiesControl.IsWpf)
                    {
                        return propertiesControl.WpfControl;
                    }
                    // The Windows Forms control is themed, then hosted; Tag keeps the properties
                    // control so Update can call Close on it before disposal.
                    _controllerManager.ThemeController.AddWinFormControl(propertiesControl.FormControl);
                    ScrollableWindowsFormsHost windowsFormsHost = new ScrollableWindowsFormsHost
                    {
                        Child = propertiesControl.FormControl,
                        Tag = propertiesControl
                    };
                    return windowsFormsHost;
                    
                }
                return null;
            }
        }
    }
}
