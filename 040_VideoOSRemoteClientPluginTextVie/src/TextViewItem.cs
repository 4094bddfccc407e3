/*
 * Holds the configuration of one text view item: a rich-text document kept as XAML, its background
 * colour, the document width and the editor window size. Loading from XML either builds a
 * white-on-black document from a plain Text property or reads the stored values back. In stored
 * numbers, any non-digit is replaced with a decimal point before parsing. Every setter fires
 * PropertyChangedEvent, which content holders use to reload, and SerializeViewItem writes the five
 * values back as properties. IsNew stays true only for items created in code, and the editor
 * launcher checks it before creating new text.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;
using System.Xml;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Plugin.TextViewItem.Utils;

namespace VideoOS.RemoteClient.Plugin.TextViewItem
{
    public class TextViewItem : ViewItemBase
    {
        private string _documentXaml;
        private Color _documentBackground;
        private double _documentWidth;
        private double _windowHeight;
        private double _windowWidth;

        public TextViewItem()
            : this(Guid.NewGuid()) { }

        /// <summary>
        /// True for items built in code; the XML constructor sets it to false once loading ends.
        /// </summary>
        private bool _isNew = true;

        public TextViewItem(Guid uniqueIdentifier)
            : base(uniqueIdentifier, "Text View Item")
        {
        }

        /// <summary>
        /// A Text property takes priority: when it is present, the other stored properties are not
        /// read at all. Missing properties leave their fields at default values, such as a null
        /// document or a width of 0.
        /// </summary>
        public TextViewItem(XmlNode xmlNode)
            : base(xmlNode)
        {
            if (GetProperty("Text") != null)
            {
                string textFromRule = GetProperty("Text");
                FlowDocument document = new FlowDocument();

                AddTextToFlowDocument(document, textFromRule);
                ApplyStylingToFlowDocument(document, textFromRule.Length);

                _documentXaml = document.Serialize();
                // These go through the property setters, so PropertyChangedEvent fires while the
                // object is still being constructed.
                DocumentBackground = Colors.Black;
                SetupFlowDocumentSize();
            }
            else
            {
                if (GetProperty("Document") != null)
                {
                    _documentXaml = GetProperty("Document");
                }

                if (GetProperty("DocumentBackground") != null)
                {
                    // ColorConverter reads back the string written by SerializeViewItem, a hex
                    // colour such as #AARRGGBB.
                    _documentBackground = (Color)ColorConverter.ConvertFromString(GetProperty("DocumentBackground"));
                }

                if (GetProperty("DocumentWidth") != null)
                {
                    // This is a special case for a conversion that doesn't work when there are two different kinds of decimal separators in the same string.
                    string documentWidthString = GetProperty("DocumentWidth");
                    // Every non-digit character becomes the invariant separator, so a width saved
                    // as 400,5 under a comma culture reads back as 400.5.
                    documentWidthString = digitsOnly.Replace(documentWidthString, CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
                    _documentWidth = Convert.ToDouble(documentWidthString, CultureInfo.InvariantCulture);
                }

                if (GetProperty("WindowHeight") != null)
                {
                    string windowHeight = GetProperty("WindowHeight");
                    windowHeight = digitsOnly.Replace(windowHeight, CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
                    _windowHeight = Convert.ToDouble(windowHeight, CultureInfo.InvariantCulture);
                }

                if (GetProperty("WindowWidth") != null)
                {
                    string windowWidth = GetProperty("WindowWidth");
                    windowWidth = digitsOnly.Replace(windowWidth, CultureInfo.InvariantCulture.NumberFormat.NumberDecimalSeparator);
                    _windowWidth = Convert.ToDouble(windowWidth, CultureInfo.InvariantCulture);
                }
            }
            _isNew = false;
        }

        protected override bool IsDirtySupported
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Parses a new FlowDocument from the XAML on every call, so each caller gets its own copy
        /// and edits to it do not reach the stored XAML.
        /// </summary>
        internal FlowDocument GetDocumentInstance()
        {
            return (FlowDocument)XamlReader.Parse(DocumentXaml);
        }

        public string DocumentXaml
        {
            get
            {
                // When nothing is stored yet, the XAML is built lazily and cached. A Text property
                // gives a styled document; in every case the alignment is then set to centred, and
                // that final serialization is what gets cached.
                if (_documentXaml == null)
                {
                    FlowDocument document = new FlowDocument();

                    if (GetProperty("Text") != null)
                    {
                        string textFromRule = GetProperty("Text");
                        AddTextToFlowDocument(document, textFromRule);
                        ApplyStylingToFlowDocument(document, textFromRule.Length);

                        _documentXaml = document.Serialize();
                        DocumentBackground = Colors.Black;
                        SetupFlowDocumentSize();
                    }

                    document.TextAlignment = System.Windows.TextAlignment.Center;
                    _documentXaml = document.Serialize();
                }

                return _documentXaml;
            }
            set
            {
                _documentXaml = value;
                FirePropertyChangedEvent();
            }
        }

        public Color DocumentBackground
        {
            get
            {
                return _documentBackground;
            }
            set
            {
                _documentBackground = value;
                FirePropertyChangedEvent();
            }
        }

        public double DocumentWidth
        {
            get
            {
                return _documentWidth;
            }
            set
            {
                _documentWidth = value;
                FirePropertyChangedEvent();
            }
        }

        public double WindowHeight
        {
            get
            {
                return _windowHeight;
            }
            set
            {
                _windowHeight = value;
                FirePropertyChangedEvent();
            }
        }

        public double WindowWidth
        {
            get
            {
                return _windowWidth;
            }
            set
            {
                _windowWidth = value;
                FirePropertyChangedEvent();
            }
        }

        public bool IsNew
        {
            get
            {
                return _isNew;
            }
            set
            {
                _isNew = value;
                FirePropertyChangedEvent();
            }
        }

        /// <summary>
        /// Writes the field rather than the DocumentXaml getter, so no default document is built
        /// here. Numbers use the invariant culture so that the XML constructor can parse them back.
        /// </summary>
        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
            SetProperty("Document", _documentXaml);

            // Make a special case of DocumentBackground, which requires a different type of convertion to string
            string tempString = DocumentBackground.ToString(CultureInfo.InvariantCulture);
            SetProperty("DocumentBackground", tempString);

            SetProperty("DocumentWidth", DocumentWidth.ToString(CultureInfo.InvariantCulture));
            SetProperty("WindowHeight", WindowHeight.ToString(CultureInfo.InvariantCulture));
            SetProperty("WindowWidth", WindowWidth.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Each line separated by Environment.NewLine becomes its own paragraph; an empty string or
        /// blank lines give empty paragraphs.
        /// </summary>
        private static void AddTextToFlowDocument(FlowDocument document, string textFromRule)
        {
            string[] subStringTest = textFromRule.Split(new[] { Environment.NewLine }, StringSplitOptions.None);

            foreach (string subString in subStringTest)
            {
                Paragraph paragraph = new Paragraph(new Run(subString));
                document.Blocks.Add(paragraph);
            }
        }

        /// <summary>
        /// Picks font size and alignment from the total text length, newline characters included.
        /// Under 10 characters gives 48 and centred, under 25 gives 28 and centred, and anything
        /// longer gives 24 and left-aligned; for example, 12 characters gives 28. The foreground is
        /// white to show on the black background that the callers set.
        /// </summary>
        private static void ApplyStylingToFlowDocument(FlowDocument document, int lengthOfText)
        {
            TextPointer start = document.ContentStart;
            TextPointer end = document.ContentEnd;
            TextRange textRange = new TextRange(start, end);

            // Currently these numbers are sufficient for most stings to be completly visible. Could need some more adjusting to be optimal.
            if (lengthOfText < 10)
            {
                document.TextAlignment = System.Windows.TextAlignment.Center;
                textRange.ApplyPropertyValue(TextElement.FontSizeProperty, 48D);
            }
            else if (lengthOfText < 25)
            {
                document.TextAlignment = System.Windows.TextAlignment.Center;
                textRange.ApplyPropertyValue(TextElement.FontSizeProperty, 28D);
            }
            else
            {
                document.TextAlignment = System.Windows.TextAlignment.Left;
                textRange.ApplyPropertyValue(TextElement.FontSizeProperty, 24D);
            }

            document.Foreground = new SolidColorBrush(Colors.White);
        }

        /// <summary>
        /// Sets a width of 400 and a window of 400 by 300, a 4:3 shape; each assignment fires
        /// PropertyChangedEvent.
        /// </summary>
        private void SetupFlowDocumentSize()
        {
            DocumentWidth = 400.0D;
            WindowWidth = DocumentWidth;
            WindowHeight = DocumentWidth * .75;
        }

        /// <summary>
        /// Matches any single character that is not a digit.
        /// </summary>
        static readonly Regex digitsOnly = new Regex(@"[^\d]");
    }
}
