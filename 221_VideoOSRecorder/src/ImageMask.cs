/*
 * Pairs a mask string, read row by row, with its grid width and height.
 */
namespace VideoOS.Recorder
{
    sealed class ImageMask
    {
        public string Mask;
        public Size Size;

        public ImageMask(string mask, int width, int height)
        {
            Mask = mask;
            Size = new Size(width, height);
        }
    }
}
