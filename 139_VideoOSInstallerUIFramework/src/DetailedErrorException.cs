/*
 * Exception that carries an error-page title, a linked body text and whether the Previous button
 * stays enabled. Title and body are held as lookup delegates and are invoked again on every
 * property read. The string constructors wrap the message in fixed delegates with the title
 * "Error". Only the base exception state is serialized, so these extras are lost across
 * serialization.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Installer.Interfaces.Content;

namespace VideoOS.Installer.UI.Framework
{
    [Serializable]
    public class DetailedErrorException : Exception
    {
        public bool EnablePreviousButton { get; }

        private readonly Func<string> _lookupErrorPageTitle;
        /// <summary>
        /// Null when no title delegate was given, as with the parameterless and serialization
        /// constructors; the same holds for ErrorBody.
        /// </summary>
        public string ErrorTitle => _lookupErrorPageTitle?.Invoke ();

        private readonly Func<ContentLinkText> _lookupErrorPageBody;
        public ContentLinkText ErrorBody => _lookupErrorPageBody?.Invoke ();

        public DetailedErrorException (Func<string> lookupErrorPageTitle, Func<ContentLinkText> lookupErrorPageBody, bool enablePreviousButton ) : this ( lookupErrorPageTitle, lookupErrorPageBody, enablePreviousButton, null )
        {
        }

        /// <summary>
        /// The base message is built by invoking both lookups once here: the title, a newline, then
        /// the body's Text. A null delegate makes its part empty, because the null-conditional call
        /// yields null for the whole chain.
        /// </summary>
        public DetailedErrorException (Func<string> lookupErrorPageTitle, Func<ContentLinkText> lookupErrorPageBody, bool enablePreviousButton, Exception innerException ) : base ( (lookupErrorPageTitle?.Invoke()) + Environment.NewLine + (lookupErrorPageBody?.Invoke().Text), innerException )
        {
            _lookupErrorPageTitle = lookupErrorPageTitle;
            _lookupErrorPageBody = lookupErrorPageBody;
            EnablePreviousButton = enablePreviousButton;
        }

        public DetailedErrorException ()
        {
        }

        public DetailedErrorException (string message) : base (message)
        {
            _lookupErrorPageTitle = ( () => "Error" );
            _lookupErrorPageBody = ( () => new ContentLinkText ( message ) );
        }

        public DetailedErrorException (string message, bool enablePreviousButton) : base (message)
        {
            _lookupErrorPageTitle = (() => "Error");
            _lookupErrorPageBody = (() => new ContentLinkText(message));
            EnablePreviousButton = enablePreviousButton;
        }

        /// <summary>
        /// Unlike the message-and-flag constructor, this one leaves EnablePreviousButton false.
        /// </summary>
        public DetailedErrorException (string message, Exception innerException) : base (message, innerException)
        {
            _lookupErrorPageTitle = ( () => "Error" );
            _lookupErrorPageBody = ( () => new ContentLinkText ( message ) );
        }

        protected DetailedErrorException (SerializationInfo info, StreamingContext context) : base (info, context)
        {
        }

        /// <summary>
        /// Serializer overload
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Writes only the base exception state, so a deserialized instance reports a null
            // title and body and EnablePreviousButton false.
            base.GetObjectData ( info, context );
        }
    }
}
