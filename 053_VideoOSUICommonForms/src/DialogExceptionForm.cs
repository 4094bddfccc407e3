/*
 * Builds a Windows Forms dialog for an exception in code: an optional system icon, word-wrapped
 * text, a details link when there is an exception, and a right-aligned row of buttons. The
 * constructor lays everything out from fixed pixel sizes, so the window's size follows from the
 * text's measured height. The details link, or a message level above 1 once the form is shown,
 * opens the advanced info form and gives it this form. BuildAdvancedInfo formats one exception at
 * a time. Any failure while opening that form is shown in a new DialogException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using VideoOS.Common.UIThemes;
using VideoOS.UI.Common.Forms.Properties;

namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// The window of <see cref="DialogException"/>. The link below the text opens
    /// <see cref="DialogAdvancedInfoForm"/> with the messages, data and stack traces of the exception
    /// and its inner exceptions.
    /// </summary>
    internal class DialogExceptionForm : Form
    {
        /// <summary>
        /// The width in pixels at which the text wraps; the client width is derived from it.
        /// </summary>
        private const int TextWidth = 350;
        private readonly IPreConfigureDialogHandler _preConfigureHandler;
        /// <summary>
        /// Above 1, the details open on their own as soon as the form is shown.
        /// </summary>
        private readonly int _messageLevel;

        internal DialogExceptionForm(Exception message, string caption, string text, DialogExceptionButtons buttons, DialogExceptionSymbol symbol, DialogExceptionDefaultButton defaultButton, int messageLevel, IPreConfigureDialogHandler preConfigureHandler)
        {
            Message = message;
            _messageLevel = messageLevel;
            _preConfigureHandler = preConfigureHandler;

            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            // The left edge of the text: 12 with no icon, 56 with one. That is the icon's 12 plus
            // its 32 pixels plus a 12-pixel gap.
            int left = 12;
            Icon icon = SymbolIcon(symbol);
            if (icon != null)
            {
                Controls.Add(new PictureBox { Image = icon.ToBitmap(), Location = new Point(12, 12), Size = new Size(32, 32) });
                left = 56;
            }

            var textLabel = new Label { Text = text, Location = new Point(left, 12), AutoSize = false };
            // Measuring against width 350 with WordBreak gives the wrapped height, and the label
            // takes the measured width, which can be less than 350. A null text is measured as
            // empty.
            textLabel.Size = TextRenderer.MeasureText(text ?? string.Empty, Font, new Size(TextWidth, 0), TextFormatFlags.WordBreak);
            Controls.Add(textLabel);
            // 44 is the icon's bottom edge (12 plus 32), so even a one-line text leaves room for
            // the icon.
            int bottom = Math.Max(44, textLabel.Bottom);

            if (message != null)
            {
                var detailsLink = new LinkLabel { Text = Resources.ShowDetails, AutoSize = true, Location = new Point(left, bottom + 8) };
                detailsLink.LinkClicked += (sender, e) => ShowAdvancedInfo();
                Controls.Add(detailsLink);
                bottom = detailsLink.Bottom;
            }

            // Width is the left edge plus the text width plus 12, and height adds 49 for the
            // button row. For example, with an icon: 56 + 350 + 12 = 418 wide.
            ClientSize = new Size(left + TextWidth + 12, bottom + 49);
            List<Button> row = CreateButtons(buttons);
            // Buttons are placed from right to left, each 75 wide on an 80-pixel step. With width
            // 418 and OK/Cancel, Cancel's left edge lands at 326 and OK's at 246, both 37 pixels
            // above the bottom.
            int x = ClientSize.Width - 12;
            for (int i = row.Count - 1; i >= 0; i--)
            {
                x -= 80;
                row[i].SetBounds(x, ClientSize.Height - 37, 75, 25);
                row[i].Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                Controls.Add(row[i]);
                // A Cancel button, or the only button, becomes CancelButton so that Escape closes
                // the form. Yes/No and Abort/Retry/Ignore rows get none.
                if (row[i].DialogResult == DialogResult.Cancel || row.Count == 1)
                    CancelButton = row[i];
            }
            // The default button's numeric value indexes the row, clamped to the last button. For
            // example, a value of 2 on an OK/Cancel row picks Cancel.
            AcceptButton = row[Math.Min((int)defaultButton, row.Count - 1)];
            // Focus starts on that default button.
            ActiveControl = (Control)AcceptButton;
        }

        /// <summary>
        /// The exception shown.
        /// </summary>
        internal Exception Message { get; private set; }

        /// <summary>
        /// The text of one exception, without its inner exceptions.
        /// </summary>
        internal string BuildAdvancedInfo(Exception ex, AdvancedInfoType type)
        {
            var info = new StringBuilder();
            // All includes every section in turn: message details, then data, then stack trace.
            if (type == AdvancedInfoType.Message || type == AdvancedInfoType.All)
            {
                info.AppendLine(Resources.ExceptionType + ": " + ex.GetType().FullName);
                info.AppendLine(Resources.ExceptionMessage + ": " + ex.Message);
                if (ex.Source != null)
                    info.AppendLine(Resources.ExceptionSource + ": " + ex.Source);
                if (ex.TargetSite != null)
                    info.AppendLine(Resources.ExceptionTargetSite + ": " + ex.TargetSite);
            }
            // The data heading is written only when there are entries.
            if ((type == AdvancedInfoType.Data || type == AdvancedInfoType.All) && ex.Data.Count > 0)
            {
                info.AppendLine(Resources.ExBoxAdvancedData);
                foreach (DictionaryEntry entry in ex.Data)
                    info.AppendLine(entry.Key + " = " + entry.Value);
            }
            // StackTrace is null for an exception that was never thrown, and then no trace is
            // written.
            if ((type == AdvancedInfoType.StackTrace || type == AdvancedInfoType.All) && ex.StackTrace != null)
            {
                info.AppendLine(ex.StackTrace);
            }
            return info.ToString();
        }

        /// <summary>
        /// Reports a failure of this dialog itself in a dialog of its own.
        /// </summary>
        internal void ShowError(string text, Exception ex, IPreConfigureDialogHandler preConfigureHandler)
        {
            // The error dialog is fixed to OK with the Stop symbol, keeps this form's caption and
            // is owned by this form.
            var error = new DialogException(ex, DialogExceptionButtons.OK, DialogExceptionSymbol.Stop);
            error.Caption = Text;
            error.Text = text;
            error.Show(this, preConfigureHandler);
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // Runs after base.OnShown, so the details open over a visible form. With no exception
            // there is nothing to show.
            if (_messageLevel > 1 && Message != null)
                ShowAdvancedInfo();
        }

        private void ShowAdvancedInfo()
        {
            try
            {
                using (var advancedInfo = new DialogAdvancedInfoForm(_preConfigureHandler))
                {
                    // The advanced form receives this form, and the handler configures it, both
                    // before ShowDialog.
                    advancedInfo.ExceptionForm = this;
                    if (_preConfigureHandler != null)
                        _preConfigureHandler.PreConfigureDialog(advancedInfo);
                    advancedInfo.ShowDialog(this);
                }
            }
            catch (Exception ex)
            {
                // A failure while creating or showing the details is reported here instead of
                // escaping from the link click or from OnShown.
                ShowError(Resources.ExBoxCantShowTechnicalDetailsError, ex, _preConfigureHandler);
            }
        }

        private static List<Button> CreateButtons(DialogExceptionButtons buttons)
        {
            // Buttons are added in left-to-right order; the constructor's layout loop walks them
            // backwards.
            var row = new List<Button>();
            switch (buttons)
            {
                case DialogExceptionButtons.OKCancel:
                    row.Add(CreateButton(Resources.ExBoxOKButtonText, DialogResult.OK));
                    row.Add(CreateButton(Resources.ExBoxCancelButtonText, DialogResult.Cancel));
                    break;
                case DialogExceptionButtons.YesNoCancel:
                    row.Add(CreateButton(Resources.ExBoxYesButtonText, DialogResult.Yes));
                    row.Add(CreateButton(Resources.ExBoxNoButtonText, DialogResult.No));
                    row.Add(CreateButton(Resources.ExBoxCancelButtonText, DialogResult.Cancel));
                    break;
                case DialogExceptionButtons.YesNo:
                    row.Add(CreateButton(Resources.ExBoxYesButtonText, DialogResult.Yes));
                    row.Add(CreateButton(Resources.ExBoxNoButtonText, DialogResult.No));
                    break;
                case DialogExceptionButtons.AbortRetryIgnore:
                    row.Add(CreateButton(Resources.ExBoxAbortButtonText, DialogResult.Abort));
                    row.Add(CreateButton(Resources.ExBoxRetryButtonText, DialogResult.Retry));
                    row.Add(CreateButton(Resources.ExBoxIgnoreButtonText, DialogResult.Ignore));
                    break;
                case DialogExceptionButtons.RetryCancel:
                    row.Add(CreateButton(Resources.ExBoxRetryButtonText, DialogResult.Retry));
                    row.Add(CreateButton(Resources.ExBoxCancelButtonText, DialogResult.Cancel));
                    break;
                default:
                    // OK, and any value that is not listed, gets a single OK button.
                    row.Add(CreateButton(Resources.ExBoxOKButtonText, DialogResult.OK));
                    break;
            }
            return row;
        }

        private static Button CreateButton(string text, DialogResult result)
        {
            return new Button { Text = text, DialogResult = result, UseVisualStyleBackColor = true };
        }

        private static Icon SymbolIcon(DialogExceptionSymbol symbol)
        {
            // Synonyms share an icon. Any other value returns null, which drops the picture box
            // and puts the text at 12.
            switch (symbol)
            {
                case DialogExceptionSymbol.Warning:
                case DialogExceptionSymbol.Exclamation:
                    return SystemIcons.Warning;
                case DialogExceptionSymbol.Information:
                case DialogExceptionSymbol.Asterisk:
                    return SystemIcons.Information;
                case DialogExceptionSymbol.Stop:
                case DialogExceptionSymbol.Hand:
                    return SystemIcons.Error;
                case DialogExceptionSymbol.Question:
                    return SystemIcons.Question;
                default:
                    return null;
            }
        }
    }
}
