/*
 * Defines the abstract base for formatters that turn values of one supported type into strings for
 * logging. Subclasses supply the type, its descriptor, the string conversion, the pass-through
 * choice and a copy method. The base keeps an encoding that defaults to UTF-8 and cannot be null.
 * It also binds the formatter to at most one DataFormatter, which is why Copy exists for reuse
 * with another. The StringBuilder overload of Format falls back to the string overload unless a
 * subclass writes directly into the builder.
 */
using System;
using System.Text;

namespace NSpring.Logging
{
    /// <summary>
    /// TypeFormatter is the basic abstract class for all Type formatter implementations
    /// </summary>
    internal abstract class TypeFormatter
    {
        /// <summary>
        /// UTF-8 until the Encoding setter replaces it.
        /// </summary>
        protected Encoding encoding = Encoding.UTF8;

        /// <summary>
        /// Specifies and gets the supported type that this formatter supports
        /// </summary>
        public abstract Type SupportedType
        {
            get;
        }

        /// <summary>
        /// Specifies and gets a type definition descriptor
        /// </summary>
        public abstract string SupportedTypeDescriptor
        {
            get;
        }

        public Encoding Encoding
        {
            get
            {
                return encoding;
            }
            set
            {
                // Null is rejected, so readers of encoding can rely on it being set.
                if (value == null)
                    throw new ArgumentNullException();
                encoding = value;
            }
        }
        private DataFormatter dataFormatter = null;
        public DataFormatter DataFormatter
        {
            set
            {
                lock (this)
                {
                    // A null value is ignored, so it cannot clear an existing binding.
                    if (value == null)
                        return;
                    // Any second non-null assignment throws, even when it is the same
                    // DataFormatter. Use Copy to get a fresh, unbound formatter.
                    if (dataFormatter != null)
                        throw new InvalidOperationException("A TypeFormatter instance can only be used with one data formatter");
                    dataFormatter = value;
                }
            }
        }

        /// <summary>
        /// Formats the specified object as a string
        /// </summary>
        /// <param name="o">the object to format as a string</param>
        /// <returns>the formatted string</returns>
        public abstract string Format(object o);
        public virtual void Format(object o, System.Text.StringBuilder sb)
        {
            // Builds the whole string first and then appends it; subclasses can override to append
            // piece by piece.
            sb.Append(Format(o));
        }

        /// <summary>
        /// True is the logging data should be passed straight through to the logger,
        /// False should expose the variables to the formatter
        /// </summary>
        public abstract bool IsPassThroughRequested
        {
            get;
        }
        /// <summary>
        /// Creates a copy of the instance, can be used to give an instance
        /// to each Appender is an Appender is used with multiple data formatters,
        /// avoiding using the TypeFormatter instance in multiple data formatters
        /// and the problems that can lead to.
        /// </summary>
        public abstract TypeFormatter Copy();
    }
}
