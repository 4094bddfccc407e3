using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.SoftwareManager.Core.Xml
{
    /// <summary>
    /// Validator class for Xml.
    /// </summary>
    public static class XmlValidator
    {
        /// <summary>
        /// When handleErrors is false no handler is attached, so schema errors throw
        /// XmlSchemaValidationException; when true they only clear the result. Malformed XML throws
        /// in both modes.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "We kjust want to know if the stream is valid or not, We don't care what is wrong")]
        private static bool Validate(Stream xmlStream, Stream xsdStream, bool handleErrors)
        {
            var result = true;
            if (xmlStream == null)
            {
                throw new ArgumentNullException("xmlStream");
            }
            if (xsdStream == null)
            {
                throw new ArgumentNullException("xsdStream");
            }

            // we need to start at the beginning
            xmlStream.Seek(0, SeekOrigin.Begin);

            var readerSettings = new XmlReaderSettings
            {
                ValidationType = ValidationType.Schema,
                IgnoreWhitespace = true
            };

            // The schema stream must be positioned at its start; only the xml stream is rewound
            // before reading.
            var schema = XmlSchema.Read(xsdStream, null);

            readerSettings.Schemas.Add(schema);
            if (handleErrors)
            {
                // Warnings are ignored; only errors make the result false.
                readerSettings.ValidationEventHandler += (obj, args) =>
                {
                    if (args.Severity == XmlSeverityType.Error)
                    {
                        result = false;
                    }
                };
            }

            using (var xmlReader = XmlReader.Create(xmlStream, readerSettings))
            {
                while (xmlReader.Read()) ; //will throw on invalid xml
            }

            // we have to rewind when we are done
            xmlStream.Position = 0;
            xsdStream.Position = 0;
            
            return result;
        }

        /// <summary>
        /// Validates the input xml stream against the specified xsd stream.
        /// </summary>
        /// <param name="xmlStream">The Xml stream to validate.</param>
        /// <param name="xsdStream">The Xsd stream against which the document will be validate.</param>
        public static void Validate(Stream xmlStream, Stream xsdStream)
        {
            Validate(xmlStream, xsdStream, false);
        }

        /// <summary>
        /// Validates the input xml stream against the specified xsd stream without throwing exception.
        /// </summary>
        /// <param name="xmlStream">The Xml stream to validate.</param>
        /// <param name="xsdStream">The Xsd stream against which the document will be validate.</param>
        public static bool TryValidate(Stream xmlStream, Stream xsdStream)
        {
            // Still throws on null streams, unreadable schemas and malformed XML; only schema
            // violations become false.
            return Validate(xmlStream, xsdStream, true);
        }
    }
}
