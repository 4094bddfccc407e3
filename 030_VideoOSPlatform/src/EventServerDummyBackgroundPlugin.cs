using System.Collections.Generic;
using VideoOS.Platform.Background;

namespace VideoOS.Platform
{
    /// <summary>
    /// Dummy used to trigger load of EventServer BackgroundController 
    /// </summary>
    internal class EventServerDummyBackgroundPlugin : BackgroundPlugin
    {
        private System.Guid _id;
        private string _name;

        /// <summary>
        /// Constructs an instance of the class.
        /// </summary>
        /// <param name="id">The id of the plugin</param>
        /// <param name="name">The name of the plugin</param>
        public EventServerDummyBackgroundPlugin(System.Guid id, string name)
        {
            _id = id;
            _name = name;
        }

        /// <summary>
        /// The unique plugin id based on the Guid type. This is used for identifying plugins and their items.
        /// Example: the plugin is connected to the properties section with the same id. The plugin is only invoked if a properties item exists for the Id.
        /// The same Id is used when messaging from the server to the client and the opposite way.
        /// </summary>
        public override System.Guid Id
        {
            get {return _id; }
        }

        /// <summary>
        /// The plugin name.
        /// </summary>
        public override string Name
        {
            get { return _name; }
        }

        /// <summary>
        /// The environments that the background plugin should be instantiated in.
        /// </summary>
        public override List<EnvironmentType> TargetEnvironments
        {
            get 
            {
                // Instantiated only in the Service environment.
                return new List<EnvironmentType>() { EnvironmentType.Service }; 
            }
        }

        /// <summary>
        /// Method called when the background plugin must shut down or close.
        /// </summary>
        public override void Close()
        {            
        }

        /// <summary>
        /// Method called when the background plugin is started and ready to be initialized.
        /// </summary>
        public override void Init()
        {
        }
    }
    
}
