// The nested event types of the older ApplicationController (src/Controllers/ApplicationController.cs) that stand as
// top-level types of the Controllers namespaces (Controllers/EventArgs.cs, the *EventHandler.cs files,
// ViewSelection/ViewGroupEventArgs.cs), which the controller's interface names and which are built. Moved here from
// that class, left out of the build.
namespace VideoOS.RemoteClient.Application.Controllers.ApplicationController
{
    public partial class ApplicationController
    {
        public class ReloadConfigurationEventArgs : EventArgs
        {
            public FetchType FetchType { get; private set; }

            public ReloadConfigurationEventArgs(FetchType fetchType)
            {
                FetchType = fetchType;
            }
        }

        #region LoginStateChanged
        public delegate void LoginStateChangedEventHandler(object sender, LoginStateChangedEventArgs e);


        public class LoginStateChangedEventArgs : EventArgs
        {
            protected bool _loginState;

            public LoginStateChangedEventArgs(bool loginState)
            {
                _loginState = loginState;
            }
            public virtual bool LoggedIn
            {
                get
                {
                    return _loginState;
                }
                set
                {
                    _loginState = value;
                }
            }
        }
        #endregion LoginStateChanged

        #region ReloadConfigurationAsync

        public delegate void ReloadConfigurationAsyncEventHandler(object sender, ReLoadConfigurationAsyncEventArgs e);

        public class ReLoadConfigurationAsyncEventArgs : EventArgs
        {
            protected VideoOS.Shared.ServerAPI.Change[] _changes;

            public ReLoadConfigurationAsyncEventArgs(VideoOS.Shared.ServerAPI.Change[] changes)
            {
                _changes = changes;
            }

            public virtual VideoOS.Shared.ServerAPI.Change[] Changes
            {
                get
                {
                    return _changes;
                }
                set
                {
                    _changes = value;
                }
            }
        }

        #endregion ReloadConfigurationAsync

        #region ViewGroup

        public delegate void ViewGroupEventHandler(object sender, ViewGroupEventArgs e);

        public delegate void ViewGroupsLoadedEventHandler(object sender, System.EventArgs e);

        public class ViewGroupEventArgs : EventArgs
        {
            protected ViewGroup _viewGroup;
            protected object _customData;
            /// <summary>
            /// Each event args instance starts with its own empty list that handlers may fill.
            /// </summary>
            protected List<View> _views = new List<View>();

            public ViewGroupEventArgs(ViewGroup viewGroup)
            {
                _viewGroup = viewGroup;
            }

            public virtual ViewGroup ViewGroup
            {
                get
                {
                    return _viewGroup;
                }
                set
                {
                    _viewGroup = value;
                }
            }

            internal virtual List<View> Views { get { return _views; } }

            public virtual object CustomData
            {
                get
                {
                    return _customData;
                }
                set
                {
                    _customData = value;
                }
            }
        }

        #endregion ViewGroup

        #region Bookmarks

        public class BookmarkChangeEventArgs : EventArgs
        {
            public enum ChangeType
            {
                Add,
                Edit,
                Delete
            }

            public VideoOS.Shared.ServerAPI.Bookmark Bookmark { get; internal set; }
            public ChangeType Type { get; internal set; }
        }

        public delegate void BookmarkChangeEventHandler(object sender, BookmarkChangeEventArgs e);

        /// <summary>
        /// Contains information of project file name.
        /// </summary>
        public class ProjectFileNameChangeEventArgs : EventArgs
        {
            public string ProjectFileName { get; internal set; }
        }

        /// <summary>
        /// For notifications of project file name changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The instance containing the event data.</param>
        public delegate void ProjectFileNameChangeEventHandler(object sender, ProjectFileNameChangeEventArgs e);

        #endregion Bookmarks

        public class SystemInformationChangeEventArgs : EventArgs
        {
            public Guid[] ChangedIds { get; private set; }

            public SystemInformationChangeEventArgs()
            {
                // Null changed ids mean the whole system information may have changed, not that
                // nothing changed.
                this.ChangedIds = null;
            }
            public SystemInformationChangeEventArgs(Guid[] changeIds)
            {
                this.ChangedIds = changeIds;
            }
        }

        #region Ptz

        public class PtzOccurredEventArgs : EventArgs
        {
            public PtzOccurredEventArgs(bool digitalZoomPtz)
            {
                DigitalZoomPtz = digitalZoomPtz;
            }

            public bool DigitalZoomPtz { get; private set; }

        }

        #endregion Ptz
    }
}
