// Stand-in for Android.Webkit, Android.Media, Android.Icu and the binding libraries CalleRix.Droid uses:
// Google Play services (SmsRetriever: does nothing), Square.Picasso (records the images asked for), MaterialRippleLayout,
// FlexboxLayout, Edmodo cropper (answers with the image unchanged), Plugin.Permissions/CurrentActivity/FirebaseAnalytics,
// Xamarin.Essentials (Geolocation from CALLERIX_LAT/CALLERIX_LON), Xamarin.RangeSlider.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Webkit
{
    /// <summary>
    /// Imitates the Android and binding-library classes the app calls with plain .NET objects that
    /// keep what they are given, so a run without a device can read it back. Settings and widget
    /// values become properties. WebView fetches pages with HttpClient and reports them through
    /// WebViewClient callbacks queued with Device.Post. MediaPlayer, Picasso, the cropper and the
    /// range slider record state or answer through the UI queue or events. Geolocation reads
    /// coordinates from environment variables.
    /// </summary>
    public class WebSettings : Java.Lang.Object
    {
        public enum LayoutAlgorithm
        {
            TextAutosizing = 3
        }

        public enum RenderPriority
        {
            High = 1
        }

        public bool JavaScriptEnabled { get; set; }
        public bool BuiltInZoomControls { get; set; }
        public bool LoadWithOverviewMode { get; set; }
        public bool UseWideViewPort { get; set; }
        public bool SupportMultipleWindows { get; private set; }
        public LayoutAlgorithm Layout { get; private set; }
        public RenderPriority Priority { get; private set; }

        public void SetLayoutAlgorithm(LayoutAlgorithm l) => Layout = l;

        public void SetRenderPriority(RenderPriority priority) => Priority = priority;

        public void SetSupportMultipleWindows(bool support) => SupportMultipleWindows = support;
    }

    public class WebViewClient : Java.Lang.Object
    {
        public WebViewClient()
        {
        }

        public virtual bool ShouldOverrideUrlLoading(WebView view, string url) => false;

        public virtual void OnPageStarted(WebView view, string url, Bitmap favicon)
        {
        }

        public virtual void OnPageFinished(WebView view, string url)
        {
        }

        public virtual void OnLoadResource(WebView view, string url)
        {
        }
    }

    public class WebChromeClient : Java.Lang.Object
    {
        public WebChromeClient()
        {
        }
    }

    /// <summary>Fetches pages over HTTP (HttpClient, redirects followed one by one) and tells its WebViewClient: OnPageStarted,
    /// ShouldOverrideUrlLoading for each redirect and link the user follows (Navigate), OnPageFinished. Nothing is rendered:
    /// Url, Title, Text, Html and Links describe the page.</summary>
    public class WebView : View
    {
        private static readonly HttpClient Http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false }) { Timeout = TimeSpan.FromSeconds(30) };
        private WebViewClient _client = new WebViewClient();
        private int _generation;

        public WebView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public WebSettings Settings { get; } = new WebSettings();

        public WebChromeClient ChromeClient { get; private set; }

        public string Url { get; private set; }

        public string Title { get; private set; }

        public string Html { get; private set; }

        /// <summary>The page's text without tags.</summary>
        public string Text => Html == null ? null : Android.Text.Html.FromHtml(Regex.Replace(Html, @"<(script|style)[^>]*>.*?</\1>", string.Empty, RegexOptions.Singleline | RegexOptions.IgnoreCase)).ToString();

        /// <summary>Links of the page: (text, absolute URL).</summary>
        public IReadOnlyList<(string Text, string Url)> Links { get; private set; } = new List<(string, string)>();

        public bool IsLoading { get; private set; }

        public void SetWebViewClient(WebViewClient client) => _client = client ?? new WebViewClient();

        public void SetWebChromeClient(WebChromeClient client) => ChromeClient = client;

        public void LoadUrl(string url)
        {
            int generation = ++_generation;
            IsLoading = true;
            Device.BeginBusy();
            Device.RunOnUi(() => Fetch(url, generation));
        }

        public void LoadData(string data, string mimeType, string encoding)
        {
            string html = encoding == "base64" ? System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(data ?? string.Empty)) : Uri.UnescapeDataString(data ?? string.Empty);
            ShowData("about:blank", html);
        }

        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            ShowData(baseUrl ?? "about:blank", data ?? string.Empty);
        }

        private void ShowData(string url, string html)
        {
            ++_generation;
            Device.RunOnUi(() =>
            {
                _client.OnPageStarted(this, url, null);
                Finish(url, html);
            });
        }

        /// <summary>The user follows a link: ShouldOverrideUrlLoading, then the page loads unless the client took it.</summary>
        public void Navigate(string url)
        {
            string absolute = Resolve(Url, url);
            if (!_client.ShouldOverrideUrlLoading(this, absolute))
            {
                LoadUrl(absolute);
            }
        }

        /// <summary>The user taps the link whose text (or URL) contains the given text.</summary>
        public bool ClickLink(string text)
        {
            var link = Links.FirstOrDefault(l => l.Text.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            if (link.Url == null)
            {
                link = Links.FirstOrDefault(l => l.Url.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0);
            }
            if (link.Url == null)
            {
                return false;
            }
            Navigate(link.Url);
            return true;
        }

        private static string Resolve(string baseUrl, string url)
        {
            if (baseUrl != null && Uri.TryCreate(baseUrl, UriKind.Absolute, out var b) && Uri.TryCreate(b, url, out var resolved))
            {
                return resolved.ToString();
            }
            return url;
        }

        private async void Fetch(string url, int generation)
        {
            try
            {
                _client.OnPageStarted(this, url, null);
                string current = url;
                for (int hop = 0; hop < 10; hop++)
                {
                    if (!Uri.TryCreate(current, UriKind.Absolute, out var uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
                    {
                        Finish(current, string.Empty);
                        return;
                    }
                    using (var response = await Http.GetAsync(uri).ConfigureAwait(false))
                    {
                        string html = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        var location = response.Headers.Location;
                        var status = (int)response.StatusCode;
                        var tcs = new TaskCompletionSource<string>();
                        Device.Post(() =>
                        {
                            try
                            {
                                if (generation != _generation)
                                {
                                    tcs.SetResult(null);
                                    return;
                                }
                                _client.OnLoadResource(this, current);
                                if (status >= 300 && status < 400 && location != null)
                                {
                                    string next = new Uri(uri, location).ToString();
                                    tcs.SetResult(_client.ShouldOverrideUrlLoading(this, next) ? null : next);
                                    return;
                                }
                                if (status >= 400)
                                {
                                    Device.Report("web page " + current + ": HTTP " + status);
                                }
                                Finish(current, html);
                                tcs.SetResult(null);
                            }
                            catch (Exception ex)
                            {
                                tcs.TrySetResult(null);
                                Device.ReportError(ex);
                            }
                        });
                        current = await tcs.Task.ConfigureAwait(false);
                        if (current == null)
                        {
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Device.Report("web page failed: " + url + ": " + ex.Message);
                Device.Post(() =>
                {
                    if (generation == _generation)
                    {
                        Finish(url, string.Empty);
                    }
                });
            }
            finally
            {
                Device.EndBusy();
            }
        }

        private void Finish(string url, string html)
        {
            Url = url;
            Html = html;
            IsLoading = false;
            var title = Regex.Match(html, "<title[^>]*>(.*?)</title>", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            Title = title.Success ? System.Net.WebUtility.HtmlDecode(title.Groups[1].Value.Trim()) : null;
            Links = Regex.Matches(html, "<a\\s[^>]*href\\s*=\\s*[\"']([^\"']*)[\"'][^>]*>(.*?)</a>", RegexOptions.Singleline | RegexOptions.IgnoreCase)
                .Cast<Match>()
                .Select(m => (System.Net.WebUtility.HtmlDecode(Regex.Replace(m.Groups[2].Value, "<[^>]*>", string.Empty).Trim()), Resolve(url, System.Net.WebUtility.HtmlDecode(m.Groups[1].Value))))
                .ToList();
            _client.OnPageFinished(this, url);
        }
    }
}

namespace Android.Media
{
    /// <summary>Plays nothing: keeps the data source and whether it is playing; Complete() ends playback as the end of
    /// the sound would.</summary>
    public class MediaPlayer : Java.Lang.Object
    {
        public MediaPlayer()
        {
        }

        public event EventHandler Completion;

        public event EventHandler Prepared;

        public string DataSource { get; private set; }

        public bool IsPlaying { get; private set; }

        public bool IsReleased { get; private set; }

        public void SetDataSource(string path) => DataSource = path;

        /// <summary>
        /// Start succeeds without Prepare or a data source here, whereas Android's MediaPlayer
        /// throws IllegalStateException unless it is in the prepared, paused or completed state.
        /// </summary>
        public void Start()
        {
            if (IsReleased)
            {
                throw new InvalidOperationException("MediaPlayer released");
            }
            IsPlaying = true;
        }

        public void Pause() => IsPlaying = false;

        public void Prepare()
        {
        }

        /// <summary>Prepared follows on the UI queue, as when the stream has loaded.</summary>
        public void PrepareAsync() => Android.Runtime.Device.Post(() => Prepared?.Invoke(this, EventArgs.Empty));

        public void Reset()
        {
            IsPlaying = false;
            DataSource = null;
        }

        public void Release()
        {
            IsPlaying = false;
            IsReleased = true;
        }

        public void Complete()
        {
            IsPlaying = false;
            Completion?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace Android.Icu.Text
{
    /// <summary>Java date patterns (dd, MM, yyyy, HH, mm, ss, a, EEE, MMM) formatted with .NET.</summary>
    public class SimpleDateFormat : Java.Lang.Object
    {
        private readonly string _pattern;

        public SimpleDateFormat(string pattern)
        {
            _pattern = pattern;
        }

        public string Format(Java.Util.Date date) => date.ToDateTime().ToString(NetPattern(_pattern), CultureInfo.InvariantCulture);

        private static string NetPattern(string pattern)
        {
            // Only E, a and S runs are rewritten; every other letter reaches .NET unchanged, so
            // letters whose meanings differ, such as z (zone name in ICU, UTC offset in .NET) or D
            // (day of year in ICU), and ICU's quoting do not format as ICU would.
            return Regex.Replace(pattern ?? string.Empty, "E+|a|S+", m => m.Value[0] == 'E' ? (m.Length >= 4 ? "dddd" : "ddd") : m.Value == "a" ? "tt" : new string('f', m.Length));
        }
    }
}

namespace Android.Icu.Util
{
    /// <summary>Placeholder: CalleRix.Droid imports Android.Icu.Util but uses nothing from it.</summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Android.Hardware.Camera2
{
    /// <summary>Placeholder: CalleRix.Droid imports Android.Hardware.Camera2 but uses nothing from it.</summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Android.Gms.Tasks
{
    public class Task : Java.Lang.Object
    {
    }
}

namespace Android.Gms.Common.Apis
{
    /// <summary>Placeholder: CalleRix.Droid imports Android.Gms.Common.Apis but uses nothing from it.</summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Android.Gms.Auth.Api.Phone
{
    /// <summary>The SMS retriever does nothing here (OTPs come from the API stand-in's log).</summary>
    public static class SmsRetriever
    {
        public static SmsRetrieverClient GetClient(Context context) => new SmsRetrieverClient();
    }

    public class SmsRetrieverClient : Java.Lang.Object
    {
        public Android.Gms.Tasks.Task StartSmsRetriever() => new Android.Gms.Tasks.Task();
    }
}

namespace Square.Picasso
{
    public interface ITransformation
    {
        string Key { get; }
        Bitmap Transform(Bitmap source);
    }

    /// <summary>Loads nothing: the image view shows "url:...".</summary>
    public class Picasso : Java.Lang.Object
    {
        private static readonly Picasso Instance = new Picasso();
        private static readonly List<string> _requests = new List<string>();

        public static Picasso With(Context context) => Instance;

        public RequestCreator Load(string path) => new RequestCreator("url:" + path);

        internal static void Record(string request)
        {
            lock (_requests)
            {
                _requests.Add(request);
            }
        }
    }

    public class RequestCreator : Java.Lang.Object
    {
        private readonly string _source;

        internal RequestCreator(string source)
        {
            _source = source;
        }

        public string PlaceholderImage { get; private set; }
        public string ErrorImage { get; private set; }
        public ITransformation Transformation { get; private set; }

        public RequestCreator Placeholder(int placeholderResId)
        {
            PlaceholderImage = Android.Graphics.Drawables.Drawable.FromResource(placeholderResId).Description;
            return this;
        }

        public RequestCreator Placeholder(Android.Graphics.Drawables.Drawable placeholder)
        {
            PlaceholderImage = placeholder?.Description;
            return this;
        }

        public RequestCreator Error(int errorResId)
        {
            ErrorImage = Android.Graphics.Drawables.Drawable.FromResource(errorResId).Description;
            return this;
        }

        public RequestCreator Error(Android.Graphics.Drawables.Drawable error)
        {
            ErrorImage = error?.Description;
            return this;
        }

        public RequestCreator Transform(ITransformation transformation)
        {
            Transformation = transformation;
            return this;
        }

        /// <summary>
        /// The size is ignored here, while Picasso scales the loaded image to the given width and
        /// height.
        /// </summary>
        public RequestCreator Resize(int targetWidth, int targetHeight) => this;

        /// <summary>
        /// Only the source string is recorded and shown; the placeholder, error image and
        /// transformation are kept but never applied, whereas Picasso shows the placeholder, then
        /// the transformed image or the error image.
        /// </summary>
        public void Into(ImageView target)
        {
            Picasso.Record(_source);
            if (target != null)
            {
                target.Image = _source;
            }
        }
    }
}

namespace Com.Balysv.Materialripple
{
    public class MaterialRippleLayout : FrameLayout
    {
        public MaterialRippleLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}

namespace Com.Google.Android.Flexbox
{
    public static class AlignContent
    {
        public const int SpaceAround = 4;
    }

    public static class AlignItems
    {
        public const int FlexStart = 0;
    }

    public static class FlexWrap
    {
        public const int Wrap = 1;
    }

    public class FlexboxLayout : ViewGroup
    {
        public const int ShowDividerMiddle = 2;

        public FlexboxLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public int AlignContent { get; set; }
        public int AlignItems { get; set; }
        public int FlexWrap { get; set; }
        public int ShowDivider { get; private set; }

        public void SetShowDivider(int dividerMode) => ShowDivider = dividerMode;
    }
}

namespace FlexboxLayoutXamarinBindingAndroid
{
    /// <summary>Placeholder: CalleRix.Droid imports FlexboxLayoutXamarinBindingAndroid but uses nothing from it.</summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Com.Theartofdev.Edmodo.Cropper
{
    /// <summary>The cropper "crops" nothing: Start answers at once with the source image as the result.</summary>
    public static class CropImage
    {
        public const int CropImageActivityRequestCode = 203;
        public const string ResultExtraKey = "CROP_IMAGE_EXTRA_RESULT";

        public static ActivityBuilder Activity(Android.Net.Uri uri) => new ActivityBuilder(uri);

        public static ActivityResult GetActivityResult(Intent data)
        {
            string uri = data?.GetStringExtra(ResultExtraKey);
            if (uri == null && data?.Data == null)
            {
                return null;
            }
            return new ActivityResult(uri != null ? Android.Net.Uri.Parse(uri) : data.Data);
        }

        public class ActivityResult : Java.Lang.Object
        {
            internal ActivityResult(Android.Net.Uri uri)
            {
                Uri = uri;
            }

            public Android.Net.Uri Uri { get; }
        }

        public class ActivityBuilder : Java.Lang.Object
        {
            private readonly Android.Net.Uri _source;

            internal ActivityBuilder(Android.Net.Uri source)
            {
                _source = source;
            }

            public void Start(Android.App.Activity activity)
            {
                var data = new Intent();
                data.PutExtra(ResultExtraKey, _source?.ToString());
                data.SetData(_source);
                Device.Post(() => activity.DispatchActivityResult(CropImageActivityRequestCode, Result.Ok, data));
            }
        }
    }
}

namespace Plugin.Permissions.Abstractions
{
    public enum Permission
    {
        Location = 4
    }
}

namespace Plugin.FirebaseAnalytics
{
    /// <summary>Placeholder: CalleRix.Droid imports Plugin.FirebaseAnalytics but calls nothing (Firebase does nothing here).</summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        Android.App.Activity Activity { get; set; }
    }

    /// <summary>The current activity is the device's top activity.</summary>
    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivity();

        private sealed class CurrentActivity : ICurrentActivity
        {
            private Android.App.Activity _set;

            public Android.App.Activity Activity
            {
                // A value set through the setter is returned only while Device.TopActivity is
                // null, unlike the plugin, where the getter returns the activity last set or
                // tracked.
                get { return Device.TopActivity ?? _set; }
                set { _set = value; }
            }
        }
    }
}

namespace Xamarin.Essentials
{
    public enum GeolocationAccuracy
    {
        Medium = 3
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
            Timestamp = DateTimeOffset.UtcNow;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Altitude { get; set; }
        public double? Accuracy { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    /// <summary>The device is where CALLERIX_LAT / CALLERIX_LON say (default: Ahmedabad, 23.0225, 72.5714).</summary>
    public enum NetworkAccess
    {
        Internet = 4
    }

    /// <summary>The device is online: it reaches the servers on this machine.</summary>
    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkAccess.Internet;
    }

    public static class Geolocation
    {
        private static Location Current()
        {
            double lat = Read("CALLERIX_LAT", 23.0225);
            double lon = Read("CALLERIX_LON", 72.5714);
            return new Location(lat, lon) { Altitude = 53, Accuracy = 10 };
        }

        private static double Read(string name, double fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out double parsed) ? parsed : fallback;
        }

        public static Task<Location> GetLocationAsync() => Task.FromResult(Current());

        /// <summary>
        /// The request's accuracy and timeout are ignored and a location is always returned, with
        /// fixed altitude and accuracy, where Xamarin.Essentials may return null or throw when
        /// permission is missing.
        /// </summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(Current());
    }
}

namespace Xamarin.RangeSlider
{
    /// <summary>A min/max range; Device code or a runner moves it with Drag, which raises DragCompleted.</summary>
    public class RangeSliderControl : View
    {
        public RangeSliderControl(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler DragCompleted;

        public Color ActiveColor { get; set; }

        private float _min;
        private float _max;

        public float GetSelectedMinValue() => _min;

        public float GetSelectedMaxValue() => _max;

        /// <summary>
        /// The notify flag is ignored and no event is raised; DragCompleted follows only from Drag.
        /// </summary>
        public void SetSelectedMinValue(float value, bool notify) => _min = value;

        public void SetSelectedMaxValue(float value, bool notify) => _max = value;

        /// <summary>The user drags the thumbs to these values.</summary>
        public void Drag(float min, float max)
        {
            _min = min;
            _max = max;
            DragCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}
