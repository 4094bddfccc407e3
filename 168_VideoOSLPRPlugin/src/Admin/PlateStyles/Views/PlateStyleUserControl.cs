/*
 * WinForms control that hosts the WPF PlateStylesContainer in a docked ElementHost, so the admin
 * item manager can show it. It takes its view model from the container's DataContext, forwards
 * save, clear and fill to it, and re-raises that view model's ConfigurationChanged. When the
 * control is disposed, the Disposed handler detaches from the view model and disposes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using VideoOS.LPR.Plugin.Admin.PlateStyles.ViewModels;

namespace VideoOS.LPR.Plugin.Admin.PlateStyles.Views
{
    public class PlateStyleUserControl : UserControl
    {
        private readonly PlateStylesContainerViewModel _containerViewModel;
        private System.ComponentModel.IContainer components;
        private ElementHost _elementHost;
        private PlateStylesContainer _plateStylesContainer;

        public PlateStyleUserControl()
        {
            InitializeComponent();
            // The view model comes from the XAML DataContext; if it is absent or of another type,
            // the field is null and no subscription is made.
            _containerViewModel = _plateStylesContainer.DataContext as PlateStylesContainerViewModel;
            if (_containerViewModel != null)
            {
                _containerViewModel.ConfigurationChanged += OnConfigurationChanged;
            }

            // Cleanup is tied to the Disposed event, which base.Dispose raises, instead of living
            // in the Dispose override.
            Disposed += OnDisposed;
        }

        public EventHandler ConfigurationChanged;

        public bool Save()
        {
            return _containerViewModel.Save();
        }

        public void ClearContent()
        {
            _containerViewModel.Clear();
        }

        public void FillContent()
        {
            _containerViewModel.FillContent();
        }

        private void OnDisposed(object sender, EventArgs e)
        {
            if (_containerViewModel != null)
            {
                _containerViewModel.ConfigurationChanged -= OnConfigurationChanged;
                _containerViewModel.Dispose();
            }

            // Detaches itself so the cleanup runs only once.
            Disposed -= OnDisposed;
        }

        private void OnConfigurationChanged(object sender, EventArgs e)
        {
            // Re-raised with the original sender from the view model chain.
            ConfigurationChanged?.Invoke(sender, e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            _elementHost = new ElementHost();
            _plateStylesContainer = new PlateStylesContainer();
            SuspendLayout();
            _elementHost.Dock = DockStyle.Fill;
            _elementHost.Location = new Point(0, 0);
            _elementHost.Name = "_elementHost";
            _elementHost.Size = new Size(425, 283);
            _elementHost.TabIndex = 0;
            _elementHost.Text = "elementHost1";
            _elementHost.Child = _plateStylesContainer;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(_elementHost);
            Name = "PlateStyleUserControl";
            Size = new Size(684, 543);
            ResumeLayout(false);
        }
    }
}
