using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;

namespace VideoOS.RemoteClient.GisMapData.Common
{
    /// <summary>
    /// Event argument for reporting the context the call by the underlying GIS Map plugin happens in, or being set.
    /// </summary>
    public class UIContextEventArgs : EventArgs
    {
        public UIContextEventArgs(UIContext context)
        {
            Context = context;
        }

        public UIContext Context { get; }
    }

    /// <summary>
    /// Class to relay informaton about the context in which a call by this plugin to the underlying GIS Map plugin happens.
    /// </summary>
    public class UIContext
    {
        /// <summary>
        /// All properties stay null, and Token keeps its default, which never signals cancellation.
        /// </summary>
        [DebuggerStepThrough]
        public UIContext()
        {
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public UIContext([NotNull] UIContext src)
        {
            if (src == null)
                throw new ArgumentNullException(nameof(src));

            // Token is not copied, so the copy has a token that is never cancelled.
            MapControlType = src.MapControlType;
            MapControlAssemblyName = src.MapControlAssemblyName;
            // The CultureInfo references are shared, not cloned.
            CurrentCulture = src.CurrentCulture;
            CurrentUICulture = src.CurrentUICulture;
        }

        /// <summary>
        /// String containing information about the plugin/map being the host for this call (if already known)
        /// </summary>
        public string MapControlType { get; set; }

        /// <summary>
        /// String containing information about the assembly name of the plugin/map being the host for this call (if already known)
        /// </summary>
        public string MapControlAssemblyName { get; set; }

        /// <summary>
        /// CurrentCulture of the thread calling the GIS map plugin-interface method
        /// </summary>
        public CultureInfo CurrentCulture { get; set; }

        /// <summary>
        /// CurrentUICulture of the thread calling the GIS map plugin-interface method
        /// </summary>
        public CultureInfo CurrentUICulture { get; set; }

        /// <summary>
        /// Optional <c>CancellationToken</c> instance associated with the call. If supplied, the implementation should be able to cancel a lengthy
        /// running operation.
        /// </summary>
        public CancellationToken Token { get; set; }
    }
}
