/*
 * Hosts a WPF LPR workspace view inside a Windows Forms view item and keeps every live view in
 * static state, so a search filter can reach all of them. The constructor builds the hidden view
 * and its view model; Init sets the view up, shows it and records it as the main view or as one of
 * the detached views; Close removes it from that record and then tears down the view, the model
 * and the host. SetSearchFilter takes the shared lock, switches to the LPR workspace when no view
 * is recorded yet, and then hands the plate and country to each recorded view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using VideoOS.LPR.Plugin.Client.Communication;
using VideoOS.LPR.Plugin.Client.LPRWorkspace.ViewModels;
using VideoOS.Platform.Client;
using VideoOS.Platform;
using System.Windows;
using System.Windows.Forms.Integration;

namespace VideoOS.LPR.Plugin.Client.LPRWorkspace
{
    public class LPRWorkspaceViewItemUserControl : ViewItemUserControl
    {
        /// <summary>
        /// When no view is recorded, the shown workspace is first set to the LPR workspace; the
        /// filter then goes only to the views recorded at that moment.
        /// </summary>
        internal static void SetSearchFilter(string licensePlate, string countryCode)
        {
            lock (_staticViewRefLock)
            {
                if (_detachedViews.Count == 0 && _mainView == null)
                {
                    foreach (VideoOS.Platform.Item item in ClientControl.Instance.GetWorkSpaceItems())
                    {
                        if (item.FQID.ObjectId == LPR.Plugin.Constants.LPRWorkspaceId)
                        {
                            ClientControl.Instance.ShownWorkSpace = item;
                            break;
                        }
                    }
                }
                if (_mainView != null)
                {
                    _mainView.SetSearchFilter(licensePlate, countryCode);
                }
                foreach (LPRWorkspaceView view in _detachedViews)
                {
                    view.SetSearchFilter(licensePlate, countryCode);
                }
            }
        }

        /// <summary>
        /// Static record shared by every instance: at most one view from the main window and any
        /// number from detached windows, all read and changed only under this lock.
        /// </summary>
        private static object _staticViewRefLock = new object();
        private static LPRWorkspaceView _mainView = null;
        private static List<LPRWorkspaceView> _detachedViews = new List<LPRWorkspaceView>();

        private ElementHost _elementHost;       
        private ServerCommunication _serverCommunication;
        private LPRWorkspaceView _view;
        private LPRWorkspaceViewModel _lprWorkspaceViewModel;
        private ViewItemManager _viewItemManager;


        public LPRWorkspaceViewItemUserControl(ServerCommunication serverCommunication, ViewItemManager viewItemManager)
        {
            _serverCommunication = serverCommunication;
            _viewItemManager = viewItemManager;

            InitializeComponent();
            _elementHost = new ElementHost();
            _elementHost.Dock = System.Windows.Forms.DockStyle.Fill;
            _view = new LPRWorkspaceView();
            // Stays hidden until Init has set the view up with its view model.
            _view.Visibility = Visibility.Hidden;
            // The view model receives the view's WPF dispatcher along with the server
            // communication object.
            _lprWorkspaceViewModel = new LPRWorkspaceViewModel(_serverCommunication, _view.Dispatcher);
            // Registers the WPF view with the platform's automatic theming before it is placed in
            // the host.
            ClientControl.Instance.RegisterUIControlForAutoTheming(_view);
            _elementHost.Child = _view;
            Controls.Add(_elementHost);
        }

        public override void Init()
        {
            base.Init();

            // A window whose FQID ObjectId differs from its Kind is counted as detached; otherwise
            // this view belongs to the main window.
            bool isDetached = WindowInformation.Window.FQID.ObjectId != WindowInformation.Window.FQID.Kind;

            _view.Init(_lprWorkspaceViewModel, _serverCommunication, _viewItemManager);
            _view.Visibility = Visibility.Visible;
            lock (_staticViewRefLock)
            {
                if (isDetached)
                {
                    _detachedViews.Add(_view);
                }
                else
                {
                    // A later Init in the main window replaces any earlier main view reference
                    // rather than adding to it.
                    _mainView = _view;
                }               
            }

        }

        public override void Close()
        {
            base.Close();
            lock (_staticViewRefLock)
            {
                // A view sits either in the main slot or in the detached list, so only one of the
                // two is searched.
                if (_mainView != null && _mainView.Equals(_view))
                {
                    _mainView = null;
                }
                else
                {
                    foreach (LPRWorkspaceView view in _detachedViews)
                    {
                        if (view.Equals(_view))
                        {
                            // The break right after Remove stops the foreach before it would step
                            // over a list that has just been changed.
                            _detachedViews.Remove(_view);
                            break;
                        }
                    }
                }
            }

            // Teardown comes after the view is removed from the static record, so SetSearchFilter
            // can no longer reach this view once it is being closed.
            _view.Close();
            _lprWorkspaceViewModel.Close();
            // The WPF child is detached from the host before the host is disposed.
            _elementHost.Child = null;
            _elementHost.Dispose();
        }

        public override bool ShowToolbar
        {
            get { return false; }
        }

        public override bool Selectable
        {
            get
            {
                return false;
            }
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // LPRWorkpaceViewItemUserControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Name = "LPRWorkpaceViewItemUserControl";
            ResumeLayout(false);

        }

        #endregion
    }
}
