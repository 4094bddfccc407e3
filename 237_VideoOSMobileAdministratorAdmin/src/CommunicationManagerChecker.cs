using System;
using VideoOS.Mobile.Administrator.Admin;

namespace VideoOS.Mobile.Administrator.Admin
{
    /// <summary>
    /// Helper class to check if CommunicationManager is supported by ManagementServer or not.
    /// Its working be inspired By ClientPluginChecker of Platform.
    /// </summary>
    public class CommunicationManagerChecker
    {

        static readonly CommunicationManagerChecker _instance = new CommunicationManagerChecker();

        public static CommunicationManagerChecker Instance
        {
            get { return _instance; }
        }

        private bool _initilized = false;
        private bool _suppoted = false;

        /// <summary>
        /// Ctor of <see cref="CommunicationManagerChecker"/>.
        /// </summary>
        public CommunicationManagerChecker()
        {
        }

        /// <summary>
        /// Get flag to declare whether the <see cref="VideoOS.Platform"/> is supporting to messaging with provided name type.
        /// </summary>
        public bool Supported
        {
            get
            {
                Initialize();

                return _suppoted;
            }
        }

        /// <summary>
        /// Runs the lookup once and caches the result; later calls return the cached flag even if
        /// more assemblies load afterwards. Not synchronized, so concurrent first calls may both do
        /// the lookup.
        /// </summary>
        private void Initialize()
        {
            if (!_initilized)
            {
                try
                {
                    var type = GetType("VideoOS.Platform.Messaging.MessageCommunicationManager");
                    // Support is decided only by whether the messaging type can be found, not by
                    // any version check.
                    _suppoted = (type != null);
                }
                catch (Exception exc)
                {
                    MobileDefinition.Log.Error("CommunicationManagerChecker.Initialize()", exc.Message);
                }


                // Set even when the lookup throws, so a failure is not retried and Supported stays
                // false.
                _initilized = true;
            }
        }

        #region Help functions

        /// <summary>
        /// Returns a Type object which represents a type where the specified type name is case-sensitive.
        /// A return value indicates whether the type was found.
        /// </summary>
        /// <param name="typeName"> A <see cref="string"/> parameter including the type name.</param>
        /// <returns>Return a <see cref="System.Type"/>.</returns>
        public static Type GetType(string typeName)
        {
            // Type.GetType with a name that is not assembly-qualified only searches the calling
            // assembly and mscorlib, so other loaded assemblies are scanned next.
            var type = System.Type.GetType(typeName);
            if (type != null)
            {
                return type;
            }

            // Only assemblies already loaded into the current domain are searched; nothing is
            // loaded here. The first match in load order wins.
            foreach (var a in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                type = a.GetType(typeName);
                if (type != null)
                {
                    return type;
                }
            }
            return null;
        }

        #endregion
    }
}
