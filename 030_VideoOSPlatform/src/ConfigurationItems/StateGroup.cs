using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;

using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
	/// <summary>
	/// Items of type 'StateGroup' are the internal representation of an configration item.
	/// <seealso cref="IConfigurationItem"/> for full list of available methods.
	/// </summary>
    [ExcludeFromCodeCoverage]
    public class StateGroup : IConfigurationItem
    {
        /// <summary>
        /// Cached on first read of States; it stays bound to this instance, so later server changes
        /// are not picked up by this object.
        /// </summary>
        private ObservableCollection<String> _States;

		/// <summary>
		/// Constructs a new instance of the <see cref="StateGroup"/> class.
		/// </summary>
		/// <param name="serverId">Essential information about <see cref="ServerId"/>.</param>
		/// <param name="stateGroup">An internal representation of an configuration item.</param>
		public StateGroup(ServerId serverId, VideoOS.ConfigurationApi.ClientService.ConfigurationItem stateGroup)
            : base(serverId, stateGroup)
        {
        }

		/// <summary>
		/// Constructs a new instance of the <see cref="StateGroup"/> class.
		/// </summary>
		/// <param name="serverId">Essential information about <see cref="ServerId"/>.</param>
		/// <param name="path">Specifies the concrete path where the item resides in the hierarchy of available items.</param>
		public StateGroup(ServerId serverId, string path) : base(serverId, path)
        {
        }

		/// <summary>
		/// Constructs a new instance of the <see cref="StateGroup"/> class.
		/// </summary>
		/// <param name="fqid">Fully qualified identifier. See FQID for more information</param>
		public StateGroup(FQID fqid): base(fqid)
        {
        }


        #region public properties
        /// <summary>
        /// Gets the id of the state group, which AddStateGroup sets.
        /// </summary>
        public Guid Guid => Guid.Parse(Wrapper.GetPropertyValue("Id"));

	    /// <summary>
		/// the last modification date of state group. Restricted to read-only.
        /// </summary>
	    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
	    public DateTime LastModified
        {
            // A missing or unparsable value gives DateTime.MinValue instead of an exception. The
            // parse uses the current culture.
            get
            {
                DateTime time;
	            return DateTime.TryParse(Wrapper.GetPropertyValue("LastModified"),out time) ? time : DateTime.MinValue;
            }
        }

		/// <summary>
		/// The states of a state group.
		/// </summary>
		[SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		public ObservableCollection<String> States
        {
            get
            {
                // The handler is attached only once, when the collection is first loaded, so edits
                // are not pushed twice.
                if (_States != null) return _States;
                _States= Wrapper.GetPropertyArrayString("States");
                _States.CollectionChanged += _States_CollectionChanged;
                return _States;
            }
        }

        /// <summary>
        /// Any add, remove or replace writes the whole list back to the wrapper, so one edit sends
        /// every state, not just the one that changed.
        /// </summary>
        private void _States_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Wrapper.SetPropertyArrayString("States", _States);
        }

        #endregion

    }
}
