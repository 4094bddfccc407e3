// Stand-in for Infragistics.Win.UltraWinEditors.UltraTextEditor: a Windows Forms text box that
// reports each change of its text as ValueChanged, with the buttons at its right (EditorButtons.cs).
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraTextEditor : TextEditorControlBase, ISupportInitialize
    {
        public event EventHandler ValueChanged;

        public event BeforeEditorButtonDropDownEventHandler BeforeEditorButtonDropDown;

        public event EditorButtonEventHandler AfterEditorButtonCloseUp;

        public UltraTextEditor()
        {
            ButtonsRight = new EditorButtonsCollection(this);
        }

        public EditorButtonsCollection ButtonsRight { get; }

        public bool AlwaysInEditMode { get; set; }

        public Appearance Appearance { get; set; }

        /// <summary>The scroll bars of a multiline editor.</summary>
        public new ScrollBars Scrollbars
        {
            get { return ScrollBars; }
            set { ScrollBars = value; }
        }

        public object Value
        {
            get { return Text; }
            set { Text = value == null ? string.Empty : value.ToString(); }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ValueChanged?.Invoke(this, e);
        }

        internal void OnBeforeEditorButtonDropDown(BeforeEditorButtonDropDownEventArgs e)
        {
            BeforeEditorButtonDropDown?.Invoke(this, e);
        }

        internal void OnAfterEditorButtonCloseUp(EditorButtonEventArgs e)
        {
            AfterEditorButtonCloseUp?.Invoke(this, e);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>Stand-in for the base of the Infragistics text editors: a Windows Forms text box.</summary>
    public class TextEditorControlBase : TextBox
    {
    }
}
