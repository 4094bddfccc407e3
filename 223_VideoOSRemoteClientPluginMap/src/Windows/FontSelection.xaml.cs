/*
 * A single shared font-picker window that edits the font of a map text box. Instance creates it
 * lazily under a lock. The constructor fills the font list with system font names and selects
 * defaults: the Constants font family and size 16. SetSelectedText binds the picker to a
 * MapContentControl whose Content is a MapObjectTextBox, and mirrors that box's bold, italic,
 * underline, size and family into the buttons and combo boxes. The handlers write each change
 * straight into the text box, record it in the cached fields, and call UpdateParentObject, which
 * rewrites the control's VisualElement DisplayXML and raises OnFontChanged. Shutdown sets
 * _finalShutdown so that the base Closing handler lets the window really close.
 */
using VideoOS.RemoteClient.Plugin.Map.Util;
using VideoOS.RemoteClient.Plugin.Map.WPFObjects;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using MapCommandToken = VideoOS.EventServer.Communication.Map.Client;

namespace VideoOS.RemoteClient.Plugin.Map.Windows
{
    /// <summary>
    /// Interaction logic for FontSelection.xaml
    /// </summary>
    internal partial class FontSelection : MapFloatingWindowBase
    {
        /// <summary>
        /// The shared window; Shutdown sets it to null so that the next Instance call builds a
        /// fresh window.
        /// </summary>
        private static FontSelection _instance = null;
        private static readonly object _padlock = new object();
        /// <summary>
        /// The text box being edited and the control that wraps it. Both stay null until
        /// SetSelectedText runs, and while _selectedTextBox is null every edit handler does
        /// nothing.
        /// </summary>
        private MapObjectTextBox _selectedTextBox = null;
        private MapContentControl _selectedControl = null;
        /// <summary>
        /// Cached current font settings. SetSelectedText updates them through the properties, and
        /// the handlers write the fields directly.
        /// </summary>
        private FontFamily _fontFamilySelected;
        private double _fontSizeSelected;
        private FontWeight _fontWeightSelected;
        private FontStyle _fontStyleSelected;
        private TextDecorationCollection _textDecorationSelected;

        internal delegate void FontChangedEventHandler(object sender, FontChangedEventArgs e);
        /// <summary>
        /// Raised by UpdateParentObject after the control's DisplayXML has been rewritten.
        /// </summary>
        internal event FontChangedEventHandler OnFontChanged;

        internal FontFamily FontFamilySelected
        {
            get { return _fontFamilySelected; }
            set
            {
                _fontFamilySelected = value;
                if (comboBoxFont != null)
                {
                    // The combo holds font names as strings, so the family is matched by its
                    // ToString text. When nothing matches, the selection stays unchanged but the
                    // field is still updated.
                    int index = comboBoxFont.Items.IndexOf(value.ToString());
                    if (index != -1)
                        comboBoxFont.SelectedIndex = index;
                }
            }
        }
        internal double FontSizeSelected
        {
            get { return _fontSizeSelected; }
            set
            {
                _fontSizeSelected = value;
                // The match must be exact. For example, a size of 14.5 that is not in the list
                // returns -1 and leaves the size combo unchanged.
                int index = FindIndexOfSize(value);
                if (index != -1 && _comboBoxSize != null)
                    _comboBoxSize.SelectedIndex = index;
            }
        }
        /// <summary>
        /// Weight, style and decoration are plain fields; the toggle buttons are set separately in
        /// SetSelectedText.
        /// </summary>
        internal FontWeight FontWeightSelected
        {
            get { return _fontWeightSelected; }
            set { _fontWeightSelected = value; }
        }
        internal FontStyle FontStyleSelected
        {
            get { return _fontStyleSelected; }
            set { _fontStyleSelected = value; }
        }
        internal TextDecorationCollection TextDecorationSelected
        {
            get { return _textDecorationSelected; }
            set { _textDecorationSelected = value; }
        }
        internal static FontSelection Instance
        {
            get
            {
                // The lock ensures that only one window is created even if Instance is read from
                // several threads at once.
                lock (_padlock)
                {
                    if (_instance == null)
                    {
                        _instance = new FontSelection();
                    }
                    return _instance;
                }
            }
        }
        /// <summary>
        /// Private, so the window can only be obtained through Instance.
        /// </summary>
        private FontSelection()
        {
            InitializeComponent();

            // Get the default system fonts.
            foreach (FontFamily item in Fonts.SystemFontFamilies)
            {
                comboBoxFont.Items.Add(item.Source);
            }
            if (comboBoxFont.Items.Count > 0)
            {
                // Prefers the Constants font family. If it is not installed, the constructor falls
                // back to index 1 of the list.
                int index = comboBoxFont.Items.IndexOf(Constants.FontFamilyName);
                if (index != -1)
                {
                    comboBoxFont.SelectedIndex = index;
                }
                else
                    comboBoxFont.SelectedIndex = 1;
            }
            // Default size 16; if 16 is not one of the size entries, entry 6 is selected instead.
            _fontSizeSelected = 16;
            int index2 = FindIndexOfSize(_fontSizeSelected);
            if (index2 != -1)
                _comboBoxSize.SelectedIndex = index2;
            else
                _comboBoxSize.SelectedIndex = 6;

            _fontWeightSelected = FontWeights.Normal;
            _fontStyleSelected = FontStyles.Normal;
            // Assigned to the field directly, so the font combo is not searched again.
            _fontFamilySelected = new FontFamily(Constants.FontFamilyName);

            Title = Map.Resources.Strings.MapResources.FontSelection_Title;
        }
        internal void Shutdown()
        {
            // The selection is cleared first so that handlers do nothing during close.
            // _finalShutdown is set before Close so that the base Closing handler does not cancel
            // the close. _instance is cleared last.
            _selectedTextBox = null;
            _selectedControl = null;

            _finalShutdown = true;
            Close();
            _instance = null;
        }

        internal void SetSelectedText(MapContentControl control)
        {
            // A null control keeps the previous binding unchanged.
            if (control == null)
                return;

            // If Content is not a MapObjectTextBox, the text box becomes null while the control is
            // still stored, so the edit handlers do nothing.
            _selectedTextBox = control.Content as MapObjectTextBox;
            _selectedControl = control;
            if (_selectedTextBox != null)
            {
                if (_selectedTextBox.FontWeight == FontWeights.Bold)
                {
                    buttonBold.IsChecked = true;
                    FontWeightSelected = FontWeights.Bold;
                }
                else
                {
                    buttonBold.IsChecked = false;
                    FontWeightSelected = FontWeights.Normal;
                }
                if (_selectedTextBox.FontStyle == FontStyles.Italic)
                {
                    buttonItalic.IsChecked = true;
                    FontStyleSelected = FontStyles.Italic;
                }
                else
                {
                    buttonItalic.IsChecked = false;
                    FontStyleSelected = FontStyles.Normal;
                }
                // Any non-empty decoration collection counts as underlined.
                if (_selectedTextBox.TextDecorations != null && _selectedTextBox.TextDecorations.Count > 0)
                {
                    buttonUnderline.IsChecked = true;
                    TextDecorationSelected = TextDecorations.Underline;
                }
                else
                {
                    buttonUnderline.IsChecked = false;
                    TextDecorationSelected = new TextDecorationCollection();
                }
                // Size and family are set last, through properties that move the combo selections.
                // When the selection changes, the combo handlers fire, write the same values back
                // to the text box, and call UpdateParentObject.
                FontSizeSelected = _selectedTextBox.FontSize;
                FontFamilySelected = _selectedTextBox.FontFamily;
            }
        }
        /// <summary>
        /// Returns the index of the first ComboBoxItem whose content parses, in the current
        /// culture, as a double equal to size. It returns -1 when there is no size list, when size
        /// is zero or negative, or when nothing matches.
        /// </summary>
        private int FindIndexOfSize(double size)
        {
            double itemsize = 0;
            ComboBoxItem item = null;

            if (_comboBoxSize != null)
            {
                if (size > 0)
                {
                    for (int i = 0; i < _comboBoxSize.Items.Count; i++)
                    {
                        item = _comboBoxSize.Items[i] as ComboBoxItem;
                        if (item != null && double.TryParse(item.Content.ToString(), out itemsize) && itemsize == size)
                        {
                            return i;
                        }
                    }
                }
            }
            return -1;
        }

        private void comboBoxFont_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only single-item selections are handled; font entries are plain strings. The cached
            // family changes only while a text box is bound.
            if (e.AddedItems.Count == 1)
            {
                string name = e.AddedItems[0] as string;
                if (name != null)
                {
                    FontFamily fontfamily = new FontFamily(name);
                    if (_selectedTextBox != null)
                    {
                        _selectedTextBox.FontFamily = fontfamily;
                        _fontFamilySelected = fontfamily;
                        UpdateParentObject();
                    }
                }
            }
        }

        private void comboBoxSize_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems.Count == 1)
            {
                ComboBoxItem size = e.AddedItems[0] as ComboBoxItem;
                if (size != null)
                {
                    // Size entries are read as whole numbers in the current culture.
                    int number = int.Parse(size.Content.ToString(), CultureInfo.CurrentCulture);
                    if (_selectedTextBox != null)
                    {
                        _selectedTextBox.FontSize = number;
                        _fontSizeSelected = number;
                        UpdateParentObject();
                    }
                }
            }
        }

        private void buttonBold_Click(object sender, RoutedEventArgs e)
        {
            if (_selectedTextBox != null)
            {
                // Toggles based on the text box's current weight, not on the button's checked
                // state.
                if (_selectedTextBox.FontWeight == FontWeights.Bold)
                {
                    _selectedTextBox.FontWeight = FontWeights.Normal;
                    _fontWeightSelected = FontWeights.Normal;
                }
                else
                {
                    _selectedTextBox.FontWeight = FontWeights.Bold;
                    _fontWeightSelected = FontWeights.Bold;
                }
                UpdateParentObject();
            }
        }

        private void buttonItalic_Click(object sender, RoutedEventArgs e)
        {
            if (_selectedTextBox != null)
            {
                if (_selectedTextBox.FontStyle == FontStyles.Italic)
                {
                    _selectedTextBox.FontStyle = FontStyles.Normal;
                    _fontStyleSelected = FontStyles.Normal;
                }
                else
                {
                    _selectedTextBox.FontStyle = FontStyles.Italic;
                    _fontStyleSelected = FontStyles.Italic;
                }
                UpdateParentObject();
            }
        }

        private void buttonUnderline_Click(object sender, RoutedEventArgs e)
        {
            if (_selectedTextBox != null)
            {
                // When TextDecorations is null, nothing is changed, but UpdateParentObject still
                // runs.
                if (_selectedTextBox.TextDecorations != null)
                {
                    if (_selectedTextBox.TextDecorations.Count > 0)
                    {
                        _selectedTextBox.TextDecorations = new TextDecorationCollection();
                        _textDecorationSelected = _selectedTextBox.TextDecorations;
                    }
                    else
                    {
                        _selectedTextBox.TextDecorations = TextDecorations.Underline;
                        _textDecorationSelected = _selectedTextBox.TextDecorations;
                    }
                }
                UpdateParentObject();
            }
        }

        private void UpdateParentObject()
        {
            // Acts only while the bound control is still selected and its Tag is a VisualElement.
            // The element's DisplayXML is rebuilt from the text box, starting from the existing
            // XML, and listeners then receive the control.
            if (_selectedControl != null && Selector.GetIsSelected(_selectedControl) == true)
            {
                if (_selectedControl.Tag is MapCommandToken.VisualElement element)
                {
                    element.DisplayXML = XamlHandling.SaveTextbox(_selectedTextBox, element.DisplayXML);
                    if (OnFontChanged != null)
                        OnFontChanged(this, new FontChangedEventArgs(_selectedControl));
                }
            }
        }
    }
    /// <summary>
    /// Carries the control whose text font has just changed.
    /// </summary>
    internal class FontChangedEventArgs : EventArgs
    {
        private MapContentControl _control;

        internal MapContentControl Control
        {
            get { return _control; }
        }
        internal FontChangedEventArgs(MapContentControl control)
        {
            _control = control;
        }
    }
}
