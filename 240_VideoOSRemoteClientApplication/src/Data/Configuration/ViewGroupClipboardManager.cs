/*
 * Keeps one copied object in memory with the type it was stored under. Each set call replaces both
 * values, and the getters return the last ones set, or null before any set.
 */
using System;

namespace VideoOS.RemoteClient.Application.Data.Configuration
{
    public class ViewGroupClipboardManager
    {
        private object _internalObjectClipBoard;
        private Type _clipBoardDataType;

        internal ViewGroupClipboardManager() { }

        /// <summary>
        /// The type is kept exactly as passed and is not compared with newData's actual type.
        /// </summary>
        internal void SetClipBoardObjectData(object newData, Type dataType)
        {
            _clipBoardDataType = dataType;
            _internalObjectClipBoard = newData;
        }

        internal object GetClipboardObjectData()
        {
            return _internalObjectClipBoard;
        }
        internal Type GetClipBoardDataType() {
            return _clipBoardDataType;
        }
    }
}
