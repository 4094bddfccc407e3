/*
 * Bindable tree node in which every property except Children raises change notification through
 * SetProperty, while Children is a plain collection of nested nodes that AddItem leaves null for a
 * server without slaves.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform.UI.Controls;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Application.UI.GlobalTools.LoginInformation
{
    public class LoginInformationItem : ViewModelBase
    {
        #region Private properties
        private VideoOSIconSourceBase _icon;
        private Guid _id;
        private string _text;
        private bool _isSelected;
        private bool _isExpanded;
        private bool _isEnabled;
        #endregion Private properties

        #region Public properties
        public VideoOSIconSourceBase Icon
        {
            get { return _icon; }
            set { SetProperty(ref _icon, value); }
        }

        /// <summary>
        /// Server identity used to look the server up again when the node is selected or Connect is
        /// clicked.
        /// </summary>
        public Guid Id
        {
            get { return _id; }
            set { SetProperty(ref _id, value); }
        }

        public string Text
        {
            get { return _text; }
            set { SetProperty(ref _text, value); }
        }

        public bool IsSelected
        {

            get { return _isSelected; }
            set { SetProperty(ref _isSelected, value); }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set { SetProperty(ref _isExpanded, value); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value); }
        }

        /// <summary>
        /// Plain auto-property with no change notification; AddItem fills it before the item
        /// reaches the tree, and assigning it later would raise no notification.
        /// </summary>
        public ICollection<LoginInformationItem> Children { get; set; }
        #endregion
    }
}
