/*
 * Lets a dp value convert itself through Utils.DpToPixels.
 */
namespace CalleRix.Droid.Helper
{
    public static class IntExtension
    {
        public static int DpToPixels(this int dp)
        {
            return Utils.DpToPixels(dp);
        }
    }
}
