/*
 * Builds GradientDrawable backgrounds with a fill, corner rounding and a border. One overload uses
 * a single radius for all corners and can make an oval; the other takes a separate radius for each
 * corner.
 */
using Android.Graphics;
using Android.Graphics.Drawables;

namespace CalleRix.Droid.Helper
{
    public static class DrawableUtils
    {
        public static GradientDrawable CustomDrawable(Color color, int radius, int strokeWidth = 0, int strokeColor = 0, bool isOval = false)
        {
            var drawable = new GradientDrawable();
            drawable.SetShape(isOval ? ShapeType.Oval : ShapeType.Rectangle);
            drawable.SetColor(color);
            drawable.SetCornerRadius(radius);
            drawable.SetStroke(strokeWidth, new Color(strokeColor));
            return drawable;
        }

        public static GradientDrawable CustomDrawable(Color color, int topLeft, int topRight, int bottomRight, int bottomLeft, int strokeWidth, int strokeColor)
        {
            var drawable = new GradientDrawable();
            drawable.SetColor(color);
            // SetCornerRadii takes an x and a y radius per corner, in the order top-left,
            // top-right, bottom-right, bottom-left, so each value is given twice to make circular
            // corners.
            drawable.SetCornerRadii(new float[] { topLeft, topLeft, topRight, topRight, bottomRight, bottomRight, bottomLeft, bottomLeft });
            drawable.SetStroke(strokeWidth, new Color(strokeColor));
            return drawable;
        }
    }
}
