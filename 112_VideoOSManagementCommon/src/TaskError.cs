using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using VideoOS.Management.Common.Tasks;

namespace VideoOS.Management.Common
{
    public class ArgumentCollection : Collection<Argument>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ArgumentCollection"/> class.
        /// </summary>
        public ArgumentCollection() : base()
        {
        }

        /// <summary>
        /// Adds the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        public void Add(int index, string value)
        {
            base.Add(new Argument(index, value));
        }

        /// <summary>
        /// Adds the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        /// <param name="resourceId">The resource id.</param>
        public void Add(int index, string value, string resourceId)
        {
            base.Add(new Argument(index, value, resourceId));
        }

        /// <summary>
        /// Gets the values as array.
        /// </summary>
        /// <returns>The values ordered by their index.</returns>
        public string[] ValuesAsArray()
        {
            // Values are returned in Index order, not insertion order. With duplicate indices, the
            // ordering keeps the insertion order among them, because LINQ OrderBy is a stable
            // sort.
            return (from e in this
                    orderby e.Index ascending
                    select e.Value).ToArray();
        }
    }

    public class Argument
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Argument"/> class.
        /// </summary>
        public Argument()
        {
            // The parameterless constructor is used by XmlSerializer. Value starts as an empty
            // string so it matches its DefaultValue.
            Value = String.Empty;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Argument"/> class.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        public Argument(int index, string value)
            : this(index, value, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Argument"/> class.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        /// <param name="resourceId">The resource id.</param>
        public Argument(int index, string value, string resourceId)
        {
            // Index is rejected when negative, which keeps ValuesAsArray positions at 0 or above.
            // A null value is rejected. A null resource id is allowed.
            if (index < 0)
                throw new ArgumentException("The argument must be 0 or greater.", "index");
            if (value == null)
                throw new ArgumentNullException("value");

            Index = index;
            Value = value;
            ResourceId = resourceId;
        }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>The index.</value>
        [XmlAttribute("Index", DataType = "int")]
        public int Index { get; set; }

        /// <summary>
        /// Gets or sets the resource id.
        /// </summary>
        /// <value>The resource id.</value>
        [DefaultValue("")]
        [XmlAttribute("ResourceId", DataType = "string")]
        public string ResourceId { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [DefaultValue("")]
        [XmlElement("Value", IsNullable = false, DataType = "string")]
        public string Value { get; set; }
    }

    public class TaskErrorCollection : Collection<TaskError>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TaskErrorCollection"/> class.
        /// </summary>
        public TaskErrorCollection() : base()
        {
        }
    }
}
