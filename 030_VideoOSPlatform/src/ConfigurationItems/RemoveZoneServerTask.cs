/*
 * Wraps the parameters of the server-side RemoveZone method. Its single ItemSelection property is
 * stored on the shared Wrapper, and ItemSelectionValues exposes the enumeration entries the
 * wrapper reports for it. After ItemSelection is set, Execute runs RemoveZone on the same wrapper
 * and returns the ServerTask.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Method RemoveZone.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class RemoveZoneServerTask : ServerTask
    {
        internal RemoveZoneServerTask(ConfigurationApiItemWrapper paramWrapper):base(paramWrapper)
        {
		}

        /// <summary>
        /// Execute the method.
        /// </summary>
        /// <returns>Server task.</returns>
        public new ServerTask Execute ()
        {
            return new ServerTask(Wrapper.ExecuteMethod("RemoveZone", null));
        }

        public Dictionary<string, string> ItemSelectionValues
        {
            // The entries are queried from the wrapper on every access; nothing is cached here.
            get { return Wrapper.GetEnumValues("ItemSelection"); }
        }

        public string ItemSelection
        {
            get { return Wrapper.GetPropertyValue("ItemSelection"); }
            // Each assignment marks the wrapper dirty, even when the value is unchanged.
            set { Wrapper.SetPropertyValue("ItemSelection", value); Wrapper.IsDirty = true; }
        }
    }
}
