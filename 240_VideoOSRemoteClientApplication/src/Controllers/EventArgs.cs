using System;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Controllers
{
    /// <summary>
    /// Event arguments for the PtzOccurred event.
    /// </summary>
    public class PtzOccurredEventArgs : EventArgs
    {
        public PtzOccurredEventArgs(bool digitalZoomPtz)
        {
            DigitalZoomPtz = digitalZoomPtz;
        }

        /// <summary>
        /// Gets a value indicating whether the ptz activity contain a digital zoom ptz command.
        /// </summary>
        public bool DigitalZoomPtz { get; private set; }
    }

    /// <summary>
    /// Provides data for the system information change event.
    /// </summary>
    public class SystemInformationChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the list of ids that has changed.
        /// </summary>
        [NotNull]
        public Guid[] ChangedIds { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemInformationChangeEventArgs">SystemInformationChangeEventArgs</see> class without any ids.
        /// </summary>
        public SystemInformationChangeEventArgs() : this(new Guid[ 0 ])
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SystemInformationChangeEventArgs">SystemInformationChangeEventArgs</see> class.
        /// </summary>
        /// <param name="changeIds">The ids of the information that has changed.</param>
        /// <exception cref="ArgumentNullException"><paramref name="changeIds"/> is <see langword="null" />.</exception>
        public SystemInformationChangeEventArgs([NotNull] Guid[] changeIds)
        {
            // A null array is rejected here, so ChangedIds is never null; an empty array means no
            // specific ids.
            changeIds.NullCheck(nameof(changeIds));
            // The caller's array is stored as it is, not copied, so later changes to it show
            // through this property.
            ChangedIds = changeIds;
        }
    }

    /// <summary>
    /// Event arguments for the ProjectFileNameChanged event.
    /// </summary>
    public class ProjectFileNameChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Gets or sets the new project file name.
        /// </summary>
        public string ProjectFileName { get; internal set; }
    }

    /// <summary>
    /// Describes a bookmark that was added, edited or deleted. The device and time range stay
    /// available even when no Bookmark object is given.
    /// </summary>
    public class BookmarkChangeEventArgs : EventArgs
    {
        public enum ChangeType
        {
            Add,
            Edit,
            Delete,
        }

        /// <summary>
        /// Gets a value of Bookmark or NULL for none.
        /// </summary>
        public Bookmark Bookmark { get; }

        /// <summary>
        /// Gets a value of Bookmark ChangeType
        /// </summary>
        public ChangeType Type { get; }

        /// <summary>
        /// Gets a value of DeviceId
        /// </summary>
        public Guid DeviceId { get; }

        /// <summary>
        /// Gets a value of TimeBegin
        /// </summary>
        public DateTime TimeBegin { get; }

        /// <summary>
        /// Gets a value of TimeEnd
        /// </summary>
        public DateTime TimeEnd { get; }

        /// <summary>
        /// Null unless a caller passes the range the bookmark had before the change, for example on
        /// an edit; the two-argument constructor always leaves it null.
        /// </summary>
        public DateTime? PreviousTimeBegin { get; }

        public DateTime? PreviousTimeEnd { get; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="bookmark">Current bookmark</param>
        /// <param name="changeType">The change type that took place</param>
        public BookmarkChangeEventArgs(Bookmark bookmark, ChangeType changeType) : 
            this(bookmark, changeType, null, null)
        { }

        /// <summary>
        /// A null bookmark gives Guid.Empty as the device id and DateTime.MinValue for both times,
        /// so handlers should check Bookmark before relying on those values.
        /// </summary>
        public BookmarkChangeEventArgs(Bookmark bookmark, ChangeType changeType, DateTime? previousTimeBegin, DateTime? previousTimeEnd) :
            this(bookmark == null ? Guid.Empty : bookmark.DeviceId, bookmark == null ? DateTime.MinValue : bookmark.TimeBegin, bookmark == null ? DateTime.MinValue : bookmark.TimeEnd, changeType, previousTimeBegin, previousTimeEnd)
        { 
            // Set after the chained constructor has run, since that constructor only takes the
            // device id and times.
            Bookmark = bookmark;
        }

        /// <summary>
        /// Builds the event without a Bookmark object, so Bookmark stays null and only the id and
        /// time range describe the change.
        /// </summary>
        public BookmarkChangeEventArgs(Guid deviceId, DateTime timeBegin, DateTime timeEnd, ChangeType changeType, DateTime? previousTimeBegin, DateTime? previousTimeEnd)
        {
            DeviceId = deviceId;
            TimeBegin = timeBegin;
            TimeEnd = timeEnd;
            Type = changeType;
            PreviousTimeBegin = previousTimeBegin;
            PreviousTimeEnd = previousTimeEnd;
        }
    }

    /// <summary>
    /// Event arguments for the SidePaneVisibilityChanged event.
    /// </summary>
    class SidePaneVisibilityChangedEventArgs : EventArgs
    {
        public bool Visible { get; }

        public SidePaneVisibilityChangedEventArgs(bool visible)
        {
            Visible = visible;
        }
    }

    /// <summary>
    /// Event arguments for the ReLoadConfigurationAsync event.
    /// </summary>
    public class ReLoadConfigurationAsyncEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the changes of type <see cref="Change"/>.
        /// </summary>
        [NotNull]
        public Change[] Changes { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReLoadConfigurationAsyncEventArgs"/> class.
        /// </summary>
        /// <param name="changes">The changes.</param>
        public ReLoadConfigurationAsyncEventArgs([NotNull] Change[] changes)
        {
            // A null array is rejected, so handlers can iterate Changes without a null check; the
            // array is stored without being copied.
            changes.NullCheck(nameof(changes));
            Changes = changes;
        }
    }

    /// <summary>
    /// Event arguments for the LoginStateChanged event.
    /// </summary>
    public class LoginStateChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Gets a value indicating whether the user is logged in.
        /// </summary>
        public bool LoggedIn { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LoginStateChangedEventArgs">LoginStateChangedEventArgs</see> class.
        /// </summary>
        /// <param name="loginState">
        /// A value indicating whether the user is logged in.
        /// </param>
        public LoginStateChangedEventArgs(bool loginState)
        {
            LoggedIn = loginState;
        }
    }

    /// <summary>
    /// Event arguments for the ReloadConfiguration event.
    /// </summary>
    public class ReloadConfigurationEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the fetching type.
        /// </summary>
        public ApplicationController.FetchType FetchType { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="ReloadConfigurationEventArgs"/> class.
        /// </summary>
        /// <param name="fetchType">Type of the fetch.</param>
        public ReloadConfigurationEventArgs(ApplicationController.FetchType fetchType)
        {
            FetchType = fetchType;
        }
    }
}
