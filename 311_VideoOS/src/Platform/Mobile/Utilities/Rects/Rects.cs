/*
 * Axis-aligned rectangles stored as four edges over a generic coordinate type, with Add, Sub and
 * Greater delegated to an IOperators<T> instance so the same code serves int and double. X and Y
 * alias Left and Top, while Width and Height are computed from the opposite edges and written back
 * through them. The edge and size constructors normalise through the virtual CorrectParams, which
 * FloatRect overrides to reset edges into 0..1 before the base swap; the default and copy
 * constructors do not normalise.
 */
namespace VideoOS.Platform.Mobile.Utilities.Rects
{
    public class Rectangle<T>
    {
        public T Left { get; set; }
        public T Top { get; set; }
        public T Right { get; set; }
        public T Bottom { get; set; }

        public T X { get { return Left; } set { Left = value; } }
        public T Y { get { return Top; } set { Top = value; } }
        /// <summary>
        /// Setting Width moves Right, not Left, so Left must already hold its final value: Left 10
        /// then Width = 5 gives Right 15.
        /// </summary>
        public T Width { get { return _operators.Sub(Right, Left); } set { Right = _operators.Add(Left, value); } }
        public T Height { get { return _operators.Sub(Bottom, Top); } set { Bottom = _operators.Add(Top, value); } }

        private readonly IOperators<T> _operators;

        public Rectangle(IOperators<T> operators)
        {
            _operators = operators;
            // Edges start at default(T), which is zero for int and double, and CorrectParams is
            // not run.
            Left = Top = Right = Bottom = default(T);
        }
        public Rectangle(IOperators<T> operators, T left, T top, T right, T bottom)
        {
            _operators = operators;
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;
            // CorrectParams is virtual and called from this base constructor, so an override such
            // as FloatRect's runs before the subclass constructor body.
            CorrectParams();
        }

        /// <summary>
        /// The trailing int only separates this overload from the edge-based one with the same four
        /// T parameters; its value is never read. Left and Top are set first because the Width and
        /// Height setters add to them.
        /// </summary>
        public Rectangle(IOperators<T> operators, T x, T y, T width, T height, int dummy)
        {
            _operators = operators;
            Left = x;
            Top = y;
            Width = width;
            Height = height;
            // A negative size is repaired by the swap: x 10, width -4 gives Right 6, and
            // normalising yields Left 6, Right 10.
            CorrectParams();
        }

        /// <summary>
        /// Edges are copied without CorrectParams, so an unnormalised source stays unnormalised.
        /// </summary>
        public Rectangle(Rectangle<T> other)
        {
            _operators = other._operators;
            Left = other.Left;
            Right = other.Right;
            Top = other.Top;
            Bottom = other.Bottom;
        }

        public void MoveX(T offset)
        {
            Left = _operators.Add(Left, offset);
            Right = _operators.Add(Right, offset);
        }

        public void MoveY(T offset)
        {
            Top = _operators.Add(Top, offset);
            Bottom = _operators.Add(Bottom, offset);
        }

        /// <summary>
        /// Each pair is swapped independently and only when the first edge is strictly greater;
        /// equal edges stay, giving a zero size.
        /// </summary>
        virtual public void CorrectParams()
        {
            // correct possible mixed up params
            if (_operators.Greater(Left, Right))
            {
                T swap = Left;
                Left = Right;
                Right = swap;
            }

            if (_operators.Greater(Top, Bottom))
            {
                T swap = Top;
                Top = Bottom;
                Bottom = swap;
            }
        }
    }

    public class FloatRect : Rectangle<double>
    {
        //0..1 limits
        public FloatRect() : base(new FloatOperators()) { }
        public FloatRect(double left, double top, double right, double bottom) : base(new FloatOperators(), left, top, right, bottom) { }
        public FloatRect(double x, double y, double width, double height, int dummy) : base(new FloatOperators(), x, y, width, height, dummy) { }
        public FloatRect(FloatRect other) : base(other) { }
        /// <summary>
        /// An out-of-range edge is replaced by the bound on its own side, not the nearest one:
        /// Right 1.5 becomes 1.0, but Left 1.5 becomes 0.0. The swap runs afterwards, so Left 0.9,
        /// Right 0.3 ends as 0.3 and 0.9.
        /// </summary>
        override public void CorrectParams()
        {
            if (Left < 0.0 || Left > 1.0) Left = 0.0;
            if (Right < 0.0 || Right > 1.0) Right = 1.0;
            if (Top < 0.0 || Top > 1.0) Top = 0.0;
            if (Bottom < 0.0 || Bottom > 1.0) Bottom = 1.0;

            base.CorrectParams();
        }
    }

    public class FloatRectExt : FloatRect
    {
        public FloatRectExt() : base() { }
        public FloatRectExt(double left, double top, double right, double bottom) : base(left, top, right, bottom) { }
        public FloatRectExt(double x, double y, double width, double height, int dummy) : base(x, y, width, height, dummy) { }
        public FloatRectExt(FloatRectExt other) : base(other) { }
        /// <summary>
        /// Resets edges into 0..1 and then calls FloatRect's version, which applies the same checks
        /// before the base swap.
        /// </summary>
        public override void CorrectParams()
        {
            if (Left < 0.0 || Left > 1.0) Left = 0.0;
            if (Right < 0.0 || Right > 1.0) Right = 1.0;
            if (Top < 0.0 || Top > 1.0) Top = 0.0;
            if (Bottom < 0.0 || Bottom > 1.0) Bottom = 1.0;

            base.CorrectParams();
        }
    }

    public class FloatOperators : IOperators<double>
    {
        public double Add(double first, double second)
        {
            return first + second;
        }

        public double Sub(double first, double second)
        {
            return first - second;
        }

        public bool Greater(double first, double second)
        {
            return first > second;
        }

        public bool Lower(double first, double second)
        {
            return first < second;
        }
    }

    public class IntRect : Rectangle<int>
    {
        public IntRect() : base(new IntOperators()) { }
        public IntRect(int left, int top, int right, int bottom) : base(new IntOperators(), left, top, right, bottom) { }
        public IntRect(int x, int y, int width, int height, int dummy) : base(new IntOperators(), x, y, width, height, dummy) { }
    }

    public class IntOperators : IOperators<int>
    {
        public int Add(int first, int second)
        {
            return first + second;
        }

        public int Sub(int first, int second)
        {
            return first - second;
        }

        public bool Greater(int first, int second)
        {
            return first > second;
        }

        public bool Lower(int first, int second)
        {
            return first < second;
        }
    }
}
