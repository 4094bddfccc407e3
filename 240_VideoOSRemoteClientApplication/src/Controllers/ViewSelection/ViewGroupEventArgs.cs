/*
 * Mutable event data around a view group, with a settable group, custom data and temporary-group
 * flag, plus a view list that starts empty and is exposed by reference so handlers can add to it.
 * Every member is virtual over a protected field, letting subclasses change how each value is
 * stored or read.
 */
using System;
using System.Collections.Generic;

using VideoOS.RemoteClient.Application.Data.Configuration;

namespace VideoOS.RemoteClient.Application.Controllers.ViewSelection
{
    public class ViewGroupEventArgs : EventArgs
    {
        protected ViewGroup _viewGroup;
        protected object _customData;
        protected bool _temporaryViewGroup; // Indicates if the ViewGroup is a temporary ViewGroup (for views added by code)

        protected List<View> _views = new List<View>();

        public ViewGroupEventArgs(ViewGroup viewGroup)
        {
            _viewGroup = viewGroup;
        }

        public virtual ViewGroup ViewGroup
        {
            get => _viewGroup;
            set => _viewGroup = value;
        }

        internal virtual List<View> Views => _views;

        internal virtual bool TemporaryViewGroup
        {
            get => _temporaryViewGroup;
            set => _temporaryViewGroup = value;
        }

        public virtual object CustomData
        {
            get => _customData;
            set => _customData = value;
        }
    }
}
