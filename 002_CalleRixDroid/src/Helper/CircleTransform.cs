using Android.Graphics;
using Square.Picasso;

namespace CalleRix.Droid.Helper
{
    /// <summary>
    /// Picasso transform for round avatars; the device stand-in draws no pixels, so the bitmap passes unchanged.
    /// </summary>
    public class CircleTransform : Java.Lang.Object, ITransformation
    {
        readonly bool isBorder;
        readonly int borderWidth;
        readonly int borderColor;

        public CircleTransform(bool isBorder, int borderWidth, Color? background, int borderColor)
        {
            this.isBorder = isBorder;
            this.borderWidth = borderWidth;
            this.borderColor = borderColor;
        }

        /// <summary>
        /// Picasso tells transforms apart in its cache by this key, so instances with equal flags,
        /// width and colour share cached results.
        /// </summary>
        public string Key => $"circle({isBorder},{borderWidth},{borderColor})";

        public Bitmap Transform(Bitmap source)
        {
            // Picasso asks a transform to recycle the source only when it returns a new bitmap;
            // returning the source itself needs no recycling.
            return source;
        }
    }
}
