/*
 * Writes server-communication trace lines to the environment log only while the static
 * TraceServerCommunication switch is on. Each method tags its text with Before, After or Info, and
 * a null uri or id prints as empty.
 */
namespace VideoOS.Platform.SDK.Util
{
    internal static class ServerTrace
    {
        /// <summary>
        /// Static and false by default, so until a caller sets it every method here returns without
        /// logging.
        /// </summary>
        internal static bool TraceServerCommunication;

        internal static void BeforeCall(string where, string name, string uriOrId)
        {
            if (TraceServerCommunication)
                EnvironmentManager.Instance.Log(false, where, string.Format("Before: {0}  -- {1}", name, (uriOrId ?? "")));
        }

        internal static void AfterCall(string where, string name, string uriOrId)
        {
            if (TraceServerCommunication)
                EnvironmentManager.Instance.Log(false, where, string.Format("After:  {0}  -- {1}", name, (uriOrId ?? "")));
        }

        internal static void Info(string where, string name, string uriOrId)
        {
            if (TraceServerCommunication)
                EnvironmentManager.Instance?.Log(false, where, string.Format("Info:   {0}  -- {1}", name, (uriOrId ?? "")));
        }

        internal static void Info(string where, string text)
        {
            if (TraceServerCommunication)
                EnvironmentManager.Instance?.Log(false, where, string.Format(text));
        }
    }
}
