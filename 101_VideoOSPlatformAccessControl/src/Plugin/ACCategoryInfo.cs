using System;

namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Defines the text of the category (used as tab names for the properties window),
    /// and the type of AC-element the category should be displayed for
    /// </summary>
    public sealed class ACCategoryInfo
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ACCategoryInfo"/> class.
        /// </summary>
        /// <param name="id">The unique id of the category.</param>
        /// <param name="name">The name (text) of the category.</param>
        /// <param name="acType">Type of the AC element the category applies.</param>
        public ACCategoryInfo(string id, string name, ACTypes acType)
        {
            // Id, name and target type are set only here and cannot change afterwards.
            Id = id;
            Name = name;
            ACType = acType;
        }

        #endregion

        #region Properties
        /// <summary>
        /// The unique Id of the category.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Gets the name (text) of the category.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets the type of the AC element the category applies.
        /// </summary>
        public ACTypes ACType { get; private set; }
        #endregion

        /// <summary>
        /// The AC-types where a category can apply.
        /// </summary>
        public enum ACTypes
        {
            /// <summary>
            /// Refers to <see cref="VideoOS.Platform.AccessControl.Elements.ACType.StateTypes" />
            /// </summary>
            StateType,
            /// <summary>
            /// <see cref="VideoOS.Platform.AccessControl.Elements.ACType.CommandType" />
            /// </summary>
            CommandType,
            /// <summary>
            /// <see cref="VideoOS.Platform.AccessControl.Elements.ACType.EventType" />
            /// </summary>
            EventType,
            /// <summary>
            /// <see cref="VideoOS.Platform.AccessControl.Elements.ACOperationableType" />
            /// </summary>
            ServerType,
            /// <summary>
            /// <see cref="VideoOS.Platform.AccessControl.Elements.ACOperationableType" />
            /// </summary>
            UnitType
        }
    }
}
