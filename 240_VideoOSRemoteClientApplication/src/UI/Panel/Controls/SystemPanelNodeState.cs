/*
 * A plain node record holding a header, expanded and selected flags, and child nodes, which
 * together form a tree.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.UI.Panel.Controls
{
    internal class SystemPanelNodeState
    {
        #region Public properties
        public string Header { get; set; }
        public bool IsExpanded { get; set; }
        public bool IsSelected { get; set; }
        /// <summary>
        /// Created in the constructor and not replaceable, so it is never null; children are added
        /// to the existing list.
        /// </summary>
        public List<SystemPanelNodeState> Children { get; private set; }
        #endregion

        #region Constructor
        public SystemPanelNodeState()
        {
            Header = "";
            IsExpanded = false;
            IsSelected = false;
            Children = new List<SystemPanelNodeState>();
        }
        #endregion

        #region Public methods
        public override string ToString()
        {
            return Header;
        }
        #endregion
    }
}
