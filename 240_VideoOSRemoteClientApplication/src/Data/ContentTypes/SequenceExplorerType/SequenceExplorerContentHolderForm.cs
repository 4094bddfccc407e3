/*
 * Hosts WPF content inside a Windows Forms content holder. An ElementHost fills the form and
 * carries one WPF Grid, and callers add their controls to that grid through SetWpfControl.
 * GetWpfControl hands the grid out, optionally detaching it from the host first so it can be
 * placed in another container. Close tears the host down before the base close runs, and leaves
 * the host field null afterwards.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;

using VideoOS.Platform;
using VideoOS.RemoteClient.Application.Data;
using VideoOS.RemoteClient.Application.Data.OtherPlugins;
using VideoOS.RemoteClient.Application.Data.Playlist;
using VideoOS.RemoteClient.Application.Properties;
using VideoOS.Platform.Proxy.Alarm;
using VideoOS.RemoteClient.Application.Cast;
using VideoOS.UI.Common.WPF;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Interactivity;

namespace VideoOS.RemoteClient.Application.Data.ContentTypes.SequenceExplorerType
{
    public class SequenceExplorerContentHolderForm : ContentHolderFormBase, IWpfContentHolder
    {
        private Grid _mainWpfGrid;

        /// <summary>
        /// Initializes a new instance of the SequenceExplorerContentHolderForm class
        /// </summary>
        public SequenceExplorerContentHolderForm()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // The grid is created once and stays the host's only child; every WPF control added
            // later lives inside it.
            _mainWpfGrid = new Grid();
            elementHost1.Child = _mainWpfGrid;
        }

        internal ElementHost WpfHost
        {
            get
            {
                return elementHost1;
            }
        }

        public override bool UseGridSpacer
        {
            get { return false; }
        }

        public override void Close()
        {
            // The null check makes Close repeatable; a second call skips straight to base.Close.
            if (elementHost1 != null)
            {
                // Detaching the grid before Dispose means the grid is no longer parented by a
                // disposed host.
                elementHost1.Child = null;
                elementHost1.Dispose();
                elementHost1.Parent = null;
                elementHost1 = null;
            }
            base.Close();
        }

        internal void SetWpfControl(System.Windows.Controls.Control ctrl)
        {
            // With no rows or columns defined, every child occupies the same cell, and later
            // children draw over earlier ones.
            _mainWpfGrid.Children.Add(ctrl); 
        }

        public System.Windows.FrameworkElement GetWpfControl(bool removeChild)
        {
            if (removeChild)
            {
                // A WPF element can have only one parent, so the grid must leave the host before a
                // caller puts it elsewhere.
                elementHost1.Child = null;
            }
            return _mainWpfGrid;
        }

        #region Windows Forms Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.Integration.ElementHost elementHost1;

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
            this.elementHost1 = new System.Windows.Forms.Integration.ElementHost();
            this.SuspendLayout();
            // 
            // elementHost1
            // 
            this.elementHost1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.elementHost1.Location = new System.Drawing.Point(0, 0);
            this.elementHost1.Name = "elementHost1";
            this.elementHost1.Size = new System.Drawing.Size(468, 418);
            this.elementHost1.TabIndex = 0;
            this.elementHost1.Text = "elementHost1";
            this.elementHost1.Child = null;
            // 
            // SequenceExplorerContentHolderForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.elementHost1);
            this.Name = "SequenceExplorerContentHolderForm";
            this.Size = new System.Drawing.Size(468, 418);
            this.ResumeLayout(false);
        }
        #endregion

    }
}
