// Stand-in for the editor buttons of Infragistics.Win.UltraWinEditors: a drop-down button that shows its control
// below the editor in a Windows Forms ToolStripDropDown, and the editor's button events.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class EditorButtonBase
    {
        public string Key { get; set; }

        internal UltraTextEditor Editor { get; set; }
    }

    public class DropDownEditorButton : EditorButtonBase
    {
        private ToolStripDropDown _dropDown;

        public DropDownEditorButton(string key)
        {
            Key = key;
        }

        /// <summary>The control shown when the button drops down.</summary>
        public Control Control { get; set; }

        public bool IsDroppedDown => _dropDown != null && _dropDown.Visible;

        public void DropDown()
        {
            if (Control == null || Editor == null || IsDroppedDown)
                return;
            // The handler cannot stop the drop-down here, because these event arguments carry no
            // Cancel and the drop-down always follows. In UltraWinEditors, a handler can cancel
            // it.
            Editor.OnBeforeEditorButtonDropDown(new BeforeEditorButtonDropDownEventArgs(this));
            Control.Visible = true;
            _dropDown = new ToolStripDropDown { Padding = Padding.Empty };
            _dropDown.Items.Add(new ToolStripControlHost(Control) { Margin = Padding.Empty, Padding = Padding.Empty, AutoSize = false, Size = Control.Size });
            _dropDown.Closed += (sender, e) => Editor.OnAfterEditorButtonCloseUp(new EditorButtonEventArgs(this));
            _dropDown.Show(Editor, new Point(0, Editor.Height));
        }

        public void CloseUp()
        {
            if (IsDroppedDown)
                _dropDown.Close();
        }
    }

    /// <summary>The buttons at one side of an editor, by key.</summary>
    public class EditorButtonsCollection
    {
        private readonly List<EditorButtonBase> _buttons = new List<EditorButtonBase>();
        private readonly UltraTextEditor _editor;

        internal EditorButtonsCollection(UltraTextEditor editor)
        {
            _editor = editor;
        }

        public EditorButtonBase this[string key] => _buttons.Find(button => button.Key == key);

        public void Add(EditorButtonBase button)
        {
            button.Editor = _editor;
            _buttons.Add(button);
        }
    }

    public class EditorButtonEventArgs : EventArgs
    {
        public EditorButtonEventArgs(EditorButtonBase button)
        {
            Button = button;
        }

        public EditorButtonBase Button { get; }
    }

    public class BeforeEditorButtonDropDownEventArgs : EditorButtonEventArgs
    {
        public BeforeEditorButtonDropDownEventArgs(EditorButtonBase button) : base(button)
        {
        }
    }

    public delegate void EditorButtonEventHandler(object sender, EditorButtonEventArgs e);

    public delegate void BeforeEditorButtonDropDownEventHandler(object sender, BeforeEditorButtonDropDownEventArgs e);
}
