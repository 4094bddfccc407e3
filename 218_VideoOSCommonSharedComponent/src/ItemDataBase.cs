/*
 * A base wrapper around a Data.PropertyBase. Each subclass assigns _propertyBase in its
 * constructor, Id and Name read and write straight through to that object, and every subclass
 * supplies its own PartialXML serialization.
 */
using System;
using VideoOS.Common.SharedComponent.Data;

namespace VideoOS.Common.SharedComponent
{
    /// <summary>
    /// Base class used to encapsulte the propertybase of an entity
    ///<para>
    ///Note: You cannot directly instantiate the ItemDataBase class</para>
    /// </summary>
    public abstract class ItemDataBase
    {
        #region Protected vars

        /// <summary>
        /// The backing field for the PropertyBase.
        /// </summary>
        protected VideoOS.Common.SharedComponent.Data.PropertyBase _propertyBase;

        #endregion

        #region Internal properties

        /// <summary>
        /// Gets the property base.
        /// </summary>
        /// <value>The item.</value>
        internal VideoOS.Common.SharedComponent.Data.PropertyBase Item
        {
            // Lets code in this assembly reach the wrapped object. GroupData uses it, for example,
            // to add a child's Data.Group into its parent's Groups list.
            get { return _propertyBase; }
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets or sets the Guid used for identification of the item.
        /// </summary>
        public System.Guid Id
        {
            get
            {
                // There is no null check here. Reading or writing Id or Name before a subclass
                // constructor has assigned _propertyBase throws a NullReferenceException.
                return _propertyBase.Id;
            }
            set
            {
                _propertyBase.Id = value;
            }
        }

        /// <summary>
        /// The display name of the item
        /// </summary>
        public string Name
        {
            get
            {
                return _propertyBase.DisplayName;
            }
            set
            {
                _propertyBase.DisplayName = value;
            }
        }

        /// <summary>
        /// Returns the partial xml of this item
        /// </summary>
        public abstract string PartialXML
        {
            get;
            set;
        }

        #endregion
        #region Constructors
        /// <summary>
        /// Default constructor
        /// </summary>
        protected ItemDataBase()
        {

        }
        #endregion
    }
}
