// Stand-in for Infragistics.Win.UltraWinEditors.UltraCheckEditor: a Windows Forms check box.
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    public class UltraCheckEditor : CheckBox, ISupportInitialize
    {
        public bool UseMnemonics
        {
            get { return UseMnemonic; }
            set { UseMnemonic = value; }
        }

        /// <summary>
        /// Appearance is only stored and hides CheckBox.Appearance, so it changes nothing about how
        /// the box is drawn. In UltraWinEditors it styles the editor.
        /// </summary>
        public new Appearance Appearance { get; set; }

        public System.Drawing.Color BackColorInternal
        {
            get { return BackColor; }
            set { BackColor = value; }
        }

        /// <summary>Raised before a click changes the check state; a handler's Cancel keeps it.</summary>
        public event CheckEditor.BeforeCheckStateChangedHandler BeforeCheckStateChanged;

        public event System.EventHandler CheckedValueChanged;

        protected override void OnClick(System.EventArgs e)
        {
            var args = new CancelEventArgs();
            BeforeCheckStateChanged?.Invoke(this, args);
            if (!args.Cancel)
                base.OnClick(e);
        }

        protected override void OnCheckedChanged(System.EventArgs e)
        {
            base.OnCheckedChanged(e);
            CheckedValueChanged?.Invoke(this, e);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }
    }
}
