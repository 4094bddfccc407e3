/*
 * Bundles a getter and a setter delegate for one value of type T.
 */
using System;

namespace VideoOS.Mobile.Portable.Utilities
{
    public class GetSetWrapper<T>
    {
        public Action<T> Setter;
        public Func<T> Getter;
    }
}
