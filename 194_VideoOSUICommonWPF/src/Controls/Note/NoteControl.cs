/*
 * A content control that shows a note as a wrapping text in a bordered box, built in code.
 * NoteText reaches the inner TextBlock through its change callback rather than through a binding.
 * NoteType only stores a value, Informational by default, and nothing shown here reads it.
 */
using System.Windows;
using System.Windows.Controls;

namespace VideoOS.UI.Common.WPF.Controls.Note
{
    /// <summary>
    /// The kind of a note.
    /// </summary>
    public enum NoteType
    {
        Informational
    }

    /// <summary>
    /// A note to the user: a text in a box, of a kind.
    /// </summary>
    public class NoteControl : ContentControl
    {
        public static readonly DependencyProperty NoteTypeProperty = DependencyProperty.Register(
            nameof(NoteType), typeof(NoteType), typeof(NoteControl), new PropertyMetadata(NoteType.Informational));

        public static readonly DependencyProperty NoteTextProperty = DependencyProperty.Register(
            nameof(NoteText), typeof(string), typeof(NoteControl), new PropertyMetadata(null, (d, e) => ((NoteControl)d)._text.Text = (string)e.NewValue));

        private readonly TextBlock _text = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(8) };

        public NoteControl()
        {
            // The border and TextBlock are the control's Content. Assigning other Content later
            // drops the note display, though NoteText still updates the detached TextBlock.
            Content = new Border { BorderThickness = new Thickness(1), BorderBrush = System.Windows.SystemColors.ActiveBorderBrush, Child = _text };
        }

        public NoteType NoteType
        {
            get => (NoteType)GetValue(NoteTypeProperty);
            set => SetValue(NoteTypeProperty, value);
        }

        public string NoteText
        {
            get => (string)GetValue(NoteTextProperty);
            set => SetValue(NoteTextProperty, value);
        }
    }
}
