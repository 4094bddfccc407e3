/*
 * Loads the message-box icons from resources embedded in this assembly and keeps each one in a
 * static field after the first successful load.
 */
using System.Drawing;
using System.Reflection;

namespace VideoOS.Installer.Common
{
    class IconsManager
    {
        private static Image _warningIcon;
        private static Image _questionIcon;
        private static Image _exclamationIcon;
        private static Image _errorIcon;

        internal static Image WarningIcon
        {
            get
            {
                // A failed load leaves the field null, so the next access tries to load the image
                // again.
                if (_warningIcon == null)
                {
                     _warningIcon = GetImage("warning_icon.png");
                }
                return _warningIcon;
            }
        }

        internal static Image QuestionIcon
        {
            get
            {
                if (_questionIcon == null)
                {
                    _questionIcon = GetImage("question_icon.png");
                }
                return _questionIcon;
            }
        }

        internal static Image ExclamationIcon
        {
            get
            {
                if (_exclamationIcon == null)
                {
                    _exclamationIcon = GetImage("exclamation_icon.png");
                }
                return _exclamationIcon;
            }
        }

        internal static Image ErrorIcon
        {
            get
            {
                if (_errorIcon == null)
                {
                    _errorIcon = GetImage("error_icon.png");
                }
                return _errorIcon;
            }
        }

        /// <summary>
        /// Builds the resource name from the assembly's own name, the Icons folder and the file
        /// name, so for an assembly named Setup, "error_icon.png" becomes
        /// "Setup.Icons.error_icon.png".
        /// </summary>
        internal static Image GetImage(string name)
        {
            try
            {
                Assembly assembly = Assembly.GetExecutingAssembly();
                string assemblyName = assembly.GetName().Name;
                return new Bitmap(assembly.GetManifestResourceStream(string.Format("{0}.{1}.{2}", assemblyName, "Icons", name)));
            }
            catch
            {
                // Any failure, such as a missing resource yielding a null stream, returns null,
                // and SetIcon then adds no picture box.
                return null;
            }
        }
    }
}
