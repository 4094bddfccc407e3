/*
 * A server task that gathers an Id, a Name and a list of state names for a new state group and
 * then runs "AddStateGroup" on the server. Id and Name go straight through the Wrapper, while
 * States is loaded from the wrapper once and cached, and any change to that cached collection is
 * written back to the wrapper as a whole.
 */
using VideoOS.Platform.Proxy.ConfigApi;
using System.Collections.ObjectModel;

namespace VideoOS.Platform.ConfigurationItems
{
    [System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
    public class AddStateGroupServerTask : ServerTask
    {
        /// <summary>
        /// Cache behind States; null until the getter first runs, after which the same collection
        /// instance is returned every time.
        /// </summary>
        ObservableCollection<string> _States;

        internal AddStateGroupServerTask(ConfigurationApiItemWrapper paramWrapper) : base(paramWrapper) { }

        /// <summary>
        /// Execute "AddStateGroup" on the server. 
        /// </summary>
        public ServerTask Execute()
        {
            return new ServerTask(Wrapper.ExecuteMethod("AddStateGroup", null));
        }

        /// <summary>
        /// Gets or sets the value of the property "Id".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            get { return Wrapper.GetPropertyValue("Id"); }
            set { Wrapper.SetPropertyValue("Id", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets or sets the value of the property "Name".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Name
        {
            get { return Wrapper.GetPropertyValue("Name"); }
            set { Wrapper.SetPropertyValue("Name", value); Wrapper.IsDirty = true; }
        }

        /// <summary>
        /// Gets the value of the property "States".
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public ObservableCollection<string> States
        {
            get
            {
                // Loading and hooking the event only once means edits made to the returned
                // collection are the ones the handler sees and writes back.
                if (_States == null)
                {
                    _States = Wrapper.GetPropertyArrayString("States");
                    _States.CollectionChanged += _States_CollectionChanged;
                }
                return _States;
            }
        }
        void _States_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Each add, remove, replace, move or clear sends the full current list back under
            // "States", not just the changed item.
            Wrapper.SetPropertyArrayString("States", _States);
        }
    }
}
