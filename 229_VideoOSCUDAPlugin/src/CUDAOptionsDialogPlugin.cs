/*
 * Adds the plug-in's page under Tools->Options, but only when the license feature list contains
 * the plug-in's feature. Init builds the dialog from the stored Enabled flag, GenerateUserControl
 * hands it out, and SaveChanges writes the checkbox state back through Configuration.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using VideoOS.CUDAPlugin.CUDAComm;
using VideoOS.CUDAPlugin.UI;
using VideoOS.Platform;
using VideoOS.Platform.Admin;

namespace VideoOS.CUDAPlugin
{
    public class CUDAOptionsDialogPlugin : ToolsOptionsDialogPlugin, IDisposable
    {
        public override Guid Id => CUDAPluginDefinition.PluginOptionsId;

        public override string Name => Resource.OptionsDialogName;

        private Configuration _configuration = new Configuration();

        private OptionsDialog _userControl;
        private bool _disposed;

        public override void Init()
        {
            // Licensing is checked here without waiting, so the feature list must already be
            // loaded; if the feature is absent, no control is made and GenerateUserControl returns
            // null.
            if (EnvironmentProvider.GetIsLicensed())
            {
                _userControl = new OptionsDialog();
                _userControl.FillContent(_configuration.Enabled);
            }
        }

        public override ToolsOptionsDialogUserControl GenerateUserControl()
        {
            if (!EnvironmentProvider.GetIsLicensed())
            {
                return null;
            }

            return _userControl;
        }

        public override void Close()
        {
            // Close is forwarded only if Init created the control.
            _userControl?.Close();
        }

        public override bool SaveChanges()
        {
            // Save reports success even when unlicensed, leaving the stored flag untouched.
            if (EnvironmentProvider.GetIsLicensed())
            {
                _configuration.Enabled = _userControl.CUDAEnabled;
            }

            return true;
        }

        /// <summary>
        /// Disposes the dialog once; later calls do nothing.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations", Justification = "Not thrown unless disposing is true")]
        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!_disposed & disposing)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (_userControl != null)
                {
                    _userControl.Dispose();
                }

                // Note disposing has been done.
                _disposed = true;
            }
        }
    }
}
