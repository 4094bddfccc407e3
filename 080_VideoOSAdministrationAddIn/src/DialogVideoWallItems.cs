namespace VideoOS.Administration.AddIn
{
    using Infragistics.Win.Misc;
    using Infragistics.Win.UltraWinTree;
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Windows.Forms;
    using VideoOS.Administration.AddIn.Properties;
    using VideoOS.Administration.Controls;
    using VideoOS.Common.Controls;
    using VideoOS.Common.Integration;
    using VideoOS.Common.Integration.Rule;
    using VideoOS.Management.VmoClient;

    /// <summary>
    /// Picks one monitor of a single video wall and stores the monitor's GUID text.
    /// </summary>
    public class PickerVideoWallMonitor : IPicker
    {
        private Guid videoWallId;

        public PickerVideoWallMonitor(string videoWallId)
        {
            // Parsed at construction, so a malformed wall ID throws before any dialog opens.
            this.videoWallId = new Guid(videoWallId);
        }

        /// <summary>
        /// Note that user input is percieved as a string when passed along the Picker interface.
        /// This may then be stored or passed to recipient of the chosen string.
        /// </summary>
        /// <param name="selection">Text when the picker is opened</param>
        /// <returns>The value chosen. Null or empty string if no selection is done.</returns>
        public string GetChoice(string selection)
        {
            using (DialogVideoWallItems dlg = new DialogVideoWallItems())
            {
                // Loads the tree before showing, because the caption and the OK rule both follow
                // the loaded hierarchy.
                dlg.LoadTreeMonitors(videoWallId);

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // SelectedId is the selected node's Key. Keys must therefore be GUID text for
                    // GetDisplayString and ValidateSelectionExists to resolve them later.
                    selection = dlg.SelectedId;
                }
            }
            return selection;
        }

        public string GetDisplayString(string selection)
        {
            try
            {
                VideoWall videoWall = VideoOS.Administration.Client.StaticApp.App.VmoClient.Repositories.GetObjectById<VideoWall>(videoWallId, false);
                if (videoWall != null)
                {
                    // Looks the monitor up inside the configured wall. A missing wall and a
                    // missing monitor both show as a deleted monitor.
                    VideoOS.Management.VmoClient.Monitor monitor = videoWall.Monitors[new Guid(selection)];
                    if (monitor != null)
                    {
                        return monitor.Name;
                    }
                    return VideoOS.Administration.AddIn.Properties.Pickers.DeletedMonitor;
                }
                return VideoOS.Administration.AddIn.Properties.Pickers.DeletedMonitor;
            }
            // The VMO session throws an exception if it cannot connect to the Management server.
            catch (VmoException)
            {
                return VideoOS.Administration.AddIn.Properties.Pickers.VmoException;
            }
        }

        public bool ValidateSelectionExists(string selection)
        {
            VideoOS.Management.VmoClient.Monitor monitor = null;
            try
            {
                // Unlike GetDisplayString, this resolves the monitor by ID alone, without checking
                // that it still belongs to the configured wall.
                monitor = VideoOS.Administration.Client.StaticApp.App.VmoClient.Repositories.GetObjectById<VideoOS.Management.VmoClient.Monitor>(new Guid(selection), false);
            }
            // The VMO session throws an exception if it cannot connect to the Management server.
            // We cannot validate while offline, so just leave it with the 
            // value the user typed in (Misc/Notes field) when opening the event.
            catch (VmoException)
            {
            }
            // An unreachable server leaves monitor null, so this returns false.
            return monitor != null;
        }
    }

    /// <summary>
    /// Picks a video wall and stores its GUID text.
    /// </summary>
    public class PickerVideoWall : IPicker
    {
        /// <summary>
        /// Note that user input is percieved as a string when passed along the Picker interface.
        /// This may then be stored or passed to recipient of the chosen string.
        /// </summary>
        /// <param name="selection">Text when the picker is opened</param>
        /// <returns>The value chosen. Null or empty string if no selection is done.</returns>
        public string GetChoice(string selection)
        {
            using (DialogVideoWallItems dlg = new DialogVideoWallItems())
            {
                dlg.LoadTreeVideoWalls();

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // On Cancel the incoming selection is returned as it was.
                    selection = dlg.SelectedId;
                }
            }
            return selection;
        }

        public string GetDisplayString(string selection)
        {
            try
            {
                Guid id = new Guid(selection);
                VideoWall videoWall = VideoOS.Administration.Client.StaticApp.App.VmoClient.Repositories.GetObjectById<VideoWall>(id, false);
                if (videoWall != null)
                {
                    return videoWall.Name;
                }
                // The deleted text takes the short video wall application name as its argument and
                // is formatted with the invariant culture.
                return String.Format(CultureInfo.InvariantCulture, Pickers.DeletedVideoWall, OemResources.Instance.VideoWall.ApplicationNameShort);
            }
            // The VMO session throws an exception if it cannot connect to the Management server.
            catch (VmoException)
            {
                return VideoOS.Administration.AddIn.Properties.Pickers.VmoException;
            }
        }

        public bool ValidateSelectionExists(string selection)
        {
            VideoWall videoWall = null;
            try
            {
                // Only VmoException is caught, so a selection that is not a GUID still throws a
                // FormatException.
                Guid id = new Guid(selection);
                videoWall = VideoOS.Administration.Client.StaticApp.App.VmoClient.Repositories.GetObjectById<VideoWall>(id, false);
            }
            // The VMO session throws an exception if it cannot connect to the Management server.
            // We cannot validate while offline, so just leave it with the 
            // value the user typed in (Misc/Notes field) when opening the event.
            catch (VmoException)
            {
            }
            return videoWall != null;
        }
    }

    /// <summary>
    /// One dialog for walls, monitors or presets. Call one of the Load methods before ShowDialog,
    /// since both the caption and the OK rule read the loaded hierarchy.
    /// </summary>
    public class DialogVideoWallItems : HelpForm
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private UltraButton btnCancel;
        private UltraButton btnOk;
        private VideoOS.Administration.Controls.VideoWallTree videoWallTree;

        public DialogVideoWallItems()
        {
            InitializeComponent();
        }

        public void LoadTreeVideoWalls()
        {
            videoWallTree.Load(VideoOS.Administration.Controls.VideoWallTree.LoadHierarchy.VideoWalls, false);
            // Runs after the load because the caption follows CurrentHierarchy, which the load
            // sets.
            LoadCaption();
        }

        public void LoadTreeMonitors(Guid videoWallId)
        {
            videoWallTree.LoadMonitors(videoWallId, false);
            LoadCaption();
        }

        public void LoadTreePresets(Guid videoWallId)
        {
            videoWallTree.LoadPresets(videoWallId, false);
            LoadCaption();
        }

        public void LoadCaption()
        {
            switch (videoWallTree.CurrentHierarchy)
            {
                case VideoOS.Administration.Controls.VideoWallTree.LoadHierarchy.Monitors:
                    Text = VideoOS.Administration.AddIn.Properties.Pickers.SelectVideoWallMonitor;
                    break;
                case VideoOS.Administration.Controls.VideoWallTree.LoadHierarchy.Presets:
                    Text = VideoOS.Administration.AddIn.Properties.Pickers.SelectVideoWallPreset;
                    break;
                // Also reached for AllOfIt, which therefore gets the video wall caption.
                default:
                    Text = String.Format(CultureInfo.InvariantCulture, VideoOS.Administration.AddIn.Properties.Pickers.SelectVideoWall, OemResources.Instance.VideoWall.ApplicationNameShort);
                    break;
            }
        }

        private void videoWallTree_AfterSelect(object sender, SelectEventArgs e)
        {
            // OK is enabled only for exactly one node whose Tag matches the loaded hierarchy.
            // VideoWallsMonitors accepts either a wall or a monitor.
            if (e.NewSelections.Count == 1)
            {
                switch (videoWallTree.CurrentHierarchy)
                {
                    // Hierarchies not listed here leave the OK button in whatever state it already
                    // had.
                    case VideoOS.Administration.Controls.VideoWallTree.LoadHierarchy.VideoWallsMonitors:
                        btnOk.Enabled = (e.NewSelections[0].Tag is VideoWallInfoTree) || (e.NewSelections[0].Tag is VideoWallMonitorInfoTree);
                        break;
                    case VideoOS.Administration.Controls.VideoWallTree.LoadHierarchy.VideoWalls:
                        btnOk.Enabled = (e.NewSelections[0].Tag is VideoWallInfoTree);
                        break;
                    case VideoOS.Administration.Controls.VideoWallTree.LoadHierarchy.Monitors:
                        btnOk.Enabled = (e.NewSelections[0].Tag is VideoWallMonitorInfoTree);
                        break;
                    case VideoOS.Administration.Controls.VideoWallTree.LoadHierarchy.Presets:
                        btnOk.Enabled = (e.NewSelections[0].Tag is VideoWallPresetInfoTree);
                        break;
                }
            }
            else
            {
                btnOk.Enabled = false;
            }
        }

        public string SelectedId
        {
            get
            {
                // Empty unless exactly one node is selected.
                string selection = String.Empty;
                if (videoWallTree.SelectedNodes.Count == 1)
                {
                    selection = videoWallTree.SelectedNodes[0].Key;
                }

                return selection;
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Microsoft generated code

        /// <summary>
        /// Required method for designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        [ExcludeFromCodeCoverage]
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogVideoWallItems));
            Infragistics.Win.UltraWinTree.Override videoWallTree_Override = new Infragistics.Win.UltraWinTree.Override();
            TreeSortComparer videoWallTree_SortComparer = new TreeSortComparer();
            this.btnCancel = new Infragistics.Win.Misc.UltraButton();
            this.btnOk = new Infragistics.Win.Misc.UltraButton();
            this.videoWallTree = new VideoOS.Administration.Controls.VideoWallTree();
            ((System.ComponentModel.ISupportInitialize)(this.videoWallTree)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            // 
            // videoWallTree
            // 
            this.videoWallTree.HideSelection = false;
            resources.ApplyResources(this.videoWallTree, "videoWallTree");
            this.videoWallTree.Name = "videoWallTree";
            videoWallTree_Override.Sort = Infragistics.Win.UltraWinTree.SortType.Ascending;
            videoWallTree_Override.SortComparer = videoWallTree_SortComparer;
            this.videoWallTree.Override = videoWallTree_Override;
            this.videoWallTree.ScrollBounds = Infragistics.Win.UltraWinTree.ScrollBounds.ScrollToFill;
            this.videoWallTree.ShowRootLines = false;
            this.videoWallTree.AfterSelect += new Infragistics.Win.UltraWinTree.AfterNodeSelectEventHandler(this.videoWallTree_AfterSelect);
            // 
            // DialogVideoWallItems
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.videoWallTree);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DialogVideoWallItems";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.videoWallTree)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
