using System;
namespace VideoOS.Common.Controls
{
    /// <summary>
    /// Keeps track of whether a help request has already been handled,
    /// so that a second handler can ignore it.
    /// </summary>
    public class HelpRequestHandling
    {

		/// <summary>
		/// this will be set on help requests, and reset explicitly when the request has been dealt with by wpf
		/// </summary>
		public static bool HandledByWpf
		{
			get { return _handledByWpf; }
			set { _handledByWpf = value; }
		}

        DateTime _timestamp;
        bool _handled;
        bool _tabSpecificHelp;
        
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="handled">Set if help is handled unless specific tab help (that are handled by sub plugins)</param>
        /// <param name="tabSpecificHelp">Set if the help is specific to a tab</param>
        public HelpRequestHandling(bool handled, bool tabSpecificHelp)
        {
            _timestamp = DateTime.Now;
            _handled = handled;
            _tabSpecificHelp = tabSpecificHelp;
        }


        /// <summary>
        /// Allows for knowing whether a webview should ignore a help request
        /// </summary>
        public bool IsHandled
        {
            get
            {
                // A handled flag only lasts one second from construction. After that it is cleared
                // for good, so an old instance stops suppressing later help requests.
                if (DateTime.Now - _timestamp > TimeSpan.FromSeconds(1))
                {
                    _handled = false;
                }
                // The static WPF flag overrides the per-instance state and stays set until it is
                // reset explicitly, no matter how old the instance is.
                return _handled || _handledByWpf;
            }
        }

        /// <summary>
        /// The plugin handles tab specific help on plugin tabs
        /// </summary>
        public bool TabSpecificHelp
        {
            // Tab specific help is left to the plugin only when WPF has not already dealt with the
            // request.
            get { return _tabSpecificHelp && !_handledByWpf; }
        }


        #region WPF stuff
        static private bool _handledByWpf;
        #endregion
    }
}
