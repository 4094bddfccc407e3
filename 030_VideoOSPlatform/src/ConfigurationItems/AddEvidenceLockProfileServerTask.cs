/*
 * Holds the inputs for adding an evidence lock profile and runs the add on the server. Name and Id
 * are read and written as strings in the shared Wrapper. The retention time options list is
 * fetched once and copied back to the Wrapper on every change. Execute sends
 * "AddEvidenceLockProfile" through that same Wrapper.
 */
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using VideoOS.ConfigurationApi.ClientService;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// ServerTask specialization.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class AddEvidenceLockProfileServerTask : ServerTask
    {
        /// <summary>
        /// Cached list; stays null until RetentionTimeOptions is first read, so the Wrapper is only
        /// asked for it on demand.
        /// </summary>
        private ObservableCollection<string> _RetentionTimeOptions = null;

        /// <summary>
        /// Logic constructor - not intended to be used directly.
        /// </summary>
        /// <param name="paramWrapper">wrapper object</param>
        internal AddEvidenceLockProfileServerTask(Proxy.ConfigApi.ConfigurationApiItemWrapper paramWrapper): base(paramWrapper)
        {}

        /// <summary>
        /// Execute original ServerTask method
        /// </summary>
        /// <returns>New server task</returns>
        public ServerTask Execute()
        {
            // Runs on the same Wrapper the setters write to, and wraps the returned Wrapper in a
            // new plain ServerTask instead of returning this object.
            return new ServerTask(Wrapper.ExecuteMethod("AddEvidenceLockProfile",null));
        }


        #region Properties
        /// <summary>
        /// 
        /// [RO]
        /// </summary>
        public string Id
        {
            get
            {
                // There is no setter, so Id can only be read back from the Wrapper.
                return Wrapper.GetPropertyValue("Id");
            }
        }

        /// <summary>
        /// 
        /// [RW]
        /// </summary>
        public string Name
        {
            get
            {
                return Wrapper.GetPropertyValue("Name");
            }

            set
            {
                Wrapper.SetPropertyValue("Name", value);
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// 
        /// [RW]
        /// </summary>
        public ObservableCollection<string> RetentionTimeOptions
        {
            get
            {
                if (_RetentionTimeOptions == null)
                {
                    _RetentionTimeOptions = Wrapper.GetPropertyArrayString("RetentionTimeOptions");
                    // Subscribed only inside the null check, so the handler is attached once and
                    // each change causes one write-back.
                    _RetentionTimeOptions.CollectionChanged += _RetentionTimeOptions_CollectionChanged;
                }
                return _RetentionTimeOptions;
            }
        }
		
        void _RetentionTimeOptions_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Sends the whole current list, not just the added or removed entry, so after Add,
            // Remove or Clear the Wrapper holds the complete list.
            Wrapper.SetPropertyArrayString("RetentionTimeOptions", _RetentionTimeOptions);
        }
        #endregion
    }
}
