/*
 * A WPF dialog that edits a rich-text FlowDocument and caps its trimmed text at 1000 characters.
 * Properties that notify on change mirror the formatting at the caret. Toolbar events pass through
 * RequestFormatting to ApplyFormatting, which formats either the selection or the word at the
 * caret. Paste and drop are intercepted and sent through DoDropContent to DropContent. DropContent
 * checks the size, loads RTF or plain text into the selection, then strips images and backgrounds,
 * fixes unreadable colours and restyles tables. _initializing stays true through each constructor
 * so that event handlers raised during setup return early.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using VideoOS.RemoteClient.Plugin.TextViewItem.Utils;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;

namespace VideoOS.RemoteClient.Plugin.TextViewItem.UIElements
{
    public partial class TextEditorWindow : INotifyPropertyChanged
    {
        /// <summary>
        /// Stays true until a constructor finishes, so selection, text, background and formatting
        /// handlers raised by InitializeComponent and setup do nothing. It also keeps
        /// CheckFormattingAtCaretPosition from arming _suppressAlignEvents during construction.
        /// </summary>
        private bool _initializing;
        /// <summary>
        /// Set by DropContent, which has already checked the size, so the TextChanged raised by
        /// loading the content skips the typed-length check once; RichBox_TextChanged clears it
        /// again.
        /// </summary>
        private bool _hasNewContentBeenPastedOrDropped;
        /// <summary>
        /// Armed when syncing with the caret changes CaretPostionAlignment after construction. The
        /// next alignment request is then dropped once instead of being reapplied to the text.
        /// </summary>
        private bool _suppressAlignEvents;

        /// <summary>
        /// Builds a new, centred document with the font size, foreground and background of the
        /// current theme.
        /// </summary>
        public TextEditorWindow()
        {
            _initializing = true;

            InitializeComponent();

            RichBox.Document = new FlowDocument { TextAlignment = TextAlignment.Center };
            var theme = Application.Application.ControllerManager.ThemeController;

            // A temporary one-space run at the caret carries the default size and the theme
            // foreground, so CheckFormattingAtCaretPosition has a styled element to read.
            var caret = RichBox.CaretPosition;
            var run = new Run(" ", caret) {FontSize = CaretPostionFontSize};

            switch (theme.Theme)
            {
                case Application.Controllers.Theme.ThemeType.Dark:
                    run.SetValue(ForegroundProperty, new SolidColorBrush(_darkForeground));
                    DocumentBackground = Brushes.Black.Color;
                    break;
                case Application.Controllers.Theme.ThemeType.Light:
                    DocumentBackground = Brushes.WhiteSmoke.Color;
                    run.SetValue(ForegroundProperty, new SolidColorBrush(_lightForeground));
                    break;
            }
            
            CheckFormattingAtCaretPosition();
            // Deletes the placeholder space one character back from the run end; the run and its
            // properties stay, so later typing inherits them.
            run.ContentEnd.DeleteTextInRun(-1);

            // Routes every paste through RichBox_OnPaste, which inserts the content itself and
            // cancels the built-in paste.
            DataObject.AddPastingHandler(RichBox, RichBox_OnPaste);

            _initializing = false;
        }

        /// <summary>
        /// Opens an existing document: the given instance becomes both Document and the box's
        /// document. DocumentBackground is not set here; Window_Loaded paints the box with whatever
        /// value it holds by then.
        /// </summary>
        public TextEditorWindow(FlowDocument document)
        {
            _initializing = true;

            InitializeComponent();
            Document = document;
            RichBox.Document = Document;

            CheckFormattingAtCaretPosition();

            DataObject.AddPastingHandler(RichBox, RichBox_OnPaste);
            _initializing = false;
        }

        /// <summary>
        /// Limit on the trimmed character count. IsDroppedSizeOk enforces it for paste, drop and
        /// the paste command, and RichBox_TextChanged enforces it for typing.
        /// </summary>
        private const int MAX_INPUT_SIZE = 1000;
        private int _currentLength;

        /// <summary>
        /// Trimmed length of the document text. After an accepted insert, IsDroppedSizeOk sets it
        /// to the projected length; TextChanged sets it for typed input.
        /// </summary>
        public int CurrentLength
        {
            get => _currentLength;
            set
            {
                _currentLength = value; 
                OnPropertyChanged("CurrentLength");
            }
        }

        private FlowDocument _document;

        /// <summary>
        /// Created lazily as an empty centred document when nothing was assigned. SaveButton_Click
        /// replaces it with the edited result.
        /// </summary>
        public FlowDocument Document
        {
            get
            {
                if (_document == null)
                {
                    _document = new FlowDocument { TextAlignment = TextAlignment.Center };
                }
                return _document;
            }
            set => _document = value;
        }

        private Color _documentBackground;

        /// <summary>
        /// Raises no change notification. PreventInvisibleText, FormatTable and the paragraph
        /// rebuilt after clearing the document all read it.
        /// </summary>
        public Color DocumentBackground
        {
            get => _documentBackground;
            set => _documentBackground = value;
        }

        /// <summary>
        /// Reads the rendered ActualHeight but writes Height, so a read right after a write can
        /// return the old size until layout runs; WindowWidth behaves the same way.
        /// </summary>
        public double WindowHeight
        {
            get => ActualHeight;
            set => Height = value;
        }

        public double WindowWidth
        {
            get => ActualWidth;
            set => Width = value;
        }

        /// <summary>
        /// Window_Loaded and every resize overwrite this with the ViewPort width.
        /// </summary>
        public double DocumentWidth
        {
            get => RichBox.Width;
            set => RichBox.Width = value;
        }

        private bool _caretPostionIsBold;

        /// <summary>
        /// Like the other CaretPostion properties, this notifies only on a real change;
        /// CheckFormattingAtCaretPosition sets it whenever the caret moves.
        /// </summary>
        public bool CaretPostionIsBold
        {
            get => _caretPostionIsBold;
            set
            {
                if (value != _caretPostionIsBold)
                {
                    _caretPostionIsBold = value;
                    OnPropertyChanged("CaretPostionIsBold");
                }
            }
        }

        private bool _caretPostionIsItalic;

        public bool CaretPostionIsItalic
        {
            get => _caretPostionIsItalic;
            set
            {
                if (value != _caretPostionIsItalic)
                {
                    _caretPostionIsItalic = value;
                    OnPropertyChanged("CaretPostionIsItalic");
                }
            }
        }

        private bool _caretPostionIsUnderLine;

        public bool CaretPostionIsUnderLine
        {
            get => _caretPostionIsUnderLine;
            set
            {
                if (value != _caretPostionIsUnderLine)
                {
                    _caretPostionIsUnderLine = value;
                    OnPropertyChanged("CaretPostionIsUnderLine");
                }
            }
        }

        /// <summary>
        /// 36 is the size the new-document constructor gives its placeholder run, and it is also
        /// one of the FontSizeCollection entries.
        /// </summary>
        private int _caretPostionFontSize = 36;

        public int CaretPostionFontSize
        {
            get => _caretPostionFontSize;
            set
            {
                if (!_caretPostionFontSize.Equals(value))
                {
                    _caretPostionFontSize = value;
                    OnPropertyChanged("CaretPostionFontSize");
                }
            }
        }

        private FontFamily _caretPostionFontFamily;

        /// <summary>
        /// A null backing field is first replaced by the system message font so that Equals has a
        /// receiver. The first assignment is therefore compared against that font, and a value
        /// equal to it raises no notification.
        /// </summary>
        public FontFamily CaretPostionFontFamily
        {
            get => _caretPostionFontFamily;
            set
            {
                if (_caretPostionFontFamily == null)
                {
                    _caretPostionFontFamily = SystemFonts.MessageFontFamily;
                }

                if (!_caretPostionFontFamily.Equals(value))
                {
                    _caretPostionFontFamily = value;
                    OnPropertyChanged("CaretPostionFontFamily");
                }
            }
        }

        private TextAlignment _caretPostionAlignment;

        public TextAlignment CaretPostionAlignment
        {
            get => _caretPostionAlignment;
            set
            {
                if (value != _caretPostionAlignment)
                {
                    _caretPostionAlignment = value;
                    OnPropertyChanged("CaretPostionAlignment");
                }
            }
        }

        private Brush _caretPostionForeground;

        /// <summary>
        /// Uses the same pattern as the font family, with Brushes.White as the starting value for
        /// the comparison.
        /// </summary>
        public Brush CaretPostionForeground
        {
            get => _caretPostionForeground;
            set
            {
                if (_caretPostionForeground == null)
                {
                    _caretPostionForeground = Brushes.White;
                }

                if (!_caretPostionForeground.Equals(value))
                {
                    _caretPostionForeground = value;
                    OnPropertyChanged("CaretPostionForeground");
                }
            }
        }
        
        /// <summary>
        /// Theme colours. PreventInvisibleText compares DocumentBackground with the background
        /// fields to detect a theme-default page.
        /// </summary>
        private readonly Color _lightForeground = Colors.Black;
        private readonly Color _lightBackground = Colors.WhiteSmoke;
        private readonly Color _darkForeground = Colors.White;
        private readonly Color _darkBackground = Colors.Black;

        /// <summary>
        /// Applies a transparent background through ApplyFormatting, so it hits the selection, or
        /// the word at the caret when nothing is selected.
        /// </summary>
        private void StripBackground()
        {
            ApplyFormatting(TextElement.BackgroundProperty, new SolidColorBrush(Colors.Transparent));
        }

        /// <summary>
        /// Inserts pasted or dropped content; textLength is the plain-text length used for the size
        /// check. For a new document the theme background is applied first. When the size is
        /// accepted, Load replaces the selection, and the new content stays selected, so the
        /// cleanup steps that follow act only on that content.
        /// </summary>
        public void DropContent(string dataObject, int textLength, bool isNewDocument, bool isRtf)
        {
            _hasNewContentBeenPastedOrDropped = true;
            var theme = Application.Application.ControllerManager.ThemeController;

            if (isNewDocument)
            {
                switch (theme.Theme)
                {
                    case Application.Controllers.Theme.ThemeType.Dark:
                        SetBackground(_darkBackground);
                        break;
                    case Application.Controllers.Theme.ThemeType.Light:
                        SetBackground(_lightBackground);
                        break;
                }
            }

            // Example: with 990 trimmed characters in the document, 5 selected and 20 incoming, 20
            // + 990 - 5 = 1005 exceeds 1000, so the insert is rejected.
            if (IsDroppedSizeOk(textLength))
            {
                // For existing documents, clears the selection and parks the caret in a fresh
                // placeholder run, whose space is then removed, so the content loads at a plain
                // insertion point.
                if (!isNewDocument)
                {
                    RichBox.Selection.Text = "";
                    var run = new Run(" ", RichBox.Selection.Start);
                    RichBox.CaretPosition = run.ContentStart;

                    run.ContentEnd.DeleteTextInRun(-1);
                }

                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(dataObject)))
                {
                    RichBox.Selection.Load(stream, isRtf ? DataFormats.Rtf : DataFormats.Text);
                }

                // Order of cleanup on the loaded selection: drop images, clear text backgrounds,
                // correct invisible foregrounds, then restyle tables.
                RemoveImagesFromPastedContent();

                StripBackground();

                PreventInvisibleText();
                HandleTables();

                _hasNewContentBeenPastedOrDropped = true;
            }
            else
            {
                // Nothing is loaded; the warning animation runs instead.
                ShowMaxSizeExceededWarning();

                // A rejected new document is recentred and given an empty run in the theme
                // foreground at the caret.
                if (isNewDocument)
                {
                    RichBox.Document.TextAlignment = TextAlignment.Center;

                    var caret = RichBox.CaretPosition;
                    var run = new Run("", caret);

                    switch (theme.Theme)
                    {
                        case Application.Controllers.Theme.ThemeType.Dark:
                            run.SetValue(ForegroundProperty, new SolidColorBrush(_darkForeground));
                            break;
                        case Application.Controllers.Theme.ThemeType.Light:
                            run.SetValue(ForegroundProperty, new SolidColorBrush(_lightForeground));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Copies the event to a local first so it cannot become null between the check and the
        /// call.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }


        private DelegateCommand _cutCommand;

        /// <summary>
        /// Each command is created once on first read and cached; its can-execute delegate decides
        /// whether the bound control is enabled.
        /// </summary>
        public DelegateCommand CutCommand
        {
            get
            {
                return _cutCommand ??
                       (_cutCommand =
                           new DelegateCommand(param => CutAction(),
                               CanCut)
                       );
            }
        }

        private DelegateCommand _copyCommand;

        public DelegateCommand CopyCommand
        {
            get
            {
                return _copyCommand ??
                       (_copyCommand =
                           new DelegateCommand(param => CopyAction(),
                               CanCopy)
                       );
            }
        }

        private DelegateCommand _pasteCommand;

        public DelegateCommand PasteCommand
        {
            get
            {
                return _pasteCommand ??
                       (_pasteCommand =
                           new DelegateCommand(param => PasteAction(),
                               CanPaste)
                       );
            }
        }

        private void CutAction()
        {
            RichBox.Cut();
        }

        /// <summary>
        /// Cut and copy are enabled only while the selection holds some non-whitespace text.
        /// </summary>
        private bool CanCut(object o)
        {
            return !string.IsNullOrWhiteSpace(RichBox.Selection.Text);
        }

        /// <summary>
        /// Places only plain text on the clipboard, so this command drops formatting, while cut
        /// goes through the RichTextBox's own Cut.
        /// </summary>
        private void CopyAction()
        {
            Clipboard.SetData(DataFormats.Text, RichBox.Selection.Text);
        }

        private bool CanCopy(object o)
        {
            return !string.IsNullOrWhiteSpace(RichBox.Selection.Text);
        }

        /// <summary>
        /// Bypasses the pasting handler: it inserts plain clipboard text as-is, so there is no RTF,
        /// image removal or table styling, only the size check. It relies on CanPaste having
        /// confirmed that the clipboard holds text.
        /// </summary>
        private void PasteAction()
        {
            var text = Clipboard.GetData(DataFormats.Text).ToString();
            if (IsDroppedSizeOk(text.Length))
            {
                RichBox.Selection.Text = text;
            }
            else
            {
                ShowMaxSizeExceededWarning();
            }
        }

        private bool CanPaste(object o)
        {
            return Clipboard.ContainsText();
        }

        /// <summary>
        /// Restyles only tables that intersect the current selection; an empty selection leaves
        /// everything unchanged.
        /// </summary>
        private void HandleTables()
        {
            if (!RichBox.Selection.IsEmpty)
            {
                FormatTablesInRange(RichBox.Selection.Start, RichBox.Selection.End);
            }
        }

        /// <summary>
        /// Walks every context position from start to end inclusive and styles each table whose
        /// position it reaches. A table is usually reached several times, which is harmless because
        /// FormatTable sets the same values each time.
        /// </summary>
        private void FormatTablesInRange(TextPointer start, TextPointer end)
        {
            for (TextPointer poi = start; poi != null && poi.CompareTo(end) <= 0; 
                poi = poi.GetNextContextPosition(LogicalDirection.Forward))
            {
                if (poi.Parent is Table table)
                {
                    FormatTable(table);
                }
            }
        }

        /// <summary>
        /// Treats the background as light when GetContrastColor(60) returns black. Light pages get
        /// no cell spacing and 1-unit gray cell borders; others get spacing of 2 and no borders.
        /// All table text turns black, row and row-group backgrounds are cleared, and cells that
        /// have no background get white behind the black text.
        /// </summary>
        private void FormatTable(Table table)
        {
            var lightBackGround = DocumentBackground.GetContrastColor(60) == Colors.Black;
            var highlightColor = Colors.White;
            var textColor = Colors.Black;
            table.BorderThickness = new Thickness(0);
            if (lightBackGround)
            {
                table.CellSpacing = 0;
            }
            else
            {
                table.CellSpacing = 2;
            }

            var forgroundRange = new TextRange(table.ContentStart, table.ContentEnd);
            forgroundRange.ApplyPropertyValue(ForegroundProperty, new SolidColorBrush(textColor));
            
            foreach (var rowGroup in table.RowGroups)
            {
                rowGroup.Background = null;

                foreach (var row in rowGroup.Rows)
                {
                    row.Background = null;
                    foreach (var cell in row.Cells)
                    {
                        cell.Padding = new Thickness(4);
                        if (lightBackGround)
                        {
                            cell.BorderThickness = new Thickness(1);
                            cell.BorderBrush = new SolidColorBrush(Colors.Gray);
                        }
                        else
                        {
                            cell.BorderThickness = new Thickness(0);
                        }
                        if (cell.Background == null)
                        {
                            cell.Background = new SolidColorBrush(highlightColor);
                        }
                    }
                }
            }

            
        }

        /// <summary>
        /// Finds the word around the caret inside the caret's own text run, splitting on space,
        /// period, comma and colon. Example: in the run "hello world" with the caret after "wor",
        /// backwardText is "hello wor", pos is 5 and length is 9 - 5 - 1 = 3, so the start is 3
        /// back. forwardText "ld" has no splitter, so the end is 2 ahead, giving "world". Either
        /// bound stays null when the caret sits at the edge of a run.
        /// </summary>
        private TextPointer[] GetWordAtCaretPosition()
        {
            var caret = RichBox.CaretPosition;
            TextPointer startOfWord = null;
            TextPointer endOfWord = null;
            var splitCharacters = new[] { ' ', '.', ',', ':' };

            string backwardText = caret.GetTextInRun(LogicalDirection.Backward);
            int backwardLength = caret.GetTextRunLength(LogicalDirection.Backward);
            string forwardText = caret.GetTextInRun(LogicalDirection.Forward);
            int forwardLength = caret.GetTextRunLength(LogicalDirection.Forward);

            if (backwardLength > 0)
            {
                int pos = backwardText.LastIndexOfAny(splitCharacters);
                int length = backwardText.Length - pos - 1;

                if (pos != -1)
                {
                    startOfWord = caret.GetPositionAtOffset(-length);
                }
                else
                {
                    startOfWord = caret.GetPositionAtOffset(-backwardLength);
                }
            }

            if (forwardLength > 0)
            {
                int pos = forwardText.IndexOfAny(splitCharacters);
                if (pos != -1)
                {
                    endOfWord = caret.GetPositionAtOffset(pos);
                }
                else
                {
                    endOfWord = caret.GetPositionAtOffset(forwardLength);
                }
            }

            return new[] { startOfWord, endOfWord };
        }

        /// <summary>
        /// Reads the effective values from the caret's parent element into the CaretPostion
        /// properties. The font size is truncated to an int, so 10.5 becomes 10, and underline
        /// counts as set if any decoration sits at the Underline location.
        /// </summary>
        private void CheckFormattingAtCaretPosition()
        {
            var parent = RichBox.CaretPosition.Parent;

            CaretPostionFontFamily = (FontFamily)parent.GetValue(FontFamilyProperty);

            var fontSize = parent.GetValue(FontSizeProperty);
            CaretPostionFontSize = (int)(double)fontSize;

            CaretPostionIsBold = ((FontWeight)parent.GetValue(FontWeightProperty) == FontWeights.Bold);
            CaretPostionIsItalic = ((FontStyle)parent.GetValue(FontStyleProperty) == FontStyles.Italic);

            var tmpIsUnderline = false;
            var propertyValue = parent.GetValue(Inline.TextDecorationsProperty);
            
            if (propertyValue is TextDecorationCollection)
            {
                foreach (var decor in propertyValue as TextDecorationCollection)
                {
                    if (decor.Location == TextDecorationLocation.Underline)
                    {
                        tmpIsUnderline = true;
                    }
                }
            }

            CaretPostionIsUnderLine = tmpIsUnderline;
            CaretPostionForeground = (Brush)parent.GetValue(ForegroundProperty);
            var tmpAlignment = (TextAlignment)parent.GetValue(Block.TextAlignmentProperty);
            // A caret-driven alignment change outside construction arms _suppressAlignEvents
            // before the property changes, so the alignment request that follows is ignored rather
            // than reapplied.
            if (tmpAlignment != CaretPostionAlignment)
            {
                if (!_initializing)
                {
                    _suppressAlignEvents = true;
                }
                CaretPostionAlignment = tmpAlignment;
            }
        }

        /// <summary>
        /// Stores and paints the new background, then restyles every table in the document, because
        /// FormatTable chooses its style from DocumentBackground.
        /// </summary>
        private void SetBackground(Color color)
        {
            DocumentBackground = color;
            RichBox.Background = new SolidColorBrush(color);
            FormatTablesInRange(RichBox.Document.ContentStart, RichBox.Document.ContentEnd);
        }


        /// <summary>
        /// Acts only when the selection yields a single SolidColorBrush foreground. Exact black on
        /// the dark background becomes white, and exact white on the light background becomes
        /// black; any other colour is left as it is.
        /// </summary>
        private void PreventInvisibleText()
        {
            var selectionStart = RichBox.Selection.Start;
            var selectionEnd = RichBox.Selection.End;
            var range = new TextRange(selectionStart, selectionEnd);
            var colorPropertyValue = range.GetPropertyValue(ForegroundProperty);
            if (colorPropertyValue is SolidColorBrush)
            {
                var solidBrush = ((SolidColorBrush)colorPropertyValue).Color;
                if (solidBrush == Colors.Black && DocumentBackground == _darkBackground)
                {
                    ApplyFormatting(ForegroundProperty, new SolidColorBrush(_darkForeground));
                    return;
                }

                if (solidBrush == Colors.White && DocumentBackground == _lightBackground)
                {
                    ApplyFormatting(ForegroundProperty, new SolidColorBrush(_lightForeground));
                }
            }
        }

        /// <summary>
        /// Projects the trimmed length after replacing the selection with textLength characters and
        /// accepts up to MAX_INPUT_SIZE. Either way it refreshes CurrentLength, to the current
        /// length on rejection or the projected length on acceptance.
        /// </summary>
        private bool IsDroppedSizeOk(int textLength)
        {
            var selectionTextRange = new TextRange(RichBox.Selection.Start, RichBox.Selection.End);
            var overwrittenRangeLength = selectionTextRange.Text.Trim().Length;

            var docTextRange = new TextRange(RichBox.Document.ContentStart, RichBox.Document.ContentEnd);
            CurrentLength = docTextRange.Text.Trim().Length;

            if (textLength + CurrentLength - overwrittenRangeLength <= MAX_INPUT_SIZE)
            {
                CurrentLength += textLength - overwrittenRangeLength;
                return true;
            }

            return false;
        }

        /// <summary>
        /// With a selection, the value goes onto that range. Without one, the word at the caret is
        /// selected briefly, formatted, and the caret is restored.
        /// </summary>
        private void ApplyFormatting(DependencyProperty formattingProperty, object value)
        {
            if (RichBox.Selection.IsEmpty)
            {
                var caret = RichBox.CaretPosition;
                var words = GetWordAtCaretPosition();
                if (words[0] != null && words[1] != null)
                {
                    RichBox.Selection.Select(words[0], words[1]);
                    RichBox.Selection.ApplyPropertyValue(formattingProperty, value);
                    RichBox.Selection.Select(caret, caret);
                }
                else
                {
                    // With no word to format: in an empty document a new one-space run carries the
                    // value. In a single blank block, the run at the caret gets it, or a new space
                    // run if the caret is not inside a run. In any other case the value goes to
                    // the empty selection.
                    if (RichBox.Document.Blocks.Count == 0)
                    {
                        var newRun = new Run(" ", RichBox.CaretPosition);
                        newRun.SetValue(formattingProperty, value);
                    }
                    else if (RichBox.Document.Blocks.Count == 1)
                    {
                        var docRange = new TextRange(RichBox.Document.ContentStart, RichBox.Document.ContentEnd);
                        if (docRange.Text.Trim().Length == 0)
                        {
                            var run = RichBox.CaretPosition.Parent;
                            if (run is Run)
                            {
                                ((Run)run).SetValue(formattingProperty, value);
                            }
                            else
                            {
                                var newRun = new Run(" ", RichBox.CaretPosition);
                                newRun.SetValue(formattingProperty, value);
                            }

                        }
                        else
                        {
                            RichBox.Selection.ApplyPropertyValue(formattingProperty, value);
                        }
                    }
                    else
                    {
                        RichBox.Selection.ApplyPropertyValue(formattingProperty, value);
                    }

                }

            }
            else
            {
                TextPointer selectionStart = RichBox.Selection.Start;
                TextPointer selectionEnd = RichBox.Selection.End;
                var tr = new TextRange(selectionStart, selectionEnd);

                tr.ApplyPropertyValue(formattingProperty, value);
            }
        }

        /// <summary>
        /// Entry point for toolbar formatting: ignored during construction, and one alignment
        /// request is swallowed after a caret-driven alignment sync. Focus then returns to the box
        /// so that editing can continue.
        /// </summary>
        private void RequestFormatting(DependencyProperty formattingProperty, object value)
        {
            if (_initializing)
            {
                return;
            }

            if (formattingProperty.PropertyType == typeof(TextAlignment) && _suppressAlignEvents)
            {
                // loss of focus causes reset to current paragraph alignment
                _suppressAlignEvents = false;
                return;
            }

            ApplyFormatting(formattingProperty, value);

            RichBox.Focus();
        }

        /// <summary>
        /// Starts the warning animation stored under this resource key; CloseWarningButton_OnClick
        /// starts the matching close animation.
        /// </summary>
        private void ShowMaxSizeExceededWarning()
        {
            ((Storyboard) this.Resources["ExceedanceStoryboardStart"]).Begin();
        }


        /// <summary>
        /// Collects the image containers first and removes them afterwards, so the document is not
        /// changed while it is being walked.
        /// </summary>
        private void RemoveImagesFromPastedContent()
        {
            var containers = FindImagesInSelection();
            foreach (InlineUIContainer container in containers)
            {
                if (container.SiblingInlines != null)
                    container.SiblingInlines.Remove(container);
            }
        }

        /// <summary>
        /// Collapses the selection to its end, leaving the caret after the inserted content.
        /// </summary>
        private void DeselectAll()
        {
            RichBox.Selection.Select(RichBox.Selection.End, RichBox.Selection.End);
        }

        /// <summary>
        /// Returns the InlineUIContainers within the selection whose child is an Image; an empty
        /// selection returns an empty list.
        /// </summary>
        private IEnumerable<InlineUIContainer> FindImagesInSelection()
        {
            var images = new List<InlineUIContainer>();

            if (!RichBox.Selection.IsEmpty)
            {
                for (TextPointer poi = RichBox.Selection.Start; poi != null && poi.CompareTo(RichBox.Selection.End) <= 0;
                    poi = poi.GetNextContextPosition(LogicalDirection.Forward))
                {
                    if (poi.Parent is InlineUIContainer container && container.Child is Image)
                    {
                        images.Add(container);
                    }
                }
            }

            return images;
        }

        /// <summary>
        /// Applies the font only when the drop-down closes, so browsing the list changes nothing.
        /// </summary>
        private void FontSelectComboBox_OnDropDownClosed(object sender, EventArgs e)
        {
            RequestFormatting(FontFamilyProperty, FontSelectComboBox.SelectedValue);
        }

        /// <summary>
        /// The items are ints from FontSizeCollection; the size is converted to double because
        /// FontSize is a double property.
        /// </summary>
        private void FontSizeCombobox_OnDropDownClosed(object sender, EventArgs e)
        {
            if (FontSizeCombobox.SelectedItem != null)
            {
                var size = (int)FontSizeCombobox.SelectedItem;
                RequestFormatting(FontSizeProperty, (double)size);
            }
        }

        /// <summary>
        /// Unchecking the toggle closes the foreground picker after the colour is applied.
        /// </summary>
        private void Foreground_ColorPicked(object sender, ColorPicker.ColorPickedEventArgs e)
        {
            var color = new SolidColorBrush(e.Color);
            RequestFormatting(ForegroundProperty, color);
            ForegroundToggleButton.IsChecked = false;

        }

        /// <summary>
        /// Each alignment radio button carries its TextAlignment in Tag; the unboxing cast requires
        /// exactly that type.
        /// </summary>
        private void AlignToggleButton_OnChecked(object sender, RoutedEventArgs e)
        {
            var radioButton = (RadioButton)sender;

            RequestFormatting(Block.TextAlignmentProperty, (TextAlignment)radioButton.Tag);
        }

        /// <summary>
        /// Ignored during construction; otherwise closes the picker and recolours the page and its
        /// tables.
        /// </summary>
        private void Background_ColorPicked(object sender, ColorPicker.ColorPickedEventArgs e)
        {
            if(_initializing)
            {
                return;
            }

            BackgroundToggleButton.IsChecked = false;
            SetBackground(e.Color);
        }

        /// <summary>
        /// When editing has removed every block, a new paragraph is built holding one space, using
        /// the last known caret formatting and a foreground from GetContrastColor of the
        /// background. The caret is placed in it so typing keeps that style; otherwise the caret
        /// properties are refreshed.
        /// </summary>
        private void RichBox_OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            if (_initializing)
            {
                return;
            }

            if (RichBox.Document.ContentStart.Paragraph == null && RichBox.Document.Blocks.Count == 0)
            {
                var run = new Run(" ");
                var paragraph = new Paragraph(run);

                if (CaretPostionIsBold)
                {
                    paragraph.SetValue(TextElement.FontWeightProperty, FontWeights.Bold);
                }
                if (CaretPostionIsItalic)
                {
                    paragraph.SetValue(TextElement.FontStyleProperty, FontStyles.Italic);
                }
                if (CaretPostionIsUnderLine)
                {
                    paragraph.SetValue(Inline.TextDecorationsProperty, TextDecorations.Underline);
                }
                
                paragraph.SetValue(TextElement.FontSizeProperty, (double)CaretPostionFontSize);
                paragraph.SetValue(TextElement.FontFamilyProperty, CaretPostionFontFamily);
                paragraph.SetValue(Block.TextAlignmentProperty, CaretPostionAlignment);
                paragraph.SetValue(TextElement.ForegroundProperty, new SolidColorBrush(DocumentBackground.GetContrastColor()));


                RichBox.Document.Blocks.Add(paragraph);
                RichBox.CaretPosition = run.ContentStart;
            }
            else
            {
                CheckFormattingAtCaretPosition();
            }
        }

        /// <summary>
        /// Typed input only: pasted or dropped content was checked already, so its first
        /// TextChanged just clears the flag.
        /// </summary>
        private void RichBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(_initializing)
            {
                return;
            }

            if (!_hasNewContentBeenPastedOrDropped)
            {
                var textRange = new TextRange(RichBox.Document.ContentStart, RichBox.Document.ContentEnd);

                string trimmed = textRange.Text.Trim();
                // Over the limit, one character before the caret is deleted. DeleteTextInRun
                // returns 0 at a run boundary, so the caret steps back one position and retries
                // until a character is removed. Example: 1001 trimmed characters drop back to
                // 1000.
                if (trimmed.Length > MAX_INPUT_SIZE)
                {
                    while (RichBox.CaretPosition.DeleteTextInRun(-1) == 0)
                    {
                        RichBox.CaretPosition = RichBox.CaretPosition.GetPositionAtOffset(-1);
                    }

                    ShowMaxSizeExceededWarning();
                }
                else
                {
                    CurrentLength = trimmed.Length;
                }
            }
            else
            {
                _hasNewContentBeenPastedOrDropped = false;
            }
        }

        /// <summary>
        /// The content has already been inserted by DoDropContent, so the built-in paste is
        /// cancelled to avoid inserting it twice.
        /// </summary>
        private void RichBox_OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            DoDropContent(e);
            e.CancelCommand();
        }

        private void RichBox_OnDrop(object sender, DragEventArgs e)
        {
            DoDropContent(e);
            e.Handled = true;
        }

        /// <summary>
        /// A drop on the area around the box goes to the document start when it lands in the upper
        /// half of the ViewPort, and to the end otherwise.
        /// </summary>
        private void ViewPort_OnDrop(object sender, DragEventArgs e)
        {
            if (e.GetPosition(ViewPort).Y < ViewPort.ActualHeight / 2)
            {
                RichBox.Selection.Select(RichBox.Document.ContentStart, RichBox.Document.ContentStart);
            }
            else
            {
                RichBox.Selection.Select(RichBox.Document.ContentEnd, RichBox.Document.ContentEnd);
            }

            DoDropContent(e);
            e.Handled = true;
        }

        /// <summary>
        /// Prefers RTF and falls back to Unicode text with isRtfFormat false. Content goes in only
        /// when plain text exists, because its length, not the RTF markup, is what gets counted;
        /// RTF-only data inserts nothing. Pastes and drops never count as a new document.
        /// </summary>
        private void DoDropContent(RoutedEventArgs e)
        {
            string richText = null;
            string plainText = null;
            bool isRtfFormat = true;
            bool isDropEvent = e is DragEventArgs;
            if (e is DataObjectPastingEventArgs)
            {
                var pasteArgs = (DataObjectPastingEventArgs)e;
                plainText = (string)pasteArgs.DataObject.GetData(DataFormats.UnicodeText, true);
                richText = (string)pasteArgs.DataObject.GetData(DataFormats.Rtf, true);
            }
            else if (e is DragEventArgs)
            {
                var dropArgs = (DragEventArgs)e;
                plainText = (string)dropArgs.Data.GetData(DataFormats.UnicodeText, true);
                richText = (string)dropArgs.Data.GetData(DataFormats.Rtf, true);
            }

            if (richText == null)
            {
                richText = plainText;
                isRtfFormat = false;
            }

            if (richText != null && plainText != null)
            {
                DropContent(richText, plainText.Length, false, isRtfFormat);
            }

            // After a drop the inserted content stays selected; after a paste the selection is
            // collapsed.
            if (!isDropEvent)
            {
                // make sure that whatever was pasted into this textbox is not selected
                DeselectAll();
            }
        }

        /// <summary>
        /// Paints the box with DocumentBackground, matches it to the ViewPort width and gives it
        /// focus once layout has run.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            RichBox.Background = new SolidColorBrush(DocumentBackground);
            RichBox.Width = ViewPort.ActualWidth;
            RichBox.Focus();
        }

        /// <summary>
        /// Keeps the box as wide as the ViewPort and measures it against the ViewPort's current
        /// size.
        /// </summary>
        private void Window_SizeChanged_1(object sender, SizeChangedEventArgs e)
        {
            RichBox.Width = ViewPort.ActualWidth;
            RichBox.Measure(new Size(ViewPort.ActualWidth, ViewPort.ActualHeight));
        }

        /// <summary>
        /// A click on the ViewPort collapses any selection to the caret and returns focus to the
        /// box.
        /// </summary>
        private void ViewPort_OnMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var endPoint = RichBox.CaretPosition;

            RichBox.Selection.Select(endPoint, endPoint);

            RichBox.Focus();
        }

        private void CloseWarningButton_OnClick(object sender, RoutedEventArgs e)
        {
            ((Storyboard)Resources["ExceedanceStoryboardClose"]).Begin();
        }

        private List<int> _fontSizeCollection;

        /// <summary>
        /// Built once on first read; the sizes appear in this order in the size picker, and 36
        /// matches the default caret size.
        /// </summary>
        public List<int> FontSizeCollection {
            get
            {
                if (_fontSizeCollection == null)
                {
                    _fontSizeCollection = new List<int>{ 10, 12, 16, 22, 36, 48, 56, 72, 100, 150};
                }

                return _fontSizeCollection;
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores the result of Clone on the box's document in Document, then sets DialogResult to
        /// true to report that the dialog was saved.
        /// </summary>
        private void SaveButton_Click(object sender, RoutedEventArgs e)
        {
            Document = RichBox.Document.Clone();
            DialogResult = true;
        }
    }
}
