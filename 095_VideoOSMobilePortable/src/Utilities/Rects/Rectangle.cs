// @tag Implementation,operations with a rect,generic rect;<Description>;rect;
namespace VideoOS.Mobile.Portable.Utilities.Rects
{
    /// <summary>
    /// The four edges are stored directly. X, Y, Width and Height are derived from them through the
    /// operators object, because a generic T has no arithmetic of its own.
    /// </summary>
    public class Rectangle<T>
    {
        private readonly IOperators<T> _operators;

        public T Left { get; set; }
        public T Top { get; set; }
        public T Right { get; set; }
        public T Bottom { get; set; }
        public T X
        {
            get { return Left; }
            set { Left = value; }
        }
        public T Y
        {
            get { return Top; }
            set { Top = value; }
        }
        public T Width
        {
            get { return _operators.Sub(Right, Left); }
            // Setting Width moves Right and keeps Left, so Left must be set first: Left 2 and
            // Width 5 give Right 7.
            set { Right = _operators.Add(Left, value); }
        }
        public T Height
        {
            get { return _operators.Sub(Bottom, Top); }
            set { Bottom = _operators.Add(Top, value); }
        }

        public Rectangle(IOperators<T> operators)
        {
            _operators = operators;
            Left = Right = Top = Bottom = default(T);
        }

        public Rectangle(IOperators<T> operators, T left, T top, T right, T bottom)
        {
            _operators = operators; 
            Left = left;
            Right = right;
            Top = top;
            Bottom = bottom;

            // Edges given in either order are swapped, so left 8 and right 3 become Left 3 and
            // Right 8. Subclass overrides also run here, before the subclass constructor body.
            CorrectParams();
        }

        public Rectangle(IOperators<T> operators, T x, T y, T width, T height, int dummy)
        {
            _operators = operators;
            // Left and Top are set before Width and Height because those setters add to them.
            // CorrectParams then fixes a negative size: x 10 and width -4 give Right 6, then Left
            // 6 and Right 10.
            Left = x;
            Top = y;
            Width = width;
            Height = height;

            CorrectParams();
        }

        public Rectangle(Rectangle<T> other)
        {
            // The operators object is shared, not cloned, and the edges are copied without
            // validation.
            _operators = other._operators;
            Left = other.Left;
            Right = other.Right;
            Top = other.Top;
            Bottom = other.Bottom;
        }

        /// <summary>
        /// Both horizontal edges shift by the same offset, so Width is unchanged and no reordering
        /// is needed.
        /// </summary>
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
        /// Only swaps reversed pairs and never clamps; FloatRect adds its range reset before
        /// calling this.
        /// </summary>
        public virtual void CorrectParams()
        {
            if (_operators.Greater(Left, Right))
            {
                var tmp = Left;
                Left = Right;
                Right = tmp;
            }
            if (_operators.Greater(Top, Bottom))
            {
                var tmp = Top;
                Top = Bottom;
                Bottom = tmp;
            }
        }
    }
}
