/*
 * Adapts delegates to the IFactory contracts; each Create call invokes the stored delegate, so
 * whether results are new or shared depends on it.
 */
using System;

namespace VideoOS.Central.Util
{
    public class Factory<T> : IFactory<T>
    {
        readonly Func<T> _create;

        /// <summary>
        /// A null delegate is accepted here and fails only when Create is called.
        /// </summary>
        public Factory(Func<T> create)
        {
            _create = create;
        }

        public T Create()
        {
            return _create();
        }
    }

    public class Factory<T, TArg1> : IFactory<T, TArg1>
    {
        readonly Func<TArg1, T> _create;

        public Factory(Func<TArg1, T> create)
        {
            _create = create;
        }

        public T Create(TArg1 arg1)
        {
            return _create(arg1);
        }
    }
}
