// @tag Implementation,integer rectangle;Integer rectangle view model;int rect view model;
namespace VideoOS.Mobile.Portable.Utilities.Rects
{
    /// <summary>
    /// A rectangle of ints over IntOperators. Unlike FloatRect, it keeps the base CorrectParams,
    /// which only swaps edges into order and never limits their range.
    /// </summary>
    public class IntRect : Rectangle<int>
    {
        public IntRect()
            : base(new IntOperators())
        {
        }

        public IntRect(int left, int top, int right, int bottom)
            : base(new IntOperators(), left, top, right, bottom)
        {
        }

        public IntRect(int x, int y, int width, int height, int dummy)
            : base(new IntOperators(), x, y, width, height, dummy)
        {
        }

        /// <summary>
        /// Returns false if any edge or size is negative. Once the constructors have ordered the
        /// edges, Width and Height are not negative, so only a negative edge such as Left -5 can
        /// fail the check.
        /// </summary>
        public bool ValidateRectParams()
        {
            if (Width < 0 || Height < 0 || X < 0 || Y < 0 || Top < 0 || Left < 0 || Right < 0 || Bottom < 0)
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Int arithmetic and comparisons that Rectangle&lt;int&gt; uses for its derived Width and
    /// Height and for its moves.
    /// </summary>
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
