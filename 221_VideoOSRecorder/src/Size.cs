/*
 * Mutable width and height pair used for mask and grid dimensions.
 */
namespace VideoOS.Recorder
{
    public sealed class Size
    {
        public int Width;
        public int Height;

        public Size(int width, int height)
        {
            Width = width;
            Height = height;
        }
    }
}
