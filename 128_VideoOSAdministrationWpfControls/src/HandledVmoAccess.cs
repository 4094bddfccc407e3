/*
 * Wraps calls to the management client so that its exceptions become error dialogs and result
 * objects instead of escaping to the caller. HasPermission, both VmoAccess overloads and
 * PermissionCheckedCollection all go through HandleExceptions, which runs the delegate, shows a
 * message box on a VmoException and hands back the caught exception or null. GetParent picks the
 * owner window for that message box from the WPF application, the WinForms active form or the
 * native active window, in that order. Exceptions other than VmoException are not caught and reach
 * the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reactive;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;
using VideoOS.Administration.WpfControls.Permission;
using VideoOS.Administration.WpfControls.SystemMonitorEventThresholds;
using VideoOS.Common.Controls;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.UI.Common.WPF;
using VideoOS.Utilities.Validation;
using Application = System.Windows.Application;
using Form = System.Windows.Forms.Form;
using IWin32Window = System.Windows.Forms.IWin32Window;

namespace VideoOS.Administration.WpfControls
{
    public class HandledVmoAccess : IHandledVmoAccess
    {
        private class Win32Window : IWin32Window
        {
            public IntPtr Handle { get; set; }
        }

        /// <summary>
        /// The Lazy default mode is thread-safe, so concurrent first reads of Instance build only
        /// one object, and it uses the real UtilsWrapper; tests can construct their own instance
        /// with a different IUtilsWrapper.
        /// </summary>
        private static readonly Lazy<HandledVmoAccess> _handledVmoAccess = new Lazy<HandledVmoAccess>(() => new HandledVmoAccess(new UtilsWrapper()));
        public static HandledVmoAccess Instance => _handledVmoAccess.Value;

        public IUtilsWrapper Utils { get; set; }

        public HandledVmoAccess(IUtilsWrapper utils)
        {
            Utils = utils;
        }

        /// <summary>
        /// Only Read and Edit have an entry; any other PermissionType makes HasPermission throw.
        /// </summary>
        private readonly IDictionary<PermissionType, string> _permissionTypeToSystemMonitorSecurityAction = new Dictionary<PermissionType, string>()
        {
            {PermissionType.Read, "GENERIC_READ"},
            {PermissionType.Edit, "GENERIC_WRITE"}
        };

        /// <summary>
        /// hasPermissionCall receives the SystemMonitor namespace name, the identity's SID, a
        /// one-element action array and the path "/", and only the first returned flag is used. For
        /// example, PermissionType.Edit asks for "GENERIC_WRITE" and returns that flag.
        /// </summary>
        public bool HasPermission(Func<string, string, string[], string, bool[]> hasPermissionCall, Identity identity, PermissionType permissionType)
        {
            string action;
            if (!_permissionTypeToSystemMonitorSecurityAction.TryGetValue(permissionType, out action))
            {
                throw new InvalidOperationException(string.Format(CultureInfo.InvariantCulture,
                    "Could not map permission type to security action: {0} ", Enum.Format(typeof(PermissionType), permissionType, "G")));
            }

            // A null identity is treated as having no permission and makes no call at all.
            if (identity != null)
            {
                bool permission;
                var exception = HandleExceptions(() => hasPermissionCall(SecurityNamespaceIdentifier.SystemMonitor.ToString(),
                    identity.Sid, new[] { action }, "/")[0], out permission);

                // On a caught VmoException the out value is default(bool), so the result is false
                // and the user has already seen an error dialog.
                return permission && exception == null;
            }
            return false;
        }

        /// <summary>
        /// Action has no return value, so it is wrapped as a Func returning Unit.Default to reuse
        /// the generic HandleExceptions path.
        /// </summary>
        public ICheckResult<Unit> VmoAccess(Action functionObject)
        {
            functionObject.NullCheck();
            Unit value;
            var exception = HandleExceptions(() =>
            {
                functionObject();
                return Unit.Default;
            },
                out value);
            return new CheckResult<Unit> { Exception = exception, Result = value, Success = exception == null };
        }

        public ICheckResult<T> VmoAccess<T>(Func<T> functionObject)
        {
            functionObject.NullCheck();
            T value;
            var exception = HandleExceptions(functionObject, out value);
            return new CheckResult<T> { Exception = exception, Result = value, Success = exception == null };
        }

        /// <summary>
        /// Returns null on success with value set, or the caught VmoException with value set to
        /// default(T) after the error has been shown.
        /// </summary>
        public VmoException HandleExceptions<T>(Func<T> functionObject, out T value)
        {
            try
            {
                functionObject.NullCheck();
                value = functionObject();
                return null;
            }
            catch (VmoUnauthorizedAccessException vmoAccessException)
            {
                // An access denial shows a fixed permission message rather than the exception
                // text. This catch must stay above the VmoException one, because the method
                // returns it as a VmoException and so it is a subtype.
                Utils.ShowMessageAsError(PermissionControlResources.ErrorCaption,
                    SystemMonitorEventThresholdsResources.PermissionMessage,
                    GetParent());
                value = default(T);
                return vmoAccessException;
            }
            catch (VmoException vmoException)
            {
                // Any other VmoException is shown with its message and stack trace, each on its
                // own line.
                var message = string.Format(CultureInfo.InvariantCulture, "VmoException was caught{0}Exception message:{0}{1}{0}Stack trace:{0}{2}{0}",
                    Environment.NewLine,
                    vmoException.Message,
                    vmoException.StackTrace);
                Utils.ShowMessageAsError(PermissionControlResources.ErrorCaption,
                    message,
                    GetParent());
                value = default(T);
                return vmoException;
            }
        }

        private static class NativeMethods
        {
            [DllImport("user32.dll")]
            public static extern IntPtr GetActiveWindow();
        }

        /// <summary>
        /// Finds the window to own the error dialog: the active WPF window first, then the active
        /// WinForms form, and finally whatever native window user32 reports as active.
        /// </summary>
        private static IWin32Window GetParent()
        {
            var current = Application.Current;
            if (current != null)
            {
                // SingleOrDefault returns null when no WPF window is active, which lets the search
                // fall through to the WinForms check.
                var activeWindow = Application.Current.Windows.OfType<Window>().SingleOrDefault(x => x.IsActive);
                if (activeWindow != null)
                {
                    return new Win32Window
                    {
                        Handle = new WindowInteropHelper(activeWindow).Handle
                    };
                }
            }

            var activeForm = Form.ActiveForm;
            if (activeForm != null)
                return activeForm;

            // This last fallback can return a zero handle when no window of the calling thread is
            // active.
            var handle = NativeMethods.GetActiveWindow();
            return new Win32Window
            {
                Handle = handle
            };
        }
    }
}
