using System;
using System.Runtime.Serialization;

namespace VideoOS.Installer.UI.Framework
{
    /// <summary>
    /// An error that stops the wizard and is shown on the error page. EnablePreviousButton tells
    /// whether the user may go back from there and try again.
    /// </summary>
    [Serializable]
    public class UIFrameworkErrorException : Exception
    {
        public bool EnablePreviousButton { get; }

        public UIFrameworkErrorException(string message)
            : base(message)
        {
        }

        public UIFrameworkErrorException(string message, bool enablePreviousButton)
            : base(message)
        {
            EnablePreviousButton = enablePreviousButton;
        }

        /// <summary>
        /// Wraps another exception, keeping its message.
        /// </summary>
        public UIFrameworkErrorException(Exception innerException, bool enablePreviousButton)
            : base(innerException.Message, innerException)
        {
            EnablePreviousButton = enablePreviousButton;
        }

        protected UIFrameworkErrorException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            EnablePreviousButton = info.GetBoolean(nameof(EnablePreviousButton));
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(nameof(EnablePreviousButton), EnablePreviousButton);
        }
    }
}
