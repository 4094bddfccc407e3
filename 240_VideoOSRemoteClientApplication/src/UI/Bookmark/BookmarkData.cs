/*
 * Holds bookmark details as bindable properties, with every setter going through the base class's
 * SetProperty. The constructor first resets all backing fields to neutral defaults, then stores
 * the camera id. It looks that camera up in the application's server configuration and checks the
 * access right that matches the requested action. If the right is missing, it fills ErrorMessage
 * and turns on ShowErrorIcon, so a caller can show the refusal without any later call.
 */
using System;
using VideoOS.RemoteClient.Application.UI.Bookmark.resources;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.Bookmark
{
    /// <summary>
    /// Class that provide details about a bookmark in view format. It is a wrapper around <see cref="VideoOS.Shared.ServerAPI.Bookmark"/>
    /// </summary>
    public class BookmarkData:ViewModelBase
    {
        public BookmarkData(BookmarkData.BookmarkAction action, Guid cameraId)
        {
            // Backing fields are written directly rather than through the properties, so these
            // defaults are in place before any setter runs.
            _cameraId = Guid.Empty;
            _bookmarkId = Guid.Empty;
            _bookmarkReference = String.Empty;
            _bookmarkUserId = String.Empty;
            _bookmarkHeader = String.Empty;
            _bookmarkDescription = String.Empty;
            // The default time span is as wide as DateTime allows, from the minimum to the maximum
            // value, each passed through ToUniversalTime.
            _timeBegin = DateTime.MinValue.ToUniversalTime();
            _timeEnd = DateTime.MaxValue.ToUniversalTime();
            // The trigger time defaults to the moment this object is built, in UTC.
            _timeTrigged = DateTime.UtcNow;
            _errorMessage = String.Empty;

            // The camera id goes through the private setter, so it can only be fixed here and
            // cannot change after construction.
            CameraId = cameraId;

            // If the camera is not found, no permission check runs and the error properties keep
            // their defaults: an empty message and no icon.
            Camera camera = Application.ControllerManager.ApplicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
            if (camera != null)
            {
                // Add and Edit are checked in separate ifs, but an action has only one value, so
                // at most one error message is set.
                if (action == BookmarkAction.Add)
                {
                    if (!camera.CameraAccess.BookmarkAdd)
                    {
                        // The message is a localized resource string, and ErrorMessage is typed
                        // object, so it can hold this string or any other display content.
                        ErrorMessage = Strings.BookmarkEditNotAllowedToAddBookmarks;
                        ShowErrorIcon = true;
                    }
                }

                if (action == BookmarkAction.Edit)
                {
                    if (!camera.CameraAccess.BookmarkEdit)
                    {
                        ErrorMessage = Strings.BookmarkEditNotAllowedToEditBookmarks;
                        ShowErrorIcon = true;
                    }
                }
            }
        }

        /// <summary>
        /// Selects which camera access right the constructor checks: BookmarkAdd for Add,
        /// BookmarkEdit for Edit.
        /// </summary>
        public enum BookmarkAction
        {
            Add,
            Edit
        }

        private Guid _cameraId;
        public Guid CameraId
        {
            get
            {
                return _cameraId;
            }
            private set
            {
                SetProperty(ref _cameraId, value);
            }
        }

        private Guid _bookmarkId;
        public Guid BookmarkId
        {
            get
            {
                return _bookmarkId;
            }
            set
            {
                SetProperty(ref _bookmarkId, value);
            }
        }

        private string _bookmarkReference;
        public string BookmarkReference
        {
            get { return _bookmarkReference; }
            set
            {
                SetProperty(ref _bookmarkReference, value);
            }
        }

        private string _bookmarkUserId;
        public string BookmarkUserId
        {
            get
            {
                return _bookmarkUserId;
            }
            set
            {
                SetProperty(ref _bookmarkUserId, value);
            }
        }

        private string _bookmarkHeader;
        public string BookmarkHeader
        {
            get
            {
                return _bookmarkHeader;
            }
            set
            {
                SetProperty(ref _bookmarkHeader, value);
            }
        }

        private string _bookmarkDescription;
        public string BookmarkDescription
        {
            get
            {
                return _bookmarkDescription;
            }
            set
            {
                SetProperty(ref _bookmarkDescription, value);
            }
        }

        private DateTime _timeBegin;
        public DateTime TimeBegin
        {
            get
            {
                return _timeBegin;
            }
            set
            {
                SetProperty(ref _timeBegin, value);
            }
        }

        private DateTime _timeEnd;
        public DateTime TimeEnd
        {
            get
            {
                return _timeEnd;
            }
            set
            {
                SetProperty(ref _timeEnd, value);
            }
        }

        private DateTime _timeTrigged;
        public DateTime TimeTrigged
        {
            get
            {
                return _timeTrigged;
            }
            set
            {
                SetProperty(ref _timeTrigged, value);
            }
        }

        private bool _showErrorIcon;
        public bool ShowErrorIcon
        {
            get
            {
                return _showErrorIcon;
            }
            set
            {
                SetProperty(ref _showErrorIcon, value);
            }
        }

        /// <summary>
        /// Typed object rather than string; the constructor sets it to empty and stores only
        /// localized strings in it.
        /// </summary>
        private object _errorMessage;
        public object ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                SetProperty(ref _errorMessage, value);
            }
        }
    }
}
