using System;
using System.Collections;
using System.Runtime.InteropServices;
namespace Calbevia.AxWrapper {

    /// <summary>
    /// Dispatch dictionary keyed by string. DispId 0 makes ToString the default member, and -4
    /// exposes enumeration to For Each. The DispIds are not in declaration order, so a new member
    /// needs a number not already used.
    /// </summary>
    [ComVisible(true)]
    [Guid("489996b0-4f5a-4b60-8c39-0d538f31f038")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IPropertyDictionary {
        #region Properties
        #region Count

        /// <summary>
        /// Retrieves the <see cref="global::System.Int32"/> value of the total number of objects
        /// within the current <see cref="Calbevia.AxWrapper.IPropertyDictionary"/>.
        /// </summary>
        [DispId(0x002)]
        int Count { get; }
        #endregion

        #region IsFixedSize

        /// <summary>
        /// Determines whether or not the current <see cref="Calbevia.AxWrapper.IPropertyDictionary"/> is
        /// of a fixed size.
        /// </summary>
        [DispId(0x100)]
        bool IsFixedSize { get; }
        #endregion

        #region IsReadOnly
        /// <summary>
        /// Determines whether or not the current <see cref="Calbevia.AxWrapper.IPropertyDictionary"/> is
        /// a specified read only or enumeration only type.
        /// </summary>
        [DispId(0x101)]
        bool IsReadOnly { get; }
        #endregion

        #region Keys
        /// <summary>
        /// Retrives the list of key denominations within the current 
        /// <see cref="Calbevia.AxWrapper.IPropertyDictionary"/> instance.
        /// </summary>
        [DispId(0x003)]
        IStringCollection Keys { get; }
        #endregion

        #region Values
        /// <summary>
        /// Retrieves the list of the values held inthe current <see cref="Calbevia.AxWrapper.IPropertyDictionary"/>.
        /// </summary>
        [DispId(0x004)]
        IObjectCollection Values { get; }
        #endregion
        #endregion
        #region Methods
        #region GetEnumerator

        /// <summary>
        /// Gets the enumerator for the base <see cref="global::System.Collections.IEnumerator"/> type.
        /// </summary>
        /// <returns>Object Enumerator List</returns>
        [DispId(-4)]
        IEnumerator GetEnumerator();

        #endregion
        #region ToString

        /// <summary>
        /// String representation of the current <see cref="Calbevia.AxWrapper.IPropertyDictionary"/>
        /// </summary>
        [DispId(0x000)]
        string ToString();

        #endregion
        #region Clear

        /// <summary>
        /// Removes all objects from the current <see cref="Calbevia.AxWrapper.IPropertyDictionary"/>
        /// </summary>
        [DispId(0x200)]
        void Clear();

        #endregion
        #region this

        /// <summary>
        /// Gets or sets the value of the the object contained within the current
        /// <see cref="Calbevia.AxWrapper.IPropertyDictionary"/>.
        /// </summary>
        /// <param name="key">Key name index</param>
        [DispId(0x201)]
        object this[string key] { get; set; }
        #endregion
        #region Add

        /// <summary>
        /// Adds a <see cref="global::System.Object"/> object reference into the current 
        /// <see cref="Calbevia.AxWrapper.IPropertyDictionary"/>.
        /// </summary>
        /// <param name="key">Dictionary key</param>
        /// <param name="value">Strongly type object value</param>
        [DispId(0x202)]
        void Add(string key, object value);

        #endregion
        #region Contains

        /// <summary>
        /// Determines whether or not the current <see cref="Calbevia.AxWrapper.IPropertyDictionary"/>
        /// contains the matching key.
        /// </summary>
        /// <param name="key">Key signature</param>
        /// <returns><code>true</code>; if there is a key in the current dictionary;
        /// otherwise <code>false</code></returns>
        [DispId(0x203)]
        bool ContainsKey(string key);
        #endregion

        #region Remove

        /// <summary>
        /// Removes the first instance of the key-value pair from the current 
        /// <see cref="Calbevia.AxWrapper.IPropertyDictionary"/>.
        /// </summary>
        /// <param name="key">Strongly type key value</param>
        /// <returns><code>true</code>; if there is first instance of a key-value pair in the current dictionary type
        /// is removed; otherwise <code>false</code></returns>
        [DispId(0x204)]
        bool Remove(string key);
        #endregion
        #endregion
    }
}
