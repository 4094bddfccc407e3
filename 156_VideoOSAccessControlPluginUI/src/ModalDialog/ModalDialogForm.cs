/*
 * Shows a modal Windows Forms message box that is built in code on every call. Show builds a new
 * form from the settings made beforehand, plays the symbol's system sound if Beep is set, runs the
 * form modally and disposes it. Link, DefaultButton, MessageLevelDefault and SetButtonText must
 * therefore be set before Show, because they are read only while the form is built. Standard
 * button sets report the choice through the returned DialogResult. Custom buttons all return OK
 * and record which one was pressed in CustomDialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VideoOS.AccessControl.Plugin.UI.ModalDialog
{
    /// <summary>
    /// The button sets the dialog offers. Custom takes its captions from SetButtonText.
    /// </summary>
    public enum ModalDialogButtons
    {
        OK,
        OKCancel,
        AbortRetryIgnore,
        YesNoCancel,
        YesNo,
        RetryCancel,
        Custom
    }

    /// <summary>
    /// The symbol shown beside the message.
    /// </summary>
    public enum ModalDialogSymbol
    {
        None,
        Information,
        Question,
        Warning,
        Stop
    }

    /// <summary>
    /// Which button, counted from the left, takes Enter.
    /// </summary>
    public enum ModalDialogDefaultButton
    {
        /// <summary>
        /// DefaultButton is used as a zero-based index: Button1 is 0, so Button3 selects the third
        /// button. A value past the last button is clamped to the last one.
        /// </summary>
        Button1,
        Button2,
        Button3,
        Button4,
        Button5
    }

    /// <summary>
    /// The custom button that closed the dialog; None when it was closed without one.
    /// </summary>
    public enum ModalDialogResult
    {
        /// <summary>
        /// The numbering matters because BuildButtons casts i + 1 to this type. The first custom
        /// button maps to Button1, and a sixth or later button gets a value outside the named
        /// members.
        /// </summary>
        None,
        Button1,
        Button2,
        Button3,
        Button4,
        Button5
    }

    /// <summary>
    /// The plug-in's message dialog: a message (or an exception's message), a symbol, an optional
    /// link inside the text, a status strip with the exception's details and a row of buttons.
    /// </summary>
    public class ModalDialog
    {
        private readonly string _message;
        private readonly Exception _exception;
        private readonly ModalDialogButtons _buttons;
        private readonly ModalDialogSymbol _symbol;
        /// <summary>
        /// Null until SetButtonText is called, and read only when the button set is Custom.
        /// </summary>
        private string[] _buttonTexts;

        /// <summary>
        /// The exception's message becomes the dialog message and the caption is empty. _exception
        /// is assigned after the chained constructor runs, and a non-null _exception is what allows
        /// the status strip.
        /// </summary>
        public ModalDialog(Exception exception, ModalDialogButtons buttons, ModalDialogSymbol symbol)
            : this(exception == null ? string.Empty : exception.Message, string.Empty, buttons, symbol)
        {
            _exception = exception;
        }

        public ModalDialog(string message, string caption, ModalDialogButtons buttons, ModalDialogSymbol symbol)
        {
            // Null becomes empty so that the link range check in BuildMessageLabel can read
            // Length.
            _message = message ?? string.Empty;
            Caption = caption;
            _buttons = buttons;
            _symbol = symbol;
            Link = string.Empty;
            // Dialogs beep by default; set Beep to false before Show to keep the dialog silent.
            Beep = true;
        }

        public string Caption { get; set; }

        public bool Beep { get; set; }

        /// <summary>
        /// 1 shows the status strip (the exception's details) when the dialog opens; 0 hides it.
        /// </summary>
        public int MessageLevelDefault { get; set; }

        public string Link { get; set; }

        /// <summary>
        /// LinkPosition and LinkLength are character offsets into the message. The link appears
        /// only if the whole range lies inside the message: for a message of length 20, position 15
        /// with length 5 passes, but length 6 does not.
        /// </summary>
        public int LinkPosition { get; set; }

        public int LinkLength { get; set; }

        public ModalDialogDefaultButton DefaultButton { get; set; }

        /// <summary>
        /// Stays None unless a custom button is clicked, and it is never reset between Show calls.
        /// </summary>
        public ModalDialogResult CustomDialogResult { get; private set; }

        /// <summary>
        /// Raised by the status strip's copy button; a handler that sets EventHandled keeps the
        /// text off the clipboard.
        /// </summary>
        public event EventHandler<CopyToClipboardEventArgs> CopyToClipboard;

        public void SetButtonText(params string[] buttonTexts)
        {
            // The array is stored as given, and its length sets how many custom buttons appear.
            _buttonTexts = buttonTexts;
        }

        public DialogResult Show(IWin32Window owner)
        {
            using (Form form = BuildForm())
            {
                if (Beep)
                {
                    PlaySound();
                }
                // The using block disposes the form once ShowDialog returns, so each Show builds
                // new controls.
                return owner == null ? form.ShowDialog() : form.ShowDialog(owner);
            }
        }

        private void PlaySound()
        {
            // None has no case here and plays no sound.
            switch (_symbol)
            {
                case ModalDialogSymbol.Question: System.Media.SystemSounds.Question.Play(); break;
                case ModalDialogSymbol.Warning: System.Media.SystemSounds.Exclamation.Play(); break;
                case ModalDialogSymbol.Stop: System.Media.SystemSounds.Hand.Play(); break;
                case ModalDialogSymbol.Information: System.Media.SystemSounds.Asterisk.Play(); break;
            }
        }

        private Form BuildForm()
        {
            Form form = new Form
            {
                Text = Caption ?? string.Empty,
                FormBorderStyle = FormBorderStyle.FixedDialog,
                StartPosition = FormStartPosition.CenterParent,
                MinimizeBox = false,
                MaximizeBox = false,
                ShowInTaskbar = false,
                AutoSize = true,
                AutoSizeMode = AutoSizeMode.GrowAndShrink,
                Padding = new Padding(10)
            };

            TableLayoutPanel layout = new TableLayoutPanel { AutoSize = true, ColumnCount = 2, Dock = DockStyle.Fill };
            Icon icon = SymbolIcon();
            if (icon != null)
            {
                layout.Controls.Add(new PictureBox { Image = icon.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize }, 0, 0);
            }
            layout.Controls.Add(BuildMessageLabel(), 1, 0);

            // The status strip needs both an exception and a MessageLevelDefault above zero, so a
            // dialog built from a string never shows it.
            if (_exception != null && MessageLevelDefault > 0)
            {
                ToolStrip statusStrip = new ToolStrip { Renderer = new ToolStripRenderer(), GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.None };
                // The details are the inner exception's message when there is one; otherwise they
                // are only the exception's type name.
                string details = _exception.InnerException != null ? _exception.InnerException.Message : _exception.GetType().Name;
                statusStrip.Items.Add(new ToolStripLabel(details));
                ToolStripButton copyButton = new ToolStripButton("Copy");
                // The copied text is the message and the details on two lines, for example "Login
                // failed" and then "Timeout".
                copyButton.Click += (s, e) => OnCopyToClipboard(_message + Environment.NewLine + details);
                statusStrip.Items.Add(copyButton);
                layout.Controls.Add(statusStrip, 1, 1);
            }

            FlowLayoutPanel buttonPanel = new FlowLayoutPanel { AutoSize = true, FlowDirection = FlowDirection.LeftToRight, Anchor = AnchorStyles.Right };
            Button[] buttons = BuildButtons(form);
            foreach (Button button in buttons)
            {
                buttonPanel.Controls.Add(button);
            }
            // Clamping keeps an out-of-range default on the last button: with YesNo and Button3,
            // index 2 becomes 1, which is No.
            int defaultIndex = Math.Min((int)DefaultButton, buttons.Length - 1);
            form.AcceptButton = buttons[defaultIndex];
            // AcceptButton makes Enter press this button. Focus is set on Shown because a control
            // cannot take focus before the form is visible.
            form.Shown += (s, e) => buttons[defaultIndex].Focus();
            layout.Controls.Add(buttonPanel, 1, 2);

            form.Controls.Add(layout);
            return form;
        }

        private Control BuildMessageLabel()
        {
            LinkLabel label = new LinkLabel { Text = _message, AutoSize = true, MaximumSize = new Size(500, 0) };
            // An empty Link, a zero length or a range that runs past the message all fall through
            // to the else branch.
            if (!string.IsNullOrEmpty(Link) && LinkLength > 0 && LinkPosition + LinkLength <= _message.Length)
            {
                label.LinkArea = new LinkArea(LinkPosition, LinkLength);
                label.LinkClicked += (s, e) => System.Diagnostics.Process.Start(Link);
            }
            else
            {
                // A zero-length area stops the LinkLabel from showing its whole text as a link,
                // which is its default.
                label.LinkArea = new LinkArea(0, 0);
            }
            return label;
        }

        private Button[] BuildButtons(Form form)
        {
            if (_buttons == ModalDialogButtons.Custom)
            {
                // Without SetButtonText, a single "OK" caption is used.
                string[] texts = _buttonTexts ?? new[] { "OK" };
                Button[] custom = new Button[texts.Length];
                for (int i = 0; i < texts.Length; i++)
                {
                    // This is a new local on each pass, so each click handler captures its own
                    // number rather than the loop variable.
                    ModalDialogResult result = (ModalDialogResult)(i + 1);
                    // Every custom button closes the dialog with OK, so only CustomDialogResult
                    // tells the buttons apart.
                    custom[i] = new Button { Text = texts[i], AutoSize = true, DialogResult = DialogResult.OK };
                    custom[i].Click += (s, e) => CustomDialogResult = result;
                }
                return custom;
            }

            DialogResult[] results;
            switch (_buttons)
            {
                case ModalDialogButtons.OKCancel: results = new[] { DialogResult.OK, DialogResult.Cancel }; break;
                case ModalDialogButtons.AbortRetryIgnore: results = new[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore }; break;
                case ModalDialogButtons.YesNoCancel: results = new[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel }; break;
                case ModalDialogButtons.YesNo: results = new[] { DialogResult.Yes, DialogResult.No }; break;
                case ModalDialogButtons.RetryCancel: results = new[] { DialogResult.Retry, DialogResult.Cancel }; break;
                default: results = new[] { DialogResult.OK }; break;
            }
            Button[] buttons = new Button[results.Length];
            for (int i = 0; i < results.Length; i++)
            {
                // The captions are the enum names, such as "Yes" and "No", not resource strings.
                buttons[i] = new Button { Text = results[i].ToString(), AutoSize = true, DialogResult = results[i] };
                // The Cancel button also answers Escape. Button sets without Cancel leave Escape
                // unassigned.
                if (results[i] == DialogResult.Cancel)
                {
                    form.CancelButton = buttons[i];
                }
            }
            return buttons;
        }

        private Icon SymbolIcon()
        {
            switch (_symbol)
            {
                case ModalDialogSymbol.Information: return SystemIcons.Information;
                case ModalDialogSymbol.Question: return SystemIcons.Question;
                case ModalDialogSymbol.Warning: return SystemIcons.Warning;
                case ModalDialogSymbol.Stop: return SystemIcons.Error;
                default: return null;
            }
        }

        private void OnCopyToClipboard(string text)
        {
            CopyToClipboardEventArgs args = new CopyToClipboardEventArgs(text);
            CopyToClipboard?.Invoke(this, args);
            if (!args.EventHandled)
            {
                // Reached when no handler is attached or no handler set EventHandled.
                Clipboard.SetText(text);
            }
        }
    }
}
