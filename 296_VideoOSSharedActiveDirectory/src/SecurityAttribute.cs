using System;
using VideoOS.Shared.ActiveDirectory.DataSet;

namespace VideoOS.Shared.ActiveDirectory
{
    /// <summary>
    /// Summary description for SecurityAttribute.
    /// </summary>
    public class SecurityAttribute
    {
        SecurityDataset.SecurityAttributesRow _row;
        SecurityAttributeDefinition _definition;

        /// <summary>
        /// Gets the data row.
        /// </summary>
        /// <value>The data row.</value>
        public SecurityDataset.SecurityAttributesRow DataRow
        {
            get { return _row; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return _row.Description; }
            set { _row.Description = value; }
        }

        /// <summary>
        /// Gets or sets the ID.
        /// </summary>
        /// <value>The ID.</value>
        public string ID
        {
            get { return _row.SecurityAttributeID.Trim(); }
            set { _row.SecurityAttributeID = value; }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            get { return _row.Name.Trim(); }
            set { _row.Name = value; }
        }

        /// <summary>
        /// Gets or sets the name of the parent.
        /// </summary>
        /// <value>The name of the parent.</value>
        public string ParentName
        {
            // Throws on read if the stored parent name is null.
            get { return _row.ParentSecurityAttributeName.Trim(); }
            set { _row.ParentSecurityAttributeName = value.ToString(); }
        }

        /// <summary>
        /// Gets or sets the type.
        /// </summary>
        /// <value>The type.</value>
        public string Type
        {
            get { return _row.SecurityType.Trim(); }
            set { _row.SecurityType = value; }
        }

        /// <summary>
        /// Gets or sets the display order.
        /// </summary>
        /// <value>The display order.</value>
        public int DisplayOrder
        {
            get { return _row.DisplayOrder; }
            set { _row.DisplayOrder = value; }
        }

        /// <summary>
        /// Gets the definition.
        /// </summary>
        /// <value>The definition.</value>
        public SecurityAttributeDefinition Definition
        {
            get
            {
                // Parsed once from the row and cached, so later changes to the row's definition
                // are not picked up.
                if (_definition == null)
                {
                    _definition = new SecurityAttributeDefinition(_row.Definition);
                }

                return _definition;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this instance has object.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance has object; otherwise, <c>false</c>.
        /// </value>
        public bool HasObject
        {
            get { return _row.HasObject; }
            set { _row.HasObject = value; }
        }

        /// <summary>
        /// Free caller data; it is not stored in the dataset.
        /// </summary>
        private IComparable _Tag;
        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        /// <value>The tag.</value>
        public IComparable Tag
        {
            get
            {
                return _Tag;
            }
            set
            {
                _Tag = value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SecurityAttribute"/> class.
        /// </summary>
        /// <param name="manager">The manager.</param>
        /// <param name="dataRow">The data row.</param>
        public SecurityAttribute(SecurityManager manager, SecurityDataset.SecurityAttributesRow dataRow)
        {
            _row = dataRow;
        }
    }
}
