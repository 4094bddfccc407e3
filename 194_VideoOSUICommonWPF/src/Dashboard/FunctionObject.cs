using System;

namespace VideoOS.UI.Common.WPF.Dashboard
{
    public class FunctionObject : IFunctionObject
    {
        private readonly Action _functionObject;

        public FunctionObject(Action functionObject)
        {
            _functionObject = functionObject;
        }

        public void Do()
        {
            // Throws NullReferenceException if constructed with a null action.
            _functionObject();
        }
    }

    /// <summary>
    /// Overload providing a function object function (FOF) including an argument.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class FunctionObject<T> : IFunctionObject<T>
    {
        private readonly Action<T> _actionFunctionObject;
        private readonly Func<T> _funcFunctionObject;

        /// <summary>
        /// Only one of the two delegates is set, so only the matching Do overload can be called;
        /// the other throws NullReferenceException.
        /// </summary>
        public FunctionObject(Action<T> functionObject)
        {
            _actionFunctionObject = functionObject;
        }

        public FunctionObject(Func<T> functionObject)
        {
            _funcFunctionObject = functionObject;
        }

        public void Do(T input)
        {
            _actionFunctionObject(input);
        }

        public T Do()
        {
            return _funcFunctionObject();
        }
    }

    /// <summary>
    /// Overload providing a function object function (FOF) including an argument and the output.
    /// The term "functor" is used (inspired by C++).
    /// </summary>
    /// <typeparam name="T1"></typeparam>
    /// <typeparam name="T2"></typeparam>
    public class FunctionObject<T1, T2> : IFunctionObject<T1, T2> 
        where T2 : class
    {
        private readonly Func<T1, T2> _functor;

        public FunctionObject(Func<T1, T2> functor)
        {
            _functor = functor;
        }

        public T2 Do(T1 input)
        {
            return _functor(input);
        }
    }
}
