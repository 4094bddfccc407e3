/*
 * An immutable record of a view-group change: whether it came from a fresh load, what kind of
 * change it was, and optionally which view and view item were affected.
 */
using System;

namespace VideoOS.RemoteClient.Application.Controllers.ApplicationController
{
    internal class ViewGroupChangedInfo
    {
        private bool _justLoaded;
        private ViewChangeType _changeType;
        private Guid _idOfChangedView;
        private Guid _idOfChangedViewItem;

        public bool JustLoaded
        {
            get { return _justLoaded; }
        }

        public ViewChangeType ChangeType
        {
            get { return _changeType; }
        }

        public Guid IdOfChangedView
        {
            get => _idOfChangedView;
        }

        public Guid IdOfChangedViewItem
        {
            get => _idOfChangedViewItem;
        }

        /// <summary>
        /// Both ids keep their default Guid values with this constructor. The four-argument form
        /// chains here first and then sets them, so the flags are assigned in one place only.
        /// </summary>
        public ViewGroupChangedInfo(bool justLoaded, ViewChangeType changeType)
        {
            this._justLoaded = justLoaded;
            this._changeType = changeType;
        }

        public ViewGroupChangedInfo(bool justLoaded, ViewChangeType changeType, Guid idOfChangedView, Guid idOfChangedViewItem)
            : this(justLoaded, changeType)
        {
            _idOfChangedView = idOfChangedView;
            _idOfChangedViewItem = idOfChangedViewItem;
        }
    } /* class ViewGroupChangedInfo */
} /* namespace VideoOS.RemoteClient.Application.Controllers.ApplicationController */
