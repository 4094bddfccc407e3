// @tag Implementation,float rectangle;Float rectangle view model;float rect view model;
namespace VideoOS.Mobile.Portable.Utilities.Rects
{
    /// <summary>
    /// A rectangle of doubles built on FloatOperators; its CorrectParams forces every edge into the
    /// 0 to 1 range before the edges are put in order.
    /// </summary>
    public class FloatRect : Rectangle<double>
    {
        public FloatRect()
            : base(new FloatOperators())
        {
        }

        public FloatRect(double left, double top, double right, double bottom)
            : base(new FloatOperators(), left, top, right, bottom)
        {
        }

        /// <summary>
        /// The int argument only selects this x, y, width, height overload instead of the edge
        /// overload; the base constructor never reads its value.
        /// </summary>
        public FloatRect(double x, double y, double width, double height, int dummy)
            : base(new FloatOperators(), x, y, width, height, dummy)
        {
        }

        /// <summary>
        /// The copy shares the source's operators object and does not run CorrectParams again.
        /// </summary>
        public FloatRect(FloatRect other)
            : base(other)
        {
        }

        /// <summary>
        /// Called by the base edge and size constructors. An edge outside 0 to 1 is reset, not
        /// clamped: Left and Top become 0, and Right and Bottom become 1, so Left 1.5 becomes 0
        /// rather than 1.
        /// </summary>
        public override void CorrectParams()
        {
            if (Left < 0 || Left > 1)
            {
                Left = 0;
            }

            if (Right < 0 || Right > 1)
            {
                Right = 1;
            }

            if (Top < 0 || Top > 1)
            {
                Top = 0;
            }

            if (Bottom < 0 || Bottom > 1)
            {
                Bottom = 1;
            }
            // The base swap runs after the reset, so Left 0.8 and Right 0.3 end as Left 0.3 and
            // Right 0.8.
            base.CorrectParams();
        }
    }

    /// <summary>
    /// Repeats the same range reset and then calls FloatRect.CorrectParams, which resets and swaps
    /// again, so the result equals FloatRect's.
    /// </summary>
    public class FloatRectExt : FloatRect
    {
        public FloatRectExt()
        {
        }

        public FloatRectExt(double left, double top, double right, double bottom)
            : base(left, top, right, bottom)
        {
        }

        public FloatRectExt(double x, double y, double width, double height, int dummy)
            : base(x, y, width, height, dummy)
        {
        }

        public FloatRectExt(FloatRectExt other)
            : base(other)
        {
        }

        public override void CorrectParams()
        {
            if (Left < 0 || Left > 1)
            {
                Left = 0;
            }

            if (Right < 0 || Right > 1)
            {
                Right = 1;
            }

            if (Top < 0 || Top > 1)
            {
                Top = 0;
            }

            if (Bottom < 0 || Bottom > 1)
            {
                Bottom = 1;
            }
            base.CorrectParams();
        }
    }

    /// <summary>
    /// Supplies double arithmetic and comparisons to Rectangle&lt;double&gt;. Greater and Lower
    /// both return false when either value is NaN.
    /// </summary>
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
}
