using System.Collections.Generic;

namespace VideoOS.Mobile.Portable.Utilities.Arithmetic
{
    /// <summary>
    /// Calculates averages iteratively on a set of values of type <typeparamref name="T"/>.
    /// </summary>
    /// <typeparam name="T">The type whose values are averaged</typeparam>
    public class AverageCalculator<T>
    {
        /// <summary>
        /// The running sum is kept, not the average; the average is computed on each read.
        /// </summary>
        protected readonly IAverageCalculatorOperators<T> _operators;
        protected T _sum;
        protected int _count;

        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="operators">object providing the operators (+,-, /) for averaging operations on type <typeparamref name="T"/></param>
        public AverageCalculator(IAverageCalculatorOperators<T> operators)
        {
            _operators = operators;

            // Clear is virtual, so for a MovingWindowAverageCalculator the override runs here,
            // before the derived constructor body. _values already exists because field
            // initializers run before the base constructor.
            Clear();
        }

        /// <summary>
        /// Clears all the averaging calculations 
        /// </summary>
        public virtual void Clear()
        {
            // default(T) must act as zero for the operators; for int it is 0.
            _sum = default(T);
            _count = 0;
        }

        /// <summary>
        /// The current average
        /// </summary>
        public T Average
        {
            // Needs at least one value: with _count 0 the int operators throw
            // DivideByZeroException. Int division truncates toward zero, e.g. a sum of 7 over 2
            // values gives 3.
            get { return _operators.Divide(_sum, _count); }
        }

        /// <summary>
        /// Adds a value to the averaging calculations
        /// </summary>
        /// <param name="value">value to add to the averaging set of values</param>
        public virtual void Add(T value)
        {
            // For int the sum wraps past int.MaxValue unless the code is compiled checked.
            _sum = _operators.Add(_sum, value);
            _count++;
        }
    }

    /// <summary>
    /// Provides the operators (+, -, /) for averaging operations on integer values.
    /// </summary>
    public class AverageCalculatorIntOperators: IAverageCalculatorOperators<int>
    {
        /// <summary>
        /// Add two integers
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public int Add(int first, int second)
        {
            return first + second;
        }

        /// <summary>
        /// Subtract two integers
        /// </summary>
        /// <param name="first"></param>
        /// <param name="second"></param>
        /// <returns></returns>
        public int Substract(int first, int second)
        {
            // Only the moving window uses this, to take the oldest value back out of the sum.
            return first - second;
        }

        /// <summary>
        /// Divide two integers
        /// </summary>
        /// <param name="divident"></param>
        /// <param name="divisor"></param>
        /// <returns></returns>
        public int Divide(int divident, int divisor)
        {
            return divident / divisor;
        }
    }

    /// <summary>
    /// Calculates averages iteratively on a set of integer values.
    /// </summary>
    public class AverageCalculatorInt: AverageCalculator<int>
    {
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        public AverageCalculatorInt(): base(new AverageCalculatorIntOperators())
        {
        }
    }

    /// <summary>
    /// Calculates averages iteratively on a set of values of type <typeparamref name="T"/>.
    /// Only calculates the average of the last maxCount values.
    /// </summary>
    /// <typeparam name="T">The type whose values are averaged</typeparam>
    public class MovingWindowAverageCalculator<T>: AverageCalculator<T>
    {
        private readonly int _maxCount;
        private readonly Queue<T> _values = new Queue<T>();

        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="operators">object providing the operators (+,-, /) for averaging operations on type <typeparamref name="T"/></param>
        /// <param name="maxCount">Number of the last values to calculate average on</param>
        public MovingWindowAverageCalculator(IAverageCalculatorOperators<T> operators, int maxCount): base(operators)
        {
            _maxCount = maxCount;
        }

        /// <summary>
        /// Adds a value to the averaging calculations
        /// </summary>
        /// <param name="value">value to add to the averaging set of values</param>
        public override void Add(T value)
        {
            // maxCount must be at least 1: with 0, the first Add dequeues from an empty queue and
            // throws. Example with maxCount 3: after 2, 4 and 6 the sum is 12 and the average 4.
            // Adding 9 drops 2, giving a sum of 19 and an average of 19 / 3 = 6.
            if (_values.Count == _maxCount)
            {
                var t = _values.Dequeue();
                _sum =_operators.Substract(_sum, t);
            }

            _values.Enqueue(value);
            _sum = _operators.Add(_sum, value);
            // Until the window is full, the average covers only the values added so far.
            _count = _values.Count;
        }

        /// <summary>
        /// Clears all the averaging calculations 
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            // The sum and the queue must be reset together, or the next Add would subtract a value
            // that is no longer in the sum.
            _values.Clear();
        }
    }

    /// <summary>
    /// Calculates averages iteratively on a set of integer values.
    /// Only calculates the average of the last maxCount values.
    /// </summary>
    public class MovingWindowAverageCalculatorInt: MovingWindowAverageCalculator<int>
    {
        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="maxCount">Number of the last values to calculate average on</param>

        public MovingWindowAverageCalculatorInt(int maxCount): base(new AverageCalculatorIntOperators(), maxCount)
        {
        }
    }
}
