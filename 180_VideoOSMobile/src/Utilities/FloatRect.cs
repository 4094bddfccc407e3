/*
 * Holds a mutable rectangle as four double edge coordinates, with X, Y, Width and Height derived
 * from those edges. A subclass forces each edge into the unit range 0..1 and reorders the edges so
 * that Left ≤ Right and Top ≤ Bottom. The Width and Height setters move only the far edge, so Left
 * and Top must be set before Width and Height.
 */
namespace VideoOS.Mobile.Utilities
{
   public class FloatRect
   {
      public double Left {get; set;}
      public double Top {get; set;}
      public double Right {get; set;}
      public double Bottom {get; set;}

      public double X { get { return Left; } set { Left = value; } }
      public double Y { get { return Top; } set { Top = value; } }

      /// <summary>
      /// Width is derived from the edges, and setting it moves only Right. For example, Left 0.2
      /// and Width 0.5 gives Right 0.7. Nothing in the base class stops Right from being below
      /// Left, which gives a negative width.
      /// </summary>
      public double Width { get { return Right - Left; }   set { Right = Left + value; } }
      public double Height { get { return Bottom - Top; } set { Bottom = Top + value; } }

      public FloatRect() 
      {
         Left = Top = Right = Bottom = 0;
      }

      public FloatRect(double left, double top, double right, double bottom) 
      { 
         Left = left; Right = right; 
         Top = top; Bottom = bottom; 
      }

      /// <summary>
      /// The int parameter only separates this overload from the four-edge one and its value is
      /// never read. Left and Top are assigned first because the Width and Height setters read
      /// them.
      /// </summary>
      public FloatRect(double x, double y, double width, double height, int dummy)
      {
         Left = x;
         Top = y;
         Width = width;
         Height = height;
      }

      public FloatRect(FloatRect other) 
      { 
         Left = other.Left; Right = other.Right; 
         Top = other.Top; Bottom = other.Bottom; 
      }

      /// <summary>
      /// Both edges shift by the same offset, so Width is preserved. MoveY does the same for Top
      /// and Bottom.
      /// </summary>
      public void MoveX(double offset)
      {
         Left += offset;
         Right += offset;
      }
      public void MoveY(double offset)
      {
         Top += offset;
         Bottom += offset;
      }
   }

   public class FloatRectExt : FloatRect
   {
      /// <summary>
      /// Default constructor
      /// </summary>
      public FloatRectExt() : base() 
      {
      }

      public FloatRectExt(double left, double top, double right, double bottom) : base(left, top, right, bottom) 
      {
         CheckCorrectParams();
      }

      public FloatRectExt(double x, double y, double width, double height, int dummy) : base(x, y, width, height, dummy)
      {
         CheckCorrectParams();
      }

      public FloatRectExt(FloatRect other) : base(other) 
      {
         CheckCorrectParams();        
      }


      /// <summary>
      /// Each edge outside [0,1] is reset on its own to the matching edge of the full unit
      /// rectangle, and the edges are then swapped if they are inverted. For example, Left 1.5 and
      /// Right 0.4 becomes 0.0..0.4, and Left 0.8 with Right 0.3 becomes 0.3..0.8.
      /// </summary>
      public void CheckCorrectParams()
      {
         if (Left < 0.0 || Left > 1.0)
            Left = 0.0;

         if (Right < 0.0 || Right > 1.0)
            Right = 1.0;

         if (Top < 0.0 || Top > 1.0)
            Top = 0.0;

         if (Bottom < 0.0 || Bottom > 1.0)
            Bottom = 1.0;

         // The swap runs after clamping, so both compared values are already within 0..1.
         if (Left > Right)
         {
            double temp = Left;
            Left = Right;
            Right = temp;
         }

         if (Top > Bottom)
         {
            double temp = Top;
            Top = Bottom;
            Bottom = temp;
         }
      }
   }
}
