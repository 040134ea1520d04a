/*
 * Holds two string constants naming pick actions: one multiple, one single.
 */
namespace CalleRix.Droid.Activity.Setting
{
    public static class ActionGallery
    {
        public const string ACTION_MULTIPLE_PICK = "welriria.ACTION_MULTIPLE_PICK";
        public const string ACTION_PICK = "welriria.ACTION_PICK";
    }
}
