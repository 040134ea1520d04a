// Stand-in for Android.Content, Android.Content.PM, Android.OS, Android.Net, Android.Provider and Android.Manifest
// (Mono.Android): contexts, intents and bundles that keep their extras, the package manager, handlers on the UI queue.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        NoHistory = 0x40000000,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        ReorderToFront = 0x00020000,
        ClearTask = 0x00008000
    }

    /// <summary>Base of everything that has resources and starts activities.</summary>
    public abstract class Context : Java.Lang.Object
    {
        public const string ClipboardService = "clipboard";
        public const string LayoutInflaterService = "layout_inflater";
        public const string InputMethodService = "input_method";

        protected Context()
        {
        }

        protected Context(IntPtr handle, JniHandleOwnership transfer)
        {
        }

        public virtual Resources Resources
        {
            get { return Resources.Instance; }
        }

        public virtual AssetManager Assets
        {
            get { return AssetManager.Instance; }
        }

        public virtual PackageManager PackageManager
        {
            get { return PackageManager.Instance; }
        }

        public virtual string PackageName
        {
            get { return Device.PackageName; }
        }

        public string GetString(int resId) => Resources.GetString(resId);

        public virtual Java.Lang.Object GetSystemService(string name)
        {
            switch (name)
            {
                case LayoutInflaterService: return new Android.Views.LayoutInflater(this);
                case ClipboardService: return ClipboardManager.Instance;
                case InputMethodService: return Android.Views.InputMethods.InputMethodManager.Instance;
                default:
                    Device.Report("system service not in the stand-in: " + name);
                    return null;
            }
        }

        public virtual void StartActivity(Intent intent)
        {
            Device.RequestLaunch(this, intent, -1);
        }

        /// <summary>Every permission is granted on the stand-in device.</summary>
        public virtual Permission CheckSelfPermission(string permission) => Permission.Granted;

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            BroadcastReceiver.Register(this, receiver, filter);
            return null;
        }
    }

    public class ContextWrapper : Context
    {
        public ContextWrapper()
        {
        }

        public ContextWrapper(IntPtr handle, JniHandleOwnership transfer)
            : base(handle, transfer)
        {
        }
    }

    /// <summary>An intent: the activity type (new Intent(context, typeof(X))) or an action for an outside app, and extras.</summary>
    public class Intent : Java.Lang.Object, IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraAllowMultiple = "android.intent.extra.ALLOW_MULTIPLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        private readonly Bundle _extras = new Bundle();
        private readonly List<string> _categories = new List<string>();

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        /// <summary>
        /// The context argument is ignored in this stub, whereas Android takes the target's package
        /// from it.
        /// </summary>
        public Intent(Context packageContext, System.Type type)
        {
            ComponentType = type;
        }

        public Intent(Intent other)
        {
            // A null source gives an empty intent in this stub, whereas Android throws a
            // NullPointerException.
            if (other == null)
            {
                return;
            }
            ComponentType = other.ComponentType;
            Action = other.Action;
            Data = other.Data;
            Type = other.Type;
            Package = other.Package;
            Flags = other.Flags;
            _categories.AddRange(other._categories);
            _extras.PutAll(other._extras);
        }

        /// <summary>The activity class this intent starts; null for an intent to an outside app.</summary>
        public System.Type ComponentType { get; private set; }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public string Package { get; set; }
        public ActivityFlags Flags { get; set; }

        public Intent SetClassType(System.Type type)
        {
            ComponentType = type;
            return this;
        }

        public Intent SetAction(string action)
        {
            Action = action;
            return this;
        }

        public Intent SetData(Android.Net.Uri data)
        {
            Data = data;
            return this;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        public Intent SetPackage(string packageName)
        {
            Package = packageName;
            return this;
        }

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        public Intent SetFlags(ActivityFlags flags)
        {
            Flags = flags;
            return this;
        }

        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, double value) => Put(name, value);
        public Intent PutExtra(string name, string[] value) => Put(name, value);
        public Intent PutExtra(string name, IParcelable value) => Put(name, value);

        private Intent Put(string name, object value)
        {
            _extras.Set(name, value);
            return this;
        }

        public string GetStringExtra(string name) => _extras.Get(name) as string;
        public int GetIntExtra(string name, int defaultValue) => _extras.Get(name) is int v ? v : defaultValue;
        public bool GetBooleanExtra(string name, bool defaultValue) => _extras.Get(name) is bool v ? v : defaultValue;
        public double GetDoubleExtra(string name, double defaultValue) => _extras.Get(name) is double v ? v : defaultValue;
        public IParcelable GetParcelableExtra(string name) => _extras.Get(name) as IParcelable;
        /// <summary>An outside-app chooser around the target intent (recorded by the device when started).</summary>
        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }

        public override string ToString()
        {
            var parts = new List<string>();
            if (ComponentType != null)
            {
                parts.Add("cmp=" + ComponentType.FullName);
            }
            if (Action != null)
            {
                parts.Add("act=" + Action);
            }
            if (Data != null)
            {
                parts.Add("dat=" + Data);
            }
            if (Type != null)
            {
                parts.Add("typ=" + Type);
            }
            if (Package != null)
            {
                parts.Add("pkg=" + Package);
            }
            if (_extras.Size() > 0)
            {
                parts.Add("extras=" + _extras);
            }
            return "Intent { " + string.Join(" ", parts) + " }";
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> _actions = new List<string>();

        public IntentFilter(string action)
        {
            _actions.Add(action);
        }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        private static readonly List<(Context Context, BroadcastReceiver Receiver, IntentFilter Filter)> _registered = new List<(Context, BroadcastReceiver, IntentFilter)>();

        public abstract void OnReceive(Context context, Intent intent);

        /// <summary>
        /// Registration only records the context, receiver and filter; nothing in this stub
        /// delivers intents to OnReceive, while Android calls it for each matching broadcast.
        /// </summary>
        internal static void Register(Context context, BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (_registered)
            {
                _registered.Add((context, receiver, filter));
            }
        }
    }

    public class ClipData : Java.Lang.Object
    {
        private ClipData(string label, string text)
        {
            Label = label;
            Text = text;
        }

        public string Label { get; }
        public string Text { get; }

        public static ClipData NewPlainText(string label, string text) => new ClipData(label, text);

        public override string ToString() => Text;
    }

    /// <summary>The device's one clipboard.</summary>
    public class ClipboardManager : Java.Lang.Object
    {
        internal static readonly ClipboardManager Instance = new ClipboardManager();

        public ClipData PrimaryClip { get; set; }
    }

    public interface IDialogInterface
    {
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }
}

namespace Android.Content.PM
{
    public enum Permission
    {
        Granted = 0
    }

    public enum ScreenOrientation
    {
        Portrait = 1
    }

    public enum LaunchMode
    {
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }

    [Flags]
    public enum PackageInfoFlags
    {
        Signatures = 64,
        MetaData = 128
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public Signature[] Signatures { get; set; }
    }

    /// <summary>A signing certificate; ToCharsString gives its bytes in hex.</summary>
    public class Signature : Java.Lang.Object
    {
        private readonly byte[] _certificate;

        public Signature(byte[] certificate)
        {
            _certificate = certificate;
        }

        public string ToCharsString() => string.Concat(_certificate.Select(b => b.ToString("x2")));
    }

    /// <summary>Knows the app itself and the packages in Device.InstalledPackages.</summary>
    public class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }

        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName == Device.PackageName || Device.InstalledPackages.Contains(packageName))
            {
                return new PackageInfo { PackageName = packageName, Signatures = flags.HasFlag(PackageInfoFlags.Signatures) ? new[] { new Signature(Device.SigningCertificate) } : null };
            }
            throw new NameNotFoundException(packageName);
        }
    }
}

namespace Android.OS
{
    public interface IParcelable
    {
    }

    public enum BuildVersionCodes
    {
        M = 23,
        P = 28
    }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Fixed at API level 28 in this stub, unlike Android, which reports the level of the
            /// running device.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.P;
        }
    }

    /// <summary>Key/value store of an activity's or fragment's arguments and of intent extras.</summary>
    public class Bundle : Java.Lang.Object, IParcelable
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle()
        {
        }

        public int Size() => _values.Count;

        public bool ContainsKey(string key) => key != null && _values.ContainsKey(key);

        public void PutAll(Bundle bundle)
        {
            if (bundle == null)
            {
                return;
            }
            foreach (var pair in bundle._values)
            {
                _values[pair.Key] = pair.Value;
            }
        }

        /// <summary>The raw value of a key (for screen dumps and runners).</summary>
        public object Get(string key) => key != null && _values.TryGetValue(key, out var value) ? value : null;

        internal void Set(string key, object value) => _values[key] = value;

        public void PutString(string key, string value) => _values[key] = value;
        public void PutInt(string key, int value) => _values[key] = value;
        public string GetString(string key) => Get(key) as string;
        public int GetInt(string key) => GetInt(key, 0);
        public int GetInt(string key, int defaultValue) => Get(key) is int v ? v : defaultValue;
        public override string ToString()
        {
            return "{" + string.Join(", ", _values.Select(p => p.Key + "=" + (p.Value is string[] a ? "[" + string.Join(",", a) + "]" : Convert.ToString(p.Value, CultureInfo.InvariantCulture)))) + "}";
        }
    }

    public sealed class PersistableBundle : Java.Lang.Object
    {
    }

    /// <summary>Posts work to the UI queue (Device.Looper).</summary>
    public class Handler : Java.Lang.Object
    {
        public Handler()
        {
        }

        public bool PostDelayed(Action action, long delayMillis)
        {
            Device.Looper.PostDelayed(action, delayMillis, this);
            // Always true in this stub; Android returns false when the looper is quitting.
            return true;
        }
    }

    public static class Environment
    {
        /// <summary>Device.ExternalStorageDirectory (a temp folder unless the runner sets one).</summary>
        public static Java.IO.File ExternalStorageDirectory
        {
            get
            {
                // This stub creates the folder on each read, whereas Android only returns the
                // path.
                System.IO.Directory.CreateDirectory(Device.ExternalStorageDirectory);
                return new Java.IO.File(Device.ExternalStorageDirectory);
            }
        }
    }

    /// <summary>Policies are accepted and have no effect.</summary>
    public sealed class StrictMode : Java.Lang.Object
    {
        public static void SetVmPolicy(VmPolicy policy)
        {
        }

        public sealed class VmPolicy : Java.Lang.Object
        {
            public sealed class Builder : Java.Lang.Object
            {
                public Builder()
                {
                }

                public VmPolicy Build() => new VmPolicy();
            }
        }
    }
}

namespace Android.Net
{
    /// <summary>A URI (file, content, http, mailto, tel, market...).</summary>
    public class Uri : Java.Lang.Object, IParcelable
    {
        private readonly string _text;

        private Uri(string text)
        {
            // A null string gives an empty URI in this stub, whereas Android's Uri.parse throws on
            // null.
            _text = text ?? string.Empty;
        }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);

        /// <summary>The path part ("file:///x/y.jpg" gives "/x/y.jpg").</summary>
        public string Path
        {
            get
            {
                if (System.Uri.TryCreate(_text, UriKind.Absolute, out var uri))
                {
                    return uri.IsFile ? uri.LocalPath : System.Uri.UnescapeDataString(uri.AbsolutePath);
                }
                return _text;
            }
        }

        public override string ToString() => _text;

        public override bool Equals(object obj) => obj is Uri other && other._text == _text;

        public override int GetHashCode() => _text.GetHashCode();
    }
}

namespace Android.Provider
{
    public static class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }

    public static class Settings
    {
        public const string ActionLocationSourceSettings = "android.settings.LOCATION_SOURCE_SETTINGS";
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string AccessCoarseLocation = "android.permission.ACCESS_COARSE_LOCATION";
            public const string AccessFineLocation = "android.permission.ACCESS_FINE_LOCATION";
            public const string Camera = "android.permission.CAMERA";
            public const string ReadExternalStorage = "android.permission.READ_EXTERNAL_STORAGE";
            public const string WriteExternalStorage = "android.permission.WRITE_EXTERNAL_STORAGE";
        }
    }
}
