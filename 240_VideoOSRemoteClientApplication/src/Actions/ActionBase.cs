using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Resources;
using Microsoft.Extensions.Logging;
using VideoOS.Common.Telemetry;
using VideoOS.Platform.UI.Controls;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Controllers.ViewSelection;
using VideoOS.RemoteClient.Application.Controllers.WindowManager;
using VideoOS.RemoteClient.Application.Controllers.Workroom;
using VideoOS.UI.Common.WPF;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Actions
{
    /// <summary>
    /// Base class for all actions to inherit from. An action is a discreet command or command sequence that relates
    /// to keyboard keys or buttons etc. that a user trigger by pressing.
    /// </summary>
    public abstract class ActionBase : PluginBase, IAction
    {
        #region Private fields & Construction


        private IControllerManager _controllerManager;
        protected ResourceManager _stringResourceManager;
        protected static VideoOSIconSourceBase _defaultActionIcon = new VideoOSIconUriSource { Uri = new Uri("pack://application:,,,/VideoOS.RemoteClient.Application;component/Actions/resources/Point Hand 16 n p.png") };
        protected string _documentation;

        protected ActionBase()
        {
            // Strings are looked up in the Actions.resources.Strings resource embedded in this
            // assembly, so subclasses in other assemblies also read from here.
            _stringResourceManager = new ResourceManager(Assembly.GetExecutingAssembly().GetName().Name + ".Actions.resources.Strings", Assembly.GetExecutingAssembly());
        }
        #endregion

        #region Properties

        /// <summary>
        /// Contains a reference to the MethodInfo that holds the code for the action.
        /// </summary>
        public abstract MethodInfo MethodInfo { get; }

        /// <summary>
        /// Implements <see cref="IAction"/>
        /// </summary>
        public abstract IActionGroup Group { get; }

        /// <summary>
        /// Invokes the action "method"
        /// </summary>
        internal virtual object InvokeAction(params object[] parameters)
        {
            // Only the logger is used for this message; the parameters are joined with ", ", so a
            // null entry appears as an empty string.
            VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger("Client").LogDebug("Invoking action: {TypeName} {InvokeParameters}", GetType().Name, string.Join(", ", parameters));

            // Read once, because MethodInfo is abstract and a subclass may compute it on each
            // call.
            MethodInfo cachedMethodInfo = MethodInfo;
            ParameterInfo[] methodParameters = cachedMethodInfo.GetParameters();
            // With the same or more arguments than parameters, they are passed straight through,
            // and reflection validates the count and types.
            if (methodParameters.Length > parameters.Length)
            {
                // Greedy left-to-right match: each incoming argument fills the first parameter it
                // fits, and unmatched optional parameters take their defaults. For example, for
                // M(int a, string b = "x", bool c = false) called with (5, true): a=5, b="x",
                // c=true.
                int i = 0;
                object[] methodArguments = new object[methodParameters.Length];
                for (int j = 0; j < methodArguments.Length; j++)
                {
                    if (parameters.Length > i && IsAssignableArgument(methodParameters[j].ParameterType, parameters[i]))
                    {
                        methodArguments[j] = parameters[i];
                        i++;
                    }
                    else if (methodParameters[j].IsOptional)
                    {
                        methodArguments[j] = methodParameters[j].DefaultValue;
                    }
                    else
                    {
                        // A required parameter that no remaining argument fits ends the call.
                        throw new TargetParameterCountException();
                    }
                }

                // Every incoming argument must be consumed; a leftover argument that fit no
                // parameter is an error.
                if (i != parameters.Length)
                {
                    throw new TargetParameterCountException("Not all incoming parameters were used to call the action method");
                }

                return cachedMethodInfo.Invoke(this, methodArguments);
            }

            return cachedMethodInfo.Invoke(this, parameters);
        }

        protected static bool IsAssignableArgument(Type parameterType, object parameter)
        {
            // Null fits reference types and Nullable<T>, but not plain value types.
            if (parameter == null)
            {
                return (!parameterType.IsValueType || Nullable.GetUnderlyingType(parameterType) != null);
            }
            return parameterType.IsInstanceOfType(parameter);
        }

        /// <summary>
        /// Bind to the <see cref="IControllerManager"/> controller.
        /// </summary>
        [NotNull]
        protected IControllerManager ControllerManager
        {
            // Null until InitAction runs, despite the NotNull annotation.
            get => _controllerManager;
            private set => _controllerManager = value;
        }

        /// <summary>
        /// Indicates if action is ready for invokation.
        /// </summary>
        /// <remarks>
        /// Invokation should not be executed when <see cref="IsReady"/> is <see langword="false"/>.
        /// See also <see cref="ControllerManager"/>
        /// </remarks>
        protected bool IsReady => (ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager() != null && ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager().WorkroomController.Workrooms.Any());

        /// <summary>
        /// Get the already registered <see cref="IRegularWindowManager"/> in the <see cref="IControllerManager"/>. Will never be <see langword="null"/>.
        /// </summary>
        [NotNull]
        protected IRegularWindowManager GetGlobalSelectedWindowManager
        {
            get
            {
                // Asked twice, so the result can differ between the check and the return if the
                // selection changes in between.
                if (ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager() == null)
                {
                    throw new InvalidOperationException("GetGlobalSelectedWindowManager == null, invoked when no WindowManager is available. Check IsReady first.");
                }

                return ControllerManager.MultiWindowController.GetGlobalSelectedWindowManager();
            }
        }

        /// <summary>
        /// Get the currently selected <see cref="ITabWorkroom"/>. Will never be <see langword="null"/>.
        /// </summary>
        [NotNull]
        protected ITabWorkroom SelectedWorkroom => GetGlobalSelectedWindowManager.WorkroomController.SelectedWorkroom;


        /// <summary>
        /// Get the already registered <see cref="IApplicationViewSelection"/> in the <see cref="IControllerManager"/>
        /// </summary>
        /// <remarks>
        /// This is the global view selection.
        /// </remarks>
        [NotNull]
        protected IApplicationViewSelection GetGlobalViewSelection => ControllerManager.ApplicationController.GlobalViewSelection;

        protected ResourceManager StringResourceManager => _stringResourceManager;

        /// <summary>
        /// Gets the display name of the <see cref="IAction"/>. 
        /// This is the name that the user see. It is intended to be localized and suitable for UI.
        /// </summary>
        /// <remarks>
        /// For example: "Blur camera"
        /// </remarks>
        public virtual string DisplayName
        {
            get
            {
                string displayName = null;

                try
                {
                    // Key is FullName plus "DisplayName", e.g. "Camera.BlurDisplayName". A missing
                    // key returns null and falls back to Name; only lookup exceptions reach the
                    // catch.
                    displayName = StringResourceManager.GetString(FullName + "DisplayName", System.Globalization.CultureInfo.CurrentUICulture);
                }
                catch
                {
                    // No resource, return the name
                }

                if (displayName == null)
                {
                    displayName = Name;
                }

                return displayName;
            }
        }

        /// <summary>
        /// Gets the full name of the <see cref="IAction"/>. 
        /// The full name is obtained by joining the names of all groups that the action belongs to with the name of the action
        /// using a '.' delimiter.
        /// </summary>
        /// <para>
        /// <br />The full name is intended to be unique<br />
        /// <br /><br />For example: "Camera.Blur"</br>
        /// </para>
        public virtual string FullName
        {
            get
            {
                if (Group != null)
                {
                    // Depends on Group.FullName, so a group renamed after registration changes
                    // every action key built from it.
                    return Group.FullName + "." + Name;
                }
                return Name;
            }
        }


        /// <summary>
        /// Gets the <see cref="IAction"/> name. 
        /// This should not include spaces or other characters that have a special meaning.
        /// </summary>
        /// <remarks>
        /// For example "Blur"
        /// </remarks>
        public virtual string Name => MethodInfo.Name;

        /// <summary>
        /// Gets the <see cref="IAction"/> icon source. 
        /// Any class containing an action may provide its own icon.
        /// </summary>
        public virtual VideoOSIconSourceBase IconSource => _defaultActionIcon;

        private static Image _defaultActionImage;

        /// <summary>
        /// Gets the <see cref="IAction"/> icon as an image (overlay button and Windows Forms trees).
        /// Any class containing an action may provide its own icon.
        /// </summary>
        public virtual Image Icon => _defaultActionImage ?? (_defaultActionImage = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream(Assembly.GetExecutingAssembly().GetName().Name + ".Actions.resources.Point Hand 16 n p.png")));


        /// <summary>
        /// Gets a String that describes the resulting <see cref="IAction"/> that is triggered.
        /// </summary>
        /// <remarks>
        /// This presentation is intended for administrative use, i.e. for configuring the ruleengine and the reacts on events to various actions.
        /// For a end-user presentation, use the <see cref="IAction.DisplayName"/> property instead.
        /// </remarks>
        public virtual string Documentation
        {
            get
            {
                // Cached after the first read: a null from the lookup is retried on later calls, a
                // failed lookup stays "". A change of UI culture later is not picked up.
                if (_documentation == null)
                {
                    try
                    {
                        _documentation = StringResourceManager.GetString(FullName + "Documentation", System.Globalization.CultureInfo.CurrentUICulture);
                    }
                    catch
                    {
                        _documentation = "";
                    }
                }
                return _documentation;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Implements <see cref="IAction"/>
        /// </summary>
        /// <remarks>
        /// This method obtains a <see cref="IControllerManager"/>
        /// </remarks>
        public virtual void InitAction([NotNull] IControllerManager controllerManager)
        {
            // The manager is stored here, and IsReady and the other helpers need it.
            controllerManager.NullCheck(nameof(controllerManager));
            ControllerManager = controllerManager;
        }

        /// <summary>
        /// Implements <see cref="IAction"/>
        /// </summary>
        public virtual void CloseAction()
        {
            // This method intentionally left blank.
        }

        /// <summary>
        /// Implements <see cref="IAction"/>
        /// </summary>
        public virtual void AttachTo([NotNull] IMainWindowManager windowManager)
        {
            // This method intentionally left blank.
        }

        /// <summary>
        /// Implements <see cref="IAction"/>
        /// </summary>
        public virtual void Detach([NotNull] IMainWindowManager windowManager)
        {
            // This method intentionally left blank.
        }

        /// <summary>
        /// Returns the <see cref="DisplayName"/>.
        /// </summary>
        public override string ToString()
        {
            return DisplayName;
        }


        public virtual bool ApiVisible => false;

        public virtual string LocalizedDisplayName
        {
            get
            {
                return DisplayName;
            }
        }


        /// <summary>
        /// Determines if diagnostic (development) functions are enabled.
        /// </summary>
        /// <returns>
        /// If <see langword="true"/>, diagnostic (development) functions are enabled. 
        /// <para>
        /// If <see langword="false"/>, diagnostic (development) functions are disabled.
        /// </para>
        /// </returns>
        /// <remarks>
        /// Diagnostic (development) functions are enabled by setting the SmartClient registry-key
        /// <br />
        /// <para>
        /// HKCU\SOFTWARE\Calbevia\Surveillance\SmartClient\EnableDiagnostics = 1 [REG_DWORD]
        /// </para>
        /// </remarks>
        public static bool IsDiagnosticsEnabled()
        {
            // The configuration setting wins; the registry is consulted only when it is false.
            if (ClientApplicationConfiguration.EnableDiagnostics)
                return true;

            // For historical reasons, read the property from the registry
            try
            {
                var key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\Calbevia\\Surveillance\\SmartClient", false);
                if (key != null)
                {
                    var regValue = key.GetValue("EnableDiagnostics");
                    // Only a DWORD value counts; other value kinds and 0 mean disabled.
                    if (regValue is int && ((int)regValue) != 0)
                        return true;
                }
            }
            catch (Exception)
            {
            }

            return false;
        }

        #endregion
    }
}
