using System;
using System.Collections;
using System.Runtime.InteropServices;
namespace Calbevia.AxWrapper {

    /// <summary>
    /// Dispatch collection interface. DispId -4 is DISPID_NEWENUM, which lets scripting hosts run
    /// For Each over the collection.
    /// </summary>
    [ComVisible(true)]
    [Guid("d4d5f7ec-5e6a-4808-a6cd-b2ffd7f83a81")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface IObjectCollection {
        #region Proeprties

        #region Count

        /// <summary>
        /// Retrieves the <see cref="global::System.Int32"/> value of the total number of objects
        /// within the current <see cref="Calbevia.AxWrapper.IObjectCollection"/>.
        /// </summary>
        [DispId(0x100)]
        int Count { get; }
        #endregion

        #region IsReadOnly
        /// <summary>
        /// Determines whether or not the current <see cref="Calbevia.AxWrapper.IObjectCollection"/> is
        /// a specified read only or enumeration only type.
        /// </summary>
        [DispId(0x101)]
        bool IsReadOnly { get; }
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
        #region Clear

        /// <summary>
        /// Removes all objects from the current <see cref="Calbevia.AxWrapper.IObjectCollection"/>
        /// </summary>
        [DispId(0x200)]
        void Clear();

        #endregion
        #region this

        /// <summary>
        /// Gets or sets the value of the the object contained within the current
        /// <see cref="Calbevia.AxWrapper.IObjectCollection"/>.
        /// </summary>
        /// <param name="index">Index position in the current <see cref="Calbevia.AxWrapper.IObjectCollection"/> reference</param>
        [DispId(0x201)]
        object this[int index] { get; set; }
        #endregion
        #region Add

        /// <summary>
        /// Adds a <see cref="global::System.Object"/> object reference into the current 
        /// <see cref="Calbevia.AxWrapper.IObjectCollection"/>.
        /// </summary>
        /// <param name="value">Strongly type object value</param>
        [DispId(0x202)]
        void Add(object value);

        #endregion
        #region Contains

        /// <summary>
        /// Determines whether or not the current <see cref="Calbevia.AxWrapper.IObjectCollection"/>
        /// contains the matching object value.
        /// </summary>
        /// <param name="value">Strongly type object value</param>
        /// <returns><code>true</code>; if there is a object value in the current collection type;
        /// otherwise <code>false</code></returns>
        [DispId(0x203)]
        bool Contains(object value);
        #endregion
        #region IndexOf

        /// <summary>
        /// Determines whether or not the current <see cref="Calbevia.AxWrapper.IObjectCollection"/>
        /// contains the matching object value.
        /// </summary>
        /// <param name="value">Strongly type object value</param>
        /// <returns><code>>= 0</code>, if there is a object value in the current collection type := index position
        /// of the object value; otherwise <code>-1</code></returns>
        [DispId(0x204)]
        int IndexOf(object value);
        #endregion
        #region Remove

        /// <summary>
        /// Removes the first instance of the matching object from the current 
        /// <see cref="Calbevia.AxWrapper.IObjectCollection"/>.
        /// </summary>
        /// <param name="value">Strongly type object value</param>
        /// <returns><code>true</code>; if there is first instance of a object value in the current collection type
        /// is removed; otherwise <code>false</code></returns>
        [DispId(0x205)]
        bool Remove(object value);
        #endregion
        #region RemoveAt

        /// <summary>
        /// Removes an object from the current <see cref="Calbevia.AxWrapper.IObjectCollection"/>.
        /// </summary>
        /// <param name="index">Index position in the current 
        /// <see cref="Calbevia.AxWrapper.IObjectCollection"/> instance</param>
        [DispId(0x206)]
        void RemoveAt(int index);
        #endregion
        #endregion
    }
}
