/*
 * Passes a VideoWall to the embedded info control, lets that control validate and save its fields
 * when OK is pressed, then creates the wall on the server. The control is started in Load and shut
 * down in FormClosing, so every close path releases it. A creation failure sets Cancel instead of
 * OK.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Windows.Forms;
using VideoOS.Administration.Client;
using VideoOS.Common.Controls;
using VideoOS.Common.Integration;
using VideoOS.Management.VmoClient;
using VideoOS.Common.Interfaces;

namespace VideoOS.Administration.AddIn
{
    /// <summary>Dialog to add videowall objects</summary>
    public partial class DialogAddVideoWall : HelpForm
    {
        /// <summary>The VIdeoWall created during execution of the dialog.</summary>
        public VideoWall VideoWall { get; private set; }

        /// <summary>Standard constructor</summary>
        public DialogAddVideoWall()
        {
            InitializeComponent();
            // The resource title is a format string; its placeholder is filled with the short
            // video wall application name.
            Text = string.Format(CultureInfo.InvariantCulture, Text, OemResources.Instance.VideoWall.ApplicationNameShort);
        }

        /// <summary>Standard constructor</summary>
        /// <param name="videoWall">The VideoWall holding all the initial information needed.</param>
        public DialogAddVideoWall(VideoWall videoWall) : this()
        {
            // Load hands this object to the info control and OK calls Create on it, so it must be
            // set before the dialog is shown.
            VideoWall = videoWall;
        }

        #region Events

        private void DialogAddEditVideoWall_Load(object sender, EventArgs e)
        {
            Text = string.Format(CultureInfo.InvariantCulture, Text, OemResources.Instance.VideoWall.ApplicationNameShort);
            // Init, AcceptControls and Activate run in this order; FormClosing undoes them in
            // reverse with Deactivate then Deinitialize.
            userControlVideoWallInfo.Init();
            userControlVideoWallInfo.AcceptControls(VideoWall, null);
            userControlVideoWallInfo.Activate(string.Empty);
        }

        private void DialogAddEditVideoWall_FormClosing(object sender, FormClosingEventArgs e)
        {
            userControlVideoWallInfo.Deactivate();
            userControlVideoWallInfo.Deinitialize();
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            // On failed validation no DialogResult is set, so the dialog stays open for
            // correction.
            if (!userControlVideoWallInfo.ValidateAndSave())
            {
                return;
            }

            try
            {
                // Disposing the WaitCursor restores the cursor even when Create throws.
                using(new WaitCursor())
                {
                    VideoWall.Create();
                }

                DialogResult = DialogResult.OK;
            }
            catch (VideoWallCreationException vwce)
            {
                DialogResult = DialogResult.Cancel;
                Utils.ShowMessageAsError(OemResources.Instance.Manager.ApplicationName, vwce.Message, this);
            }
            catch (VmoException e4)
            {
                DialogResult = DialogResult.Cancel;

                // The application decides whether the exception goes on to the caller; a bare
                // throw keeps the original stack trace.
                bool rethrow = StaticApp.App.ShowExceptionCheck4Rethrow(e4);

                if (rethrow)
                    throw;
            }
        }
        #endregion
    }
}
