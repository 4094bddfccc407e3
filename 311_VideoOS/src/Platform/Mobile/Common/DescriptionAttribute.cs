#region

using System;

#endregion

namespace VideoOS.Platform.Mobile.Common
{
    /// <summary>
    /// Class DescriptionAttribute
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class DescriptionAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DescriptionAttribute"/> class.
        /// </summary>
        public DescriptionAttribute()
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="DescriptionAttribute"/> class.
        /// </summary>
        /// <param name="description">The description.</param>
        public DescriptionAttribute(string description)
        {
            // The parameterless constructor leaves this null, so Description then returns null.
            DescriptionValue = description;
        }

        /// <summary>
        /// Gets or sets the description value.
        /// </summary>
        /// <value>The description value.</value>
        protected string DescriptionValue { get; set; }


        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public virtual string Description
        {
            // Virtual so derived attributes can compute the text rather than store it.
            get
            {
                return DescriptionValue;
            }
        }
    }
}
