using System;

namespace VideoOS.Central.PlugIn
{
    /// <summary>
    /// This interface defines the main PlugIn class for a MapPlugIn.
    /// The PlugIn is loaded and an instance is created.
    /// At least one of the types should be defined. However, the initialize call is typically
    /// interesting to attach to notification events if the underlying integration system is able to do so.
    /// </summary>
    public interface IMapPlugIn
    {
        /// <summary>
        /// Called when the PlugIn shoud initialize and should handle most initialization. 
        /// This method is called before the types have been initialized. Perform all necessary
        /// integration work here so that the DRARIVEL video system tree can be properly initialized.
        /// </summary>
        /// <param name="plugInEvents">Events for the plugin, like log events.</param>
        void Initialize(IMapPlugInEvents plugInEvents);

        /// <summary>
        /// All types have been shutdown
        /// </summary>
        void Shutdown();

        /// <summary>
        /// The GUID id for this PlugIn, must be the same as the name of the assembly. This id is 
        /// used in the current AccessControl algorithms and cannot be changed without
        /// modifying the AccessControl algorithms.
        /// </summary>
        Guid ID { get; }

        /// <summary>
        /// The display name of the PlugIn.
        /// </summary>
        string Name { get; }

        /// <summary>
        /// The types for the plugin. Typically this array will contain a single instance of a type.
        /// Called after <code>Initialize()</code> has been called and all types are available.
        /// </summary>
        IMapPlugInType[] Types { get; }

        /// <summary>
        /// Gets the default icon for this type of PlugIn
        /// </summary>
        IMapPlugInIcon Icon { get; }
    }
}
