/*
 * Guards every call from the host into an access-control plugin. The static TryCallPlugin
 * overloads and TryHandleEvent run a delegate and log before and after it when tracing is on. On
 * any exception they log the message as an error and then return a default value or nothing. The
 * instance members wrap the plugin object the same way and copy returned collections into
 * read-only lists. GenerateAccessControlSystem hands back an ACSystemWrapper, from which the
 * manager wrappers are obtained. The static constructor reads the trace level once from
 * application settings, and every wrapper shares it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Platform.AccessControl.Internal;
using VideoOS.Platform.AccessControl.Plugin;

namespace VideoOS.Platform.AccessControl.Internal.PluginWrappers
{
    public class ACPluginWrapper
    {
        enum TraceLevels
        {
            Disabled = 0,
            Simple = 1,
            Detailed = 2
        }

        private ACPlugin _acPlugin;
        /// <summary>
        /// Set only by the static constructor, which runs once per application domain, so a later
        /// change to the setting is not seen. The values Simple and Detailed produce the same
        /// logging in this class, because every check only compares against Disabled.
        /// </summary>
        private static TraceLevels TraceLevel { get; set; }

        static ACPluginWrapper()
        {
            TraceLevel = TraceLevels.Disabled;
            // A missing key, or any value other than Simple or Detailed, leaves tracing disabled.
            // The comparison is case-insensitive and done after trimming. For example, " detailed
            // " gives Detailed, while "Verbose" gives Disabled.
            string traceLevelText = System.Configuration.ConfigurationManager.AppSettings.Get("AccessControlTraceLevel");
            if (!string.IsNullOrWhiteSpace(traceLevelText))
            {
                traceLevelText = traceLevelText.Trim();
                if (traceLevelText.Equals("Simple", StringComparison.InvariantCultureIgnoreCase))
                {
                    TraceLevel = TraceLevels.Simple;
                }
                else if (traceLevelText.Equals("Detailed", StringComparison.InvariantCultureIgnoreCase))
                {
                    TraceLevel = TraceLevels.Detailed;
                }
            }
        }

        public ACPluginWrapper(ACPlugin acPlugin)
        {
            _acPlugin = acPlugin;
        }

        /// <summary>
        /// A plugin that throws while reporting its id yields Guid.Empty. Name and VersionText
        /// likewise fall back to an empty string.
        /// </summary>
        public Guid Id
        {
            get
            {
                return TryCallPlugin(() =>
                {
                    return _acPlugin.Id;
                    }, _acPlugin.GetType(), "Id (Get)", Guid.Empty);

            }
        }

        public string Name
        {
            get
            {
                return TryCallPlugin(() =>
                {
                    return _acPlugin.Name;
                    },_acPlugin.GetType(), "Name (Get)", "");
            }
        }

        /// <summary>
        /// A failure yields new Version(), which is 0.0, and a fresh object is created on each
        /// failing read.
        /// </summary>
        public Version Version
        {
            get
            {
                return TryCallPlugin(() =>
                {
                    return _acPlugin.Version;
                    }, _acPlugin.GetType(), "Version (Get)", new Version());
            }
        }

        public string VersionText
        {
            get
            {
                return TryCallPlugin(() =>
                {
                    return _acPlugin.VersionText;
                    }, _acPlugin.GetType(), "VersionText (Get)", "");
            }
        }

        public System.Drawing.Image Icon
        {
            get
            {
                return TryCallPlugin(() =>
                {
                    return _acPlugin.Icon;
                    }, _acPlugin.GetType(), "Icon (Get)", null);
            }
        }

        public void Init()
        {
            TryCallPlugin(() =>
            {
                _acPlugin.Init();
                }, _acPlugin.GetType(), "Init()");
        }

        public void Close()
        {
            TryCallPlugin(() =>
            {
                _acPlugin.Close();
                }, _acPlugin.GetType(), "Close()");
        }

        /// <summary>
        /// Two fallbacks keep the result from being null: an exception gives an empty array, and a
        /// null return is caught by the check below. ToList copies the items, so later changes to
        /// the plugin's own collection do not show through.
        /// </summary>
        public IEnumerable<ACIconInfo> GetIcons()
        {
            IEnumerable<ACIconInfo> res = TryCallPlugin(() =>
            {
                return _acPlugin.GetIcons();
                }, _acPlugin.GetType(), "GetIcons()", new ACIconInfo[0]);
            return new System.Collections.ObjectModel.ReadOnlyCollection<ACIconInfo>((res != null) ? res.ToList() : new List<ACIconInfo>());
        }

        public IEnumerable<ACCategoryInfo> GetCategories()
        {
            IEnumerable<ACCategoryInfo> res = TryCallPlugin(() =>
            {
                return _acPlugin.GetCategories();
                }, _acPlugin.GetType(), "GetCategories()", new ACCategoryInfo[0]);
            return new System.Collections.ObjectModel.ReadOnlyCollection<ACCategoryInfo>((res != null) ? res.ToList() : new List<ACCategoryInfo>());
        }

        public IEnumerable<ACPropertyDefinition> GetPropertyDefinitions()
        {
            IEnumerable<ACPropertyDefinition> res = TryCallPlugin(() =>
            {
                return _acPlugin.GetPropertyDefinitions();
                }, _acPlugin.GetType(), "GetPropertyDefinitions()", new ACPropertyDefinition[0]);
            return new System.Collections.ObjectModel.ReadOnlyCollection<ACPropertyDefinition>((res != null) ? res.ToList() : new List<ACPropertyDefinition>());
        }

        /// <summary>
        /// The ACSystemWrapper is built inside the guarded call, so a plugin that throws here
        /// yields null instead of a wrapper.
        /// </summary>
        public ACSystemWrapper GenerateAccessControlSystem()
        {
            return TryCallPlugin(() =>
            {
                return new ACSystemWrapper(_acPlugin.GenerateAccessControlSystem());
            }, _acPlugin.GetType(), "GenerateAccessControlSystem()", null);
        }

        public ACPropertyValidationResult ValidateProperties(IEnumerable<ACProperty> properties)
        {
            // Copies the input into a read-only list, so the plugin gets a snapshot it cannot
            // modify through the collection, and a null argument reaches it as an empty list. This
            // copy runs outside TryCallPlugin, so an exception while enumerating the input reaches
            // the caller.
            properties = new System.Collections.ObjectModel.ReadOnlyCollection<ACProperty>((properties != null) ? properties.ToList() : new List<ACProperty>());
            return TryCallPlugin(() =>
            {
                return _acPlugin.ValidateProperties(properties);
                }, _acPlugin.GetType(), "ValidateProperties()", null);
        }

        /// <summary>
        /// Runs the call and returns its result. On any exception it logs "Error during call to
        /// Type.Method" with the exception message, flagged as an error, and returns defaultValue.
        /// For example, the Name getter passes an empty string, so a throwing plugin getter makes
        /// Name return an empty string.
        /// </summary>
        public static TResult TryCallPlugin<TResult>(Func<TResult> call, Type callObject, string callMethod, TResult defaultValue)
        {
            try
            {
                if (TraceLevel != TraceLevels.Disabled)
                {
                    EnvironmentManager.Instance.Log(false, "DRARIVELPluginTrace", string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Calling {0}.{1}", callObject.FullName, callMethod));
                }
                // The completion trace is written only if the call returns normally. With tracing
                // on, a "Calling" line that has no matching "complete" line marks a call that
                // threw.
                TResult result = call();
                if (TraceLevel != TraceLevels.Disabled)
                {
                    EnvironmentManager.Instance.Log(false, "DRARIVELPluginTrace", string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Call to {0}.{1} complete", callObject.FullName, callMethod));
                }
                return result;
            }
            catch (Exception ex)
            {
                string tracetext = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "Error during call to {0}.{1}. Exception message: {2}", callObject.FullName, callMethod, ex.Message);
                EnvironmentManager.Instance.Log( true, "DRARIVELPluginTrace",  tracetext);
            }
            // Reached only from the catch block, since the successful path has already returned.
            return defaultValue;
        }

        /// <summary>
        /// Same flow as the generic overload but with no result, so a failure is visible only in
        /// the error log.
        /// </summary>
        public static void TryCallPlugin(Action call, Type callObject, string callMethod)
        {
            try
            {
                if (TraceLevel != TraceLevels.Disabled)
                {
                    EnvironmentManager.Instance.Log(false, "DRARIVELPluginTrace", string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Calling {0}.{1}", callObject.FullName, callMethod));
                }
                call();
                if (TraceLevel != TraceLevels.Disabled)
                {
                    EnvironmentManager.Instance.Log(false, "DRARIVELPluginTrace", string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Call to {0}.{1} complete", callObject.FullName, callMethod));
                }
            }
            catch (Exception ex)
            {
                string tracetext = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "Error during call to {0}.{1}. Exception message: {2}", callObject.FullName, callMethod, ex.Message);
                EnvironmentManager.Instance.Log( true, "DRARIVELPluginTrace",  tracetext);
            }
        }

        /// <summary>
        /// The manager wrappers use this when re-raising plugin events. The delegate invokes the
        /// wrapper's subscribers in turn, so if one subscriber throws, the rest are skipped for
        /// that event. That exception is logged here instead of being passed back to the plugin.
        /// </summary>
        public static void TryHandleEvent(Action handle, Type eventSourceType, string eventName)
        {
            try
            {
                if (TraceLevel != TraceLevels.Disabled)
                {
                    EnvironmentManager.Instance.Log(false, "DRARIVELPluginTrace", string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Event {0}.{1} signalled", eventSourceType.FullName, eventName));
                }
                handle();
                if (TraceLevel != TraceLevels.Disabled)
                {
                    EnvironmentManager.Instance.Log(false, "DRARIVELPluginTrace", string.Format(System.Globalization.CultureInfo.InvariantCulture,
                        "Event {0}.{1} handled", eventSourceType.FullName, eventName));
                }
            }
            catch (Exception ex)
            {
                string tracetext = string.Format(System.Globalization.CultureInfo.InvariantCulture,
                    "Error during handling of {0}.{1}. Exception message: {2}", eventSourceType.FullName, eventName, ex.Message);
                EnvironmentManager.Instance.Log( true, "DRARIVELPluginTrace",  tracetext);
            }
        }
    }
}
