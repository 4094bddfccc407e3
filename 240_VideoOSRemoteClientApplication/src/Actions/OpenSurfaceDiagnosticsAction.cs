using VideoOS.UI.Common.WPF.VideoPlayer;
using System.Reflection;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Button that opens the surface diagnostic window.
    /// </summary>
#pragma warning disable CS0618

    public class OpenSurfaceDiagnosticsAction : ActionBase, IButtonAction
#pragma warning restore CS0618
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public OpenSurfaceDiagnosticsAction()
        {
        }

        /// <summary>
        /// Overrides ActionBase to return OpenSurfaceDiagnostic's id as Guid.
        /// </summary>
        public override System.Guid Id
        {
            get { return new System.Guid("BBA728B1-49E9-4AFF-B7E5-3CB6DA97AF6A"); }
        }

        /// <summary>
        /// Overrides ActionBase to return OpenSurfaceDiagnostic's group.
        /// </summary>
        public override IActionGroup Group
        {
            get { return ActionGroupManager.DiagnosticsGroup; }
        }

        /// <summary>
        /// Overrides ActionBase to get the action methodinfo.
        /// </summary>
        public override MethodInfo MethodInfo
        {
            get { return GetType().GetMethod("OpenSurfaceDiagnostics"); }
        }

        /// <summary>
        /// Overrides ActionBase to get whether the action is enabled or not.
        /// </summary>
        public override bool PluginLicenseOk
        {
            // Availability follows IsDiagnosticsEnabled, so the action is offered only when
            // diagnostics are enabled.
            get { return IsDiagnosticsEnabled(); }
        }

        /// <summary>
        /// Exposed in API.
        /// </summary>
        public override bool ApiVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Opens the surface diagnostic window.
        /// </summary>
        public void OpenSurfaceDiagnostics()
        {
            VideoPlayer.ShowSurfaceDiagnosticsWindow();
        }

        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
