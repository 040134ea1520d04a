// Stand-in for Android.App (Mono.Android): Application, Activity with its lifecycle driven by Device, dialogs
// (Dialog, AlertDialog, ProgressDialog, DatePickerDialog) listed in Device.Dialogs while shown, manifest attributes.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    /// <summary>
    /// Imitates Android.App. Device drives each Activity through its lifecycle by the Perform
    /// methods, which run the On callbacks in order and skip any step already reached. Dialogs add
    /// themselves to Device's dialog list when shown and leave it when dismissed. AlertDialog and
    /// its subclasses build their views once, on first show, from title, message, extra content and
    /// buttons. A button click runs the subclass hook, then the handler, then Dismiss.
    /// </summary>
    public enum Result
    {
        Canceled = 0,
        Ok = -1
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public bool AllowTaskReparenting { get; set; }
        public LaunchMode LaunchMode { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public SoftInput WindowSoftInputMode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = false)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataScheme { get; set; }
        public string DataHost { get; set; }
        public string DataPathPrefix { get; set; }
    }

    public class ActivityManager : Java.Lang.Object
    {
        public class TaskDescription : Java.Lang.Object
        {
            public TaskDescription(string label, Bitmap icon, int colorPrimary)
            {
                Label = label;
                Icon = icon;
                PrimaryColor = colorPrimary;
            }

            public string Label { get; }
            public Bitmap Icon { get; }
            public int PrimaryColor { get; }
        }
    }

    /// <summary>The app. Application.Context is the one Device.Start created (or a plain one).</summary>
    public class Application : ContextWrapper
    {
        public Application()
        {
        }

        public Application(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public static Context Context
        {
            get
            {
                if (Device.Application == null)
                {
                    Device.Application = new Application();
                }
                return Device.Application;
            }
        }

        public virtual void OnCreate()
        {
        }
    }

    /// <summary>An activity: Device creates it from an intent and drives OnCreate, OnStart, OnResume, OnPause, ...</summary>
    public class Activity : ContextWrapper
    {
        private FrameLayout _content;
        private Window _window;
        private bool _created;
        private bool _started;
        private bool _resumed;
        private bool _destroyed;

        public Activity()
        {
        }

        public Intent Intent { get; set; }

        /// <summary>The title (Title property; AppCompatActivity also shows its SupportActionBar title).</summary>
        public virtual string Title { get; set; }

        public bool IsFinishing { get; internal set; }

        public bool IsDestroyed => _destroyed;

        /// <summary>True between OnResume and OnPause.</summary>
        public bool IsResumed => _resumed;

        internal Activity ResultTo { get; private set; }
        internal int RequestCode { get; private set; } = -1;
        internal Result ResultCode { get; private set; } = Result.Canceled;
        internal Intent ResultData { get; private set; }

        public ActivityManager.TaskDescription TaskDescription { get; private set; }

        /// <summary>The options menu built after the first OnResume (OnCreateOptionsMenu), or null.</summary>
        public StandInMenu OptionsMenu { get; private set; }

        /// <summary>Root of the activity's views (a FrameLayout with id android:content).</summary>
        public ViewGroup DecorView
        {
            get
            {
                if (_content == null)
                {
                    _content = new FrameLayout(this) { Id = Android.Resource.Id.Content };
                }
                return _content;
            }
        }

        public Window Window => _window ?? (_window = new Window(() => DecorView));

        public LayoutInflater LayoutInflater => new LayoutInflater(this);

        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        public virtual void SetContentView(int layoutResID)
        {
            DecorView.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, DecorView, true);
        }

        public View FindViewById(int id) => DecorView.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => DecorView.FindViewById<T>(id);

        public void RunOnUiThread(Action action) => Device.RunOnUi(action);

        /// <summary>
        /// This always returns true and changes nothing, while Android returns whether the window
        /// supports the requested feature.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures featureId) => true;

        public void SetTaskDescription(ActivityManager.TaskDescription taskDescription) => TaskDescription = taskDescription;

        /// <summary>
        /// The body is empty, so no transition is played; Android applies the given enter and exit
        /// animations to the next activity switch.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim)
        {
        }

        public override void StartActivity(Intent intent) => Device.RequestLaunch(this, intent, -1);

        public virtual void StartActivityForResult(Intent intent, int requestCode) => Device.RequestLaunch(this, intent, requestCode);

        public void SetResult(Result resultCode, Intent data)
        {
            ResultCode = resultCode;
            ResultData = data;
        }

        public virtual void Finish()
        {
            if (_destroyed)
            {
                return;
            }
            IsFinishing = true;
            Device.RequestFinish(this);
        }

        public void FinishAffinity()
        {
            IsFinishing = true;
            Device.RequestFinishAffinity(this);
        }

        /// <summary>Permissions are granted: OnRequestPermissionsResult follows on the UI queue.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // Every permission is granted without a prompt, and the result is posted to Device's
            // queue. On Android the user can refuse, so Denied results never arrive in this stub.
            var results = permissions.Select(_ => Permission.Granted).ToArray();
            Device.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        public virtual void InvalidateOptionsMenu()
        {
            Device.Post(() =>
            {
                if (!_destroyed)
                {
                    BuildOptionsMenu();
                }
            });
        }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState, PersistableBundle persistentState)
        {
            OnCreate(savedInstanceState);
        }

        protected virtual void OnPostCreate(Bundle savedInstanceState)
        {
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnRestart()
        {
        }

        protected virtual void OnResume()
        {
        }

        protected virtual void OnPause()
        {
        }

        protected virtual void OnStop()
        {
        }

        protected virtual void OnDestroy()
        {
        }

        protected virtual void OnNewIntent(Intent intent)
        {
        }

        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        public virtual void OnConfigurationChanged(Configuration newConfig)
        {
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        // ---------------------------------------------------------------- driven by Device

        internal void Attach(Intent intent, Activity resultTo, int requestCode)
        {
            Intent = intent;
            ResultTo = resultTo;
            RequestCode = requestCode;
        }

        internal virtual void DispatchToFragments(Lifecycle phase)
        {
        }

        internal void PerformCreate()
        {
            // The saved state passed here is always null, and so is the one passed to
            // OnPostCreate. Android passes the saved Bundle back when it recreates an activity.
            OnCreate(null);
            _created = true;
            DispatchToFragments(Lifecycle.Created);
            OnStart();
            _started = true;
            DispatchToFragments(Lifecycle.Started);
            OnPostCreate(null);
            PerformResume();
        }

        internal void PerformResume()
        {
            if (_resumed || _destroyed)
            {
                return;
            }
            OnResume();
            _resumed = true;
            DispatchToFragments(Lifecycle.Resumed);
            if (OptionsMenu == null)
            {
                BuildOptionsMenu();
            }
        }

        internal void PerformRestart()
        {
            if (!_started && _created && !_destroyed)
            {
                OnRestart();
                OnStart();
                _started = true;
                DispatchToFragments(Lifecycle.Started);
            }
            PerformResume();
        }

        internal void PerformPause()
        {
            if (!_resumed)
            {
                return;
            }
            DispatchToFragments(Lifecycle.Paused);
            _resumed = false;
            OnPause();
        }

        internal void PerformStop()
        {
            PerformPause();
            if (!_started)
            {
                return;
            }
            DispatchToFragments(Lifecycle.Stopped);
            _started = false;
            OnStop();
        }

        internal void PerformDestroy()
        {
            PerformStop();
            if (_destroyed)
            {
                return;
            }
            DispatchToFragments(Lifecycle.Destroyed);
            _destroyed = true;
            OnDestroy();
        }

        internal void DispatchActivityResult(int requestCode, Result resultCode, Intent data)
        {
            OnActivityResult(requestCode, resultCode, data);
        }

        internal void DispatchNewIntent(Intent intent) => OnNewIntent(intent);

        internal virtual bool DispatchOptionsItemSelected(IMenuItem item) => OnOptionsItemSelected(item);

        private void BuildOptionsMenu()
        {
            var menu = new StandInMenu();
            if (OnCreateOptionsMenu(menu))
            {
                OnPrepareOptionsMenu(menu);
            }
            OptionsMenu = menu;
        }
    }

    internal enum Lifecycle
    {
        Created,
        Started,
        Resumed,
        Paused,
        Stopped,
        Destroyed
    }

    /// <summary>A dialog window: its content is what the user sees while it is the top dialog (Device.TopDialog).</summary>
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        private readonly FrameLayout _decor;
        private bool _created;

        public Dialog(Context context)
            : this(context, 0)
        {
        }

        public Dialog(Context context, int themeResId)
        {
            Context = context;
            ThemeResId = themeResId;
            // When the context is not an Activity, the owner falls back to Device.TopActivity;
            // Android leaves the owner unset in that case.
            OwnerActivity = context as Activity ?? Device.TopActivity;
            _decor = new FrameLayout(context);
            Window = new Window(() => _decor);
        }

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;
        public event EventHandler ShowEvent;

        public Context Context { get; }
        public int ThemeResId { get; }
        public Activity OwnerActivity { get; set; }
        public Window Window { get; }
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;

        /// <summary>Title shown on top (AlertDialog, ProgressDialog), for screen dumps.</summary>
        public string Title { get; protected set; }

        /// <summary>The dialog's root view (content set with SetContentView).</summary>
        public ViewGroup DecorView => _decor;

        internal Action OnDismissed;

        public void SetTitle(string title) => Title = title;

        public void SetContentView(View view)
        {
            _decor.RemoveAllViews();
            _decor.AddView(view);
        }

        public View FindViewById(int id) => _decor.FindViewById(id);

        public void SetCancelable(bool flag) => Cancelable = flag;

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual void Show()
        {
            if (!Device.IsUiThread)
            {
                Device.Post(Show);
                return;
            }
            if (IsShowing)
            {
                return;
            }
            if (!_created)
            {
                _created = true;
                OnCreate(null);
            }
            IsShowing = true;
            Device.AddDialog(this);
            ShowEvent?.Invoke(this, EventArgs.Empty);
        }

        public virtual void Dismiss()
        {
            if (!Device.IsUiThread)
            {
                Device.Post(Dismiss);
                return;
            }
            if (!IsShowing && !Device.Dialogs.Contains(this))
            {
                return;
            }
            IsShowing = false;
            Device.RemoveDialog(this);
            DismissEvent?.Invoke(this, EventArgs.Empty);
            OnDismissed?.Invoke();
        }

        public void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        public override string ToString() => GetType().Name + (Title == null ? string.Empty : " \"" + Title + "\"");
    }

    /// <summary>Title, message and up to three buttons (ids android:button1/2/3).</summary>
    public class AlertDialog : Dialog
    {
        private readonly Dictionary<int, (string Text, EventHandler<DialogClickEventArgs> Handler)> _buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();
        private bool _built;

        protected AlertDialog(Context context)
            : base(context)
        {
        }

        protected AlertDialog(Context context, int themeResId)
            : base(context, themeResId)
        {
        }

        public string Message { get; private set; }

        public void SetMessage(string message)
        {
            Message = message;
            if (FindViewById(Android.Resource.Id.Message) is TextView text)
            {
                text.Text = message;
            }
        }

        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => _buttons[whichButton] = (text, handler);

        public Button GetButton(int whichButton) => FindViewById(ButtonId(whichButton)) as Button;

        private static int ButtonId(int which) => which == -1 ? Android.Resource.Id.Button1 : which == -2 ? Android.Resource.Id.Button2 : Android.Resource.Id.Button3;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            BuildContent();
        }

        internal void BuildContent()
        {
            if (_built)
            {
                return;
            }
            _built = true;
            var root = new LinearLayout(Context) { Orientation = Orientation.Vertical };
            if (Title != null)
            {
                root.AddView(new TextView(Context) { Id = Android.Resource.Id.Title, Text = Title });
            }
            if (Message != null)
            {
                root.AddView(new TextView(Context) { Id = Android.Resource.Id.Message, Text = Message });
            }
            AddExtraContent(root);
            foreach (var which in new[] { -1, -2, -3 })
            {
                if (!_buttons.TryGetValue(which, out var button))
                {
                    continue;
                }
                var view = new Button(Context) { Id = ButtonId(which), Text = button.Text };
                int whichCopy = which;
                view.Click += (sender, e) =>
                {
                    OnButton(whichCopy);
                    button.Handler?.Invoke(this, new DialogClickEventArgs(whichCopy));
                    Dismiss();
                };
                root.AddView(view);
            }
            SetContentView(root);
        }

        internal virtual void AddExtraContent(LinearLayout root)
        {
        }

        internal virtual void OnButton(int which)
        {
        }

        public class Builder : Java.Lang.Object
        {
            private readonly Context _context;
            private readonly int _theme;
            private string _title;
            private string _message;
            private bool _cancelable = true;
            private readonly Dictionary<int, (string, EventHandler<DialogClickEventArgs>)> _buttons = new Dictionary<int, (string, EventHandler<DialogClickEventArgs>)>();

            public Builder(Context context)
                : this(context, 0)
            {
            }

            public Builder(Context context, int themeResId)
            {
                _context = context;
                _theme = themeResId;
            }

            public Builder SetTitle(string title)
            {
                _title = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                _message = message;
                return this;
            }

            public Builder SetCancelable(bool cancelable)
            {
                _cancelable = cancelable;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _buttons[-1] = (text, handler);
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                _buttons[-2] = (text, handler);
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context, _theme);
                dialog.SetTitle(_title);
                dialog.Message = _message;
                dialog.SetCancelable(_cancelable);
                foreach (var pair in _buttons)
                {
                    dialog._buttons[pair.Key] = pair.Value;
                }
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }

    /// <summary>A waiting indicator with a message.</summary>
    public class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context)
            : base(context)
        {
        }

        public static ProgressDialog Show(Context context, string title, string message)
        {
            var dialog = new ProgressDialog(context);
            dialog.SetTitle(title);
            dialog.SetMessage(message);
            dialog.Show();
            return dialog;
        }

        internal override void AddExtraContent(LinearLayout root)
        {
            root.AddView(new ProgressBar(Context));
        }
    }

    /// <summary>A date picker with OK (android:button1, calls OnDateSet) and Cancel (android:button2).</summary>
    public class DatePickerDialog : AlertDialog
    {
        private readonly IOnDateSetListener _listener;

        public interface IOnDateSetListener
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }

        public DatePickerDialog(Context context, int themeResId, IOnDateSetListener listener, int year, int month, int dayOfMonth)
            : base(context, themeResId)
        {
            _listener = listener;
            DatePicker = new DatePicker(context);
            DatePicker.UpdateDate(year, month, dayOfMonth);
            SetButton(-1, "OK", null);
            SetButton(-2, "Cancel", null);
        }

        public DatePicker DatePicker { get; }

        internal override void AddExtraContent(LinearLayout root)
        {
            root.AddView(DatePicker);
        }

        internal override void OnButton(int which)
        {
            if (which == -1)
            {
                _listener?.OnDateSet(DatePicker, DatePicker.Year, DatePicker.Month, DatePicker.DayOfMonth);
            }
        }

        /// <summary>The user picks a date (month 0-based) and presses OK.</summary>
        public void PickDate(int year, int month, int dayOfMonth)
        {
            DatePicker.UpdateDate(year, month, dayOfMonth);
            BuildContent();
            GetButton(-1)?.PerformClick();
        }
    }
}
