/*
 * Extension methods on Context that pass it to FontFactory to get the app's regular and medium
 * typefaces.
 */
using Android.Content;
using Android.Graphics;

namespace CalleRix.Droid.Helper
{
    public static class FontFactoryExtension
    {
        public static Typeface GetGothaProRegular(this Context context)
        {
            return FontFactory.GetGothaProRegular(context);
        }

        public static Typeface GetGothaProMedium(this Context context)
        {
            return FontFactory.GetGothaProMedium(context);
        }
    }
}
