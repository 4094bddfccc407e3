using System.Xml.Linq;

namespace VideoOS.Common.Integration.Configuration
{
    /// <summary>
    /// Encrypts or decrypts the secret values of one kind of command or diffgram xml in place.
    /// <see cref="XmlTransformationFactory"/> picks the transformation for a command type.
    /// </summary>
    public interface IXmlTransformation
    {
        /// <summary>
        /// Replaces each secret value of the document with what <paramref name="method"/> returns
        /// for it (the value and an optional key).
        /// </summary>
        void Transform(XDocument doc, System.Func<string, byte[], string> method);
    }
}
