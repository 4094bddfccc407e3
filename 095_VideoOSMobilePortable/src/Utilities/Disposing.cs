/*
 * Helpers that dispose an object held in a field or variable, passed by ref, and then set that
 * reference to null.
 */
using System;

namespace VideoOS.Mobile.Portable.Utilities
{
    /// <summary>
    /// Attribute carrying a single ToBeDisposed flag.
    /// </summary>
    public class DisposingAttribute : Attribute
    {
        public DisposingAttribute(bool toBeDisposed)
        {
            ToBeDisposed = toBeDisposed;
        }

        public bool ToBeDisposed { get; set; }
    }

    public class Disposing
    {
        public delegate void OnDispose<in I>(I obj);

        public static void DisposeMember<T>(ref T obj) where T : class
        {
            DisposeMemberObject<T, IDisposable>(ref obj, (iDisposable) => { iDisposable.Dispose(); });
        }

        public static void DisposeMemberQuiet<T>(ref T obj) where T : class
        {
            DisposeMemberObject<T, IDisposableQuiet>(ref obj, (iDisposable) => { iDisposable.DisposeQuiet(); });
        }

        public static void DisposeMemberObject<T, I>(ref T obj, OnDispose<I> disposer) where T : class where I : class
        {
            // A null reference is left alone. Otherwise it is set to null even when it does not
            // implement I, and in that case no disposer runs.
            if (obj != null)
            {
                if (obj is I)
                {
                    disposer(obj as I);
                }
                obj = null;
            }
        }

        public static void DisposeMembers(object obj){}
    }
}
