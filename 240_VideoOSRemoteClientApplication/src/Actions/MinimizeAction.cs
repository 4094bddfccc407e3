/*
 * Action that minimizes the globally selected window. The action system calls a parameterless
 * instance method, and a static overload accepts the window manager directly.
 */
using System;
using System.Reflection;

using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Utilities.Validation;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Actions
{
    public class MinimizeAction : ActionBase, IButtonAction, IAction, VideoOS.RemoteClient.Application.Common.Plugin.IActionPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPlugin, VideoOS.RemoteClient.Application.Common.Plugin.IPluginExporter
    {
        public MinimizeAction()
        {
        }

        public override Guid Id
        {
            // A fixed Guid gives the action the same identity every time it is created.
            get { return new Guid("1D26B0E6-E977-441d-97DC-FBC953151929"); }
        }

        public override bool PluginLicenseOk { get { return true; } }

        public override IActionGroup Group { get { return ActionGroupManager.ApplicationGroup; } }

        public override MethodInfo MethodInfo
        {
            // The binding flags limit the lookup to the instance overload; a lookup by name alone
            // would match both Minimize methods and be ambiguous.
            get { return GetType().GetMethod("Minimize", BindingFlags.Instance | BindingFlags.Public); }
        }

        public override bool ApiVisible { get { return true; } }

        public void Minimize()
        {
            // Does nothing until the base reports ready.
            if (!IsReady)
                return;
            Minimize(GetGlobalSelectedWindowManager);
        }

        public static void Minimize([NotNull] IRegularWindowManager windowManager)
        {
            windowManager.NullCheck(nameof(windowManager));

            windowManager.Minimize();
        }

        public bool IncludeInExport
        {
            get { return true; }
        }
    }
}
