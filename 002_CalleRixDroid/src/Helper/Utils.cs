/*
 * Provides Android UI helpers: a clickable text span that forwards taps to a delegate and restyles
 * its text, and a static class of shared colors, screen metrics, transition animations, toast and
 * keyboard helpers, Picasso image loading, navigation to the full-screen image and crop screens,
 * and UI culture switching. The span uses Utils.GetColorFromHex for its underlined color. The
 * static color fields are read by SetBackgroundColorAlpha and by other classes that tint their
 * views, so changing them changes every screen that reads them.
 */
using System;
using System.Globalization;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V4.Content;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using CalleRix.Helpers;
using CalleRix.LocalizeStrings;
using CalleRix.Models;
using Com.Theartofdev.Edmodo.Cropper;
using Square.Picasso;
using Plugin.CurrentActivity;
using Xamarin.Essentials;

namespace CalleRix.Droid.Helper
{
    /// <summary>
    /// A text span that forwards taps to the Click delegate and logs any exception the delegate
    /// throws instead of propagating it.
    /// </summary>
    public class MyClickableSpan : ClickableSpan
    {
        /// <summary>
        /// This is a public field set after construction; while it is null, taps do nothing.
        /// </summary>
        public Action<View> Click;

        private bool IsUnderline;

        public MyClickableSpan(bool IsUnderline)
        {
            this.IsUnderline = IsUnderline;
        }

        public override void OnClick(View widget)
        {
            try
            {
                if (Click != null)
                {
                    Click.Invoke(widget);
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }

        public override void UpdateDrawState(TextPaint ds)
        {
            try
            {
                base.UpdateDrawState(ds);
                // The base call applies the link color and an underline. Without underlining, only
                // the underline is removed and the link color stays. With underlining, the
                // underline stays and the color becomes the red resource.
                if (!IsUnderline)
                {
                    ds.UnderlineText = false;
                }
                else
                {
                    // ContextCompat.GetColor returns a packed ARGB int, which GetColorFromHex
                    // wraps in a Color.
                    ds.Color = Utils.GetColorFromHex(ContextCompat.GetColor(Android.App.Application.Context, Resource.Color.red));
                }
            }
            catch (Exception ex)
            {
                ex.LogException();
            }
        }
    }

    public static class Utils
    {
        public static Color TopNavBackgroundColor = Color.ParseColor("#2E7D32");

        public static Color TopNavBarForegroundColor = Color.White;

        public static Color StatusbarBackgroundColor = Color.ParseColor("#1B5E20");

        /// <summary>
        /// Packed ARGB ints of the nav background color and a second color, in that order.
        /// </summary>
        public static int[] colorSchemes = { Color.ParseColor("#2E7D32"), Color.ParseColor("#F98418") };

        /// <summary>
        /// The connectivity check runs again on every read; the value is not cached.
        /// </summary>
        public static bool IsNetworkAvailable => ConnectivityHelper.Instance.IsNetworkAvailable(true);

        /// <summary>
        /// The + 0.5f rounds to the nearest pixel before truncation. For example, 10 dp at density
        /// 2.75 gives 27.5 + 0.5 = 28.0, so the result is 28.
        /// </summary>
        public static int DpToPixels(int dp)
        {
            return (int)(dp * Application.Context.Resources.DisplayMetrics.Density + 0.5f);
        }

        public static int GetSystemWidth(Android.App.Activity activity)
        {
            return activity.Resources.DisplayMetrics.WidthPixels;
        }

        public static int GetSystemHeight(Android.App.Activity activity)
        {
            return activity.Resources.DisplayMetrics.HeightPixels;
        }

        /// <summary>
        /// The alpha ranges from 0 to 255 and replaces only the alpha of TopNavBackgroundColor. For
        /// example, 128 gives a roughly half-transparent version of it.
        /// </summary>
        public static Color SetBackgroundColorAlpha(int alpha)
        {
            return Color.Argb(alpha, TopNavBackgroundColor.R, TopNavBackgroundColor.G, TopNavBackgroundColor.B);
        }

        public static Color GetColorFromHex(int color)
        {
            return new Color(color);
        }

        public static bool IsValidEmail(string email)
        {
            return Utility.IsValidEmail(email);
        }

        /// <summary>
        /// OverridePendingTransition applies to the next transition, so call these extensions right
        /// after StartActivity or Finish.
        /// </summary>
        public static void EnterAnim(this Android.App.Activity activity)
        {
            activity.OverridePendingTransition(Android.Resource.Animation.SlideInLeft, Android.Resource.Animation.FadeOut);
        }

        public static void ExitAnim(this Android.App.Activity activity)
        {
            activity.OverridePendingTransition(Android.Resource.Animation.FadeIn, Android.Resource.Animation.SlideOutRight);
        }

        public static void EnterBottomAnim(this Android.App.Activity activity)
        {
            activity.OverridePendingTransition(Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut);
        }

        /// <summary>
        /// Uses the same fade pair as EnterBottomAnim.
        /// </summary>
        public static void ExitBottomAnim(this Android.App.Activity activity)
        {
            activity.OverridePendingTransition(Android.Resource.Animation.FadeIn, Android.Resource.Animation.FadeOut);
        }

        public static void ToastMessage(Context context, string message)
        {
            Toast.MakeText(context, message, ToastLength.Short).Show();
        }

        public static void HideKeyboard(View view)
        {
            var inputMethodManager = (InputMethodManager)view.Context.GetSystemService(Context.InputMethodService);
            // The view's window token identifies the window whose soft keyboard is hidden.
            inputMethodManager.HideSoftInputFromWindow(view.WindowToken, HideSoftInputFlags.None);
        }

        public static void EditToolbar(Android.Support.V7.Widget.Toolbar toolbar, Context context)
        {
            // Only direct children of the toolbar are visited, so the font reaches the title
            // TextView but no nested text views.
            for (int i = 0; i < toolbar.ChildCount; i++)
            {
                if (toolbar.GetChildAt(i) is TextView title)
                {
                    title.SetTypeface(FontFactory.GetGothaProMedium(context), TypefaceStyle.Normal);
                }
            }
        }

        /// <summary>
        /// With an empty or null URL, the placeholder is shown, no request is made and onLoaded is
        /// not invoked. A non-null placeholder also serves as the error image. Resize happens only
        /// when both width and height are positive. The radious and borderColor values take effect
        /// only for circular images.
        /// </summary>
        public static void SetRemoteImage(this ImageView imageView, string url, bool isCircle = false, bool isCenterCrop = false, Drawable placeholder = null, int width = 0, int height = 0, int radious = 3, int borderColor = 0, Action onLoaded = null)
        {
            if (string.IsNullOrEmpty(url))
            {
                imageView.SetImageDrawable(placeholder);
                return;
            }
            var request = Picasso.With(imageView.Context).Load(url);
            if (placeholder != null)
            {
                request = request.Placeholder(placeholder).Error(placeholder);
            }
            if (width > 0 && height > 0)
            {
                request = request.Resize(width, height);
            }
            if (isCircle)
            {
                request = request.Transform(new CircleTransform(true, radious, null, borderColor));
            }
            request.Into(imageView);
            // Picasso loads asynchronously, so onLoaded runs as soon as the request has been
            // handed off, not when the image appears.
            onLoaded?.Invoke();
        }

        public static void ToFullScreen(Android.App.Activity activity, string imageUrl)
        {
            var intent = new Intent(activity, typeof(Activity.FullScreenImageViewActivity));
            // The full-screen activity receives the URL under the "photo" extra key.
            intent.PutExtra("photo", imageUrl);
            activity.StartActivity(intent);
        }

        public static string GetPathToImage(Context context, string path)
        {
            return path;
        }

        public static string GetPathToImage(Context context, Android.Net.Uri uri)
        {
            return uri.Path;
        }

        public static byte[] GetByteFromImagePath(string path)
        {
            // File.ReadAllBytes throws if the path does not exist or cannot be read.
            return System.IO.File.ReadAllBytes(path);
        }

        public static void OpenCropImageActivity(Android.App.Activity activity, Java.IO.File file)
        {
            CropImage.Activity(Android.Net.Uri.FromFile(file)).Start(activity);
        }

        public static void ChangeLannguageLocal()
        {
            // "hindi" maps to "hi", "gujarati" to "gu", and any other value, including null, to
            // "en". The culture is set on the string resources and as the default UI culture for
            // threads that have not set their own.
            var culture = new CultureInfo(Settings.SelectedLanguage == "hindi" ? "hi" : Settings.SelectedLanguage == "gujarati" ? "gu" : "en");
            LocalizationResources.Culture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
        }
    }
}
