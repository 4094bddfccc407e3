/*
 * Text box that shows a cue banner while it is empty, can be locked against input, and lets
 * handlers consume dialog keys before the base text box does. The banner is set with the Win32
 * EM_SETCUEBANNER message and sent again whenever the window handle is created.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Common.Controls
{
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(TextBox))]
    public class TextBoxAdvanced : TextBox
    {
        private IContainer components;
        private string _cueBanner = string.Empty;

        /// <summary>
        /// Gets or sets the cue banner text for the text box.
        /// </summary>
        [Category("Appearance")]
        [Description("Gets or sets the cue banner text for the text box.")]
        [DefaultValue("")]
        [Browsable(true)]
        [Localizable(true)]
        public string CueBanner
        {
            get
            {
                return _cueBanner;
            }
            set
            {
                // A null value becomes empty. Reading Handle sends the message at once and creates
                // the handle if it doesn't exist yet.
                _cueBanner = value ?? string.Empty;
                SetCueBanner(_cueBanner);
            }
        }

        public TextBoxAdvanced()
        {
            InitializeComponent();
            BackColor = BackColor;

        }
        /// <summary>
        /// Blocks keyboard and report no input, by setting the TextBox ReadOnly Property to true.
        /// </summary>
        public void BlockInput()
        {
            ReadOnly = true;
            TabStop = false;
            BackColor = SystemColors.Control;
        }
        private void SetCueBanner(string cueBannerText)
        {
            // A wParam of zero keeps the cue hidden while the box has focus.
            NativeMethods.SendMessage(Handle, NativeMethods.EM_SETCUEBANNER, IntPtr.Zero, cueBannerText);
        }
        protected override void OnHandleCreated(EventArgs e)
        {
            // A recreated handle loses the banner, so it is applied again here.
            if (!string.IsNullOrEmpty(CueBanner))
            {
                SetCueBanner(CueBanner);
            }

            base.OnHandleCreated(e);
        }
        public event EventHandler<KeyEventArgs> ProcessingDialogKey;
        protected override bool ProcessDialogKey(Keys keyData)
        {
            var e = new KeyEventArgs(keyData);
            ProcessingDialogKey?.Invoke(this, e);
            // A handler that sets Handled or SuppressKeyPress consumes the key, and the base
            // TextBox never sees it.
            if (e.Handled || e.SuppressKeyPress)
                return true;
            return base.ProcessDialogKey(keyData);
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        [ExcludeFromCodeCoverage()]
        private void InitializeComponent()
        {
            components = new Container();
        }
        /// <summary>
        /// The string is marshaled as UTF-16 because the message expects a wide string.
        /// </summary>
        private static class NativeMethods
        {
            public const int EM_SETCUEBANNER = 0x1501;
            [DllImport("user32.dll", EntryPoint = "SendMessage", CharSet = CharSet.Auto)]
            public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, [MarshalAs(UnmanagedType.LPWStr)] string lParam);
        }
    }
}
