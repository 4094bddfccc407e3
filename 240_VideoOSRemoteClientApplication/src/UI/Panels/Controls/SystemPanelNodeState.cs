/*
 * Holds a mutable tree node: header text, expanded and selected flags, and a list of child nodes
 * of the same type, which makes the structure recursive.
 */
using System.Collections.Generic;

namespace VideoOS.RemoteClient.Application.UI.Panels.Controls
{
    internal class SystemPanelNodeState
    {
        public string Header { get; set; }

        public bool IsExpanded { get; set; }

        public bool IsSelected { get; set; }

        /// <summary>
        /// The setter is private and only the constructor assigns it, so the list instance stays
        /// fixed and children are added or removed through it.
        /// </summary>
        public List<SystemPanelNodeState> Children { get; private set; }

        public SystemPanelNodeState()
        {
            Header = "";
            IsExpanded = false;
            IsSelected = false;
            Children = new List<SystemPanelNodeState>();
        }

        public override string ToString()
        {
            return Header;
        }
    }
}
