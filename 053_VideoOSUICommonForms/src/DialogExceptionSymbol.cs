namespace VideoOS.UI.Common.Forms
{
    /// <summary>
    /// Specifies the icon type to display on the<see cref="DialogException"/>
    /// </summary>
    public enum DialogExceptionSymbol
    {
        /// <summary>
        /// No icon
        /// </summary>
        None,
        /// <summary>
        /// A black circle with an exclamtion mark. Same as <see cref="Exclamation"/>
        /// </summary>
        Warning,
        /// <summary>
        /// A blue circle with an i
        /// </summary>
        Information,

        /// <summary>
        /// A red X in a circle. Same as <see cref="Error"/>
        /// </summary>
        Stop,
        /// <summary>
        /// A red X in a circle. Same as <see cref="Stop"/>
        /// </summary>
        Error = Stop,
        /// <summary>
        /// A black circle with an exclamtion mark. Same as <see cref="Warning"/>
        /// </summary>
        Exclamation,
        /// <summary>
        /// A blue circle with an i. Same as <see cref="Information"/>
        /// </summary>
        Asterisk,
        /// <summary>
        /// A blue circle with a question mark
        /// </summary>
        Question,
        /// <summary>
        /// A red circle with a white X
        /// </summary>
        Hand
    }
}
