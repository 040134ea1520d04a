using Android.Content;
using Android.Util;
using Android.Widget;

namespace CalleRix.Droid.Helper
{
    /// <summary>
    /// The full-screen image of the image pager; pinch zoom needs a touch screen, which the device stand-in has not.
    /// </summary>
    public class TouchImageView : ImageView
    {
        public TouchImageView(Context context) : base(context)
        {
        }

        /// <summary>
        /// The attribute constructor is what layout inflation calls, so the view can be declared in
        /// XML.
        /// </summary>
        public TouchImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }
    }
}
