/*
 * Wraps the parameters of the server-side AddZone method. Name, Location and CustomData are read
 * from and written to the shared Wrapper, and each setter also marks it dirty. Execute then runs
 * AddZone on that same wrapper and returns a ServerTask. ZoneFolder.AddZone with arguments follows
 * the same order: set the properties first, then execute.
 */
using System.Diagnostics.CodeAnalysis;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// Method AddZone.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddZoneServerTask : ServerTask
    {
        /// <summary>
        /// Being internal, instances are created only inside this assembly, as ZoneFolder.AddZone()
        /// does with the wrapper it obtains from the folder.
        /// </summary>
        internal AddZoneServerTask(ConfigurationApiItemWrapper paramWrapper):base(paramWrapper)
        {
		}

        /// <summary>
        /// Execute the method.
        /// </summary>
        /// <returns>Server task.</returns>
        public new ServerTask Execute ()
        {
            // Declared with new, so this version runs only when called through an
            // AddZoneServerTask reference. Through a ServerTask variable the base Execute runs
            // instead.
            return new ServerTask(Wrapper.ExecuteMethod("AddZone", null));
        }

        public string Name
        {
            get { return Wrapper.GetPropertyValue("Name"); }
            set { Wrapper.SetPropertyValue("Name", value); Wrapper.IsDirty = true; }
        }

        public string Location
        {
            get { return Wrapper.GetPropertyValue("Location"); }
            set { Wrapper.SetPropertyValue("Location", value); Wrapper.IsDirty = true; }
        }

        public string CustomData
        {
            get { return Wrapper.GetPropertyValue("CustomData"); }
            set { Wrapper.SetPropertyValue("CustomData", value); Wrapper.IsDirty = true; }
        }
	}
}
