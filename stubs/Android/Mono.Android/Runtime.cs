// Stand-in for Android.Runtime (Mono.Android) and for the Android device itself: the UI thread (UiLooper)
// and the public Device class through which a runner or a test starts the app, reads the screen and acts on it.
//
// Public entry points (namespace Android.Runtime, class Device):
//   RegisterResources(typeof(CalleRix.Droid.Resource), dir)  the app's generated Resource class and its Resources/ folder
//       (layout/, menu/, values/); Start does it with AppContext.BaseDirectory/Resources when not done before.
//   Install()                       makes the calling thread the UI thread (single-threaded SynchronizationContext).
//   Start(appAssembly, intent)      creates the [Application] class (OnCreate), then the [Activity(MainLauncher = true)] one.
//   StartActivity(type, intent)     starts any activity on top.
//   RunPending() / Pump(ms) / PumpUntilIdle(maxMs)   run the UI queue (posts, Handler.PostDelayed, async continuations).
//   TopActivity, Dialogs, TopDialog, TakeToasts(), OutsideIntents,
//   PendingOutsideRequest, AppClosed, Messages (reports: unknown tags, missing layouts, refused actions), Errors.
//   Walk(view), Rows(list), IsShown(view), IdName(id) (framework ids as "android:home"), IdOf(name), Find(idName).
//   User actions (false when the view is hidden, disabled or not in the top window): Tap(view), Type(view, text),
//   SetChecked(view, bool), PickItem(list, pos[, childIdName]), SelectPage(pager, pos), ScrollToEnd(list), Refresh(view),
//   Menu(idName), Up(), Back(), PickFile(path) / AnswerOutside(result, data) (camera, gallery).
// Everything else is the Mono.Android API surface that CalleRix.Droid calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Views;
using Android.Widget;

namespace Android.Runtime
{
    public enum JniHandleOwnership
    {
        DoNotTransfer = 0
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    /// <summary>The UI thread's queue: a single-threaded SynchronizationContext that the runner pumps.</summary>
    public sealed class UiLooper : SynchronizationContext
    {
        private readonly object _lock = new object();
        private readonly List<Item> _items = new List<Item>();
        private long _sequence;
        private int _operations;

        private sealed class Item
        {
            public long Due;
            public long Sequence;
            public SendOrPostCallback Callback;
            public object State;
            public object Token;
        }

        internal UiLooper(Thread thread)
        {
            Thread = thread;
        }

        public Thread Thread { get; internal set; }

        public bool IsCurrentThread
        {
            get { return Thread.CurrentThread == Thread; }
        }

        /// <summary>async void methods started on the UI thread and not yet finished.</summary>
        public int OutstandingOperations
        {
            get { return Volatile.Read(ref _operations); }
        }

        public override SynchronizationContext CreateCopy() => this;

        public override void OperationStarted() => Interlocked.Increment(ref _operations);

        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);

        public override void Post(SendOrPostCallback d, object state) => Enqueue(d, state, 0, null);

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsCurrentThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                Enqueue(s =>
                {
                    try
                    {
                        d(s);
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        done.Set();
                    }
                }, state, 0, null);
                done.Wait();
                if (error != null)
                {
                    throw new TargetInvocationException(error);
                }
            }
        }

        public void Post(Action action) => Enqueue(_ => action(), null, 0, null);

        public void PostDelayed(Action action, long delayMillis, object token = null) => Enqueue(_ => action(), null, Math.Max(0, delayMillis), token);

        private void Enqueue(SendOrPostCallback d, object state, long delayMillis, object token)
        {
            lock (_lock)
            {
                _items.Add(new Item { Due = Now() + delayMillis, Sequence = _sequence++, Callback = d, State = state, Token = token });
                Monitor.PulseAll(_lock);
            }
        }

        private static long Now() => Environment.TickCount64;

        private Item TakeDue()
        {
            lock (_lock)
            {
                long now = Now();
                Item best = null;
                foreach (var item in _items)
                {
                    if (item.Due <= now && (best == null || item.Due < best.Due || (item.Due == best.Due && item.Sequence < best.Sequence)))
                    {
                        best = item;
                    }
                }
                if (best != null)
                {
                    _items.Remove(best);
                }
                return best;
            }
        }

        /// <summary>The earliest due time; skipHandlerTimers leaves out Handler.PostDelayed callbacks not yet due (the user
        /// does not wait for them, e.g. the two seconds in which a second back exits).</summary>
        private long NextDue(bool skipHandlerTimers = false)
        {
            lock (_lock)
            {
                var items = skipHandlerTimers ? _items.Where(i => !(i.Token is Android.OS.Handler) || i.Due <= Now()).ToList() : _items;
                return items.Count == 0 ? long.MaxValue : items.Min(i => i.Due);
            }
        }

        private void Run(Item item)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(this);
            try
            {
                item.Callback(item.State);
            }
            catch (Exception ex)
            {
                Device.ReportError(ex);
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>Runs every callback that is due now (and those they post), without waiting. Returns how many ran.</summary>
        public int RunPending()
        {
            int count = 0;
            Item item;
            while ((item = TakeDue()) != null)
            {
                Run(item);
                count++;
            }
            return count;
        }

        /// <summary>Runs the queue for the given wall-clock time.</summary>
        public void Pump(int milliseconds)
        {
            long deadline = Now() + Math.Max(0, milliseconds);
            while (true)
            {
                RunPending();
                long now = Now();
                if (now >= deadline)
                {
                    return;
                }
                WaitFor(Math.Min(deadline, NextDue()) - now);
            }
        }

        /// <summary>
        /// Runs the queue until it is idle: nothing due, no async void method of the UI thread still running, no delayed
        /// callback due before the deadline, and nothing new for settleMs. Returns false when maxMilliseconds passed first.
        /// </summary>
        public bool PumpUntilIdle(int maxMilliseconds = 10000, int settleMs = 30)
        {
            long deadline = Now() + Math.Max(0, maxMilliseconds);
            long quietSince = Now();
            while (true)
            {
                if (RunPending() > 0)
                {
                    quietSince = Now();
                }
                long now = Now();
                long next = NextDue(true);
                bool busy = OutstandingOperations > 0 || Device.BusyCount > 0 || next <= deadline;
                if (!busy && now - quietSince >= settleMs)
                {
                    return true;
                }
                if (now >= deadline)
                {
                    return false;
                }
                long wait = busy ? Math.Min(next, deadline) - now : settleMs - (now - quietSince);
                WaitFor(Math.Max(1, Math.Min(wait, 50)));
            }
        }

        private void WaitFor(long milliseconds)
        {
            if (milliseconds <= 0)
            {
                return;
            }
            lock (_lock)
            {
                if (_items.Any(i => i.Due <= Now()))
                {
                    return;
                }
                Monitor.Wait(_lock, (int)Math.Min(milliseconds, int.MaxValue));
            }
        }
    }

    /// <summary>A request the app sent to an outside app (camera, gallery, cropper...) and waits an answer for.</summary>
    public sealed class OutsideRequest
    {
        internal OutsideRequest(Activity caller, Intent intent, int requestCode)
        {
            Caller = caller;
            Intent = intent;
            RequestCode = requestCode;
        }

        public Activity Caller { get; }
        public Intent Intent { get; }
        public int RequestCode { get; }
    }

    /// <summary>The console device: activity stack, dialogs, toasts, outside intents, UI thread and user actions.</summary>
    public static class Device
    {
        private static readonly List<Activity> _activities = new List<Activity>();
        private static readonly List<Dialog> _dialogs = new List<Dialog>();
        private static readonly List<Toast> _toasts = new List<Toast>();
        private static readonly List<Intent> _outside = new List<Intent>();
        private static readonly List<string> _messages = new List<string>();
        private static readonly List<Exception> _errors = new List<Exception>();
        private static UiLooper _looper;
        private static int _busy;

        /// <summary>Raised for every report (unknown layout tag, missing layout, error on the UI thread...).</summary>
        public static event Action<string> Reported;

        /// <summary>Packages that GetPackageInfo finds (share targets the app checks for); the app's own is always there.</summary>
        public static HashSet<string> InstalledPackages { get; } = new HashSet<string> { "com.facebook.katana", "com.whatsapp", "com.twitter.android" };

        public static string PackageName { get; set; } = "com.callerix.droid";

        /// <summary>The certificate the app is signed with: none here, the build is unsigned.</summary>
        public static byte[] SigningCertificate { get; set; } = new byte[0];

        /// <summary>The [Application] instance (a plain Application until Start made the app's).</summary>
        public static Application Application { get; internal set; }

        /// <summary>Folder the app's external storage (Environment.ExternalStorageDirectory) maps to.</summary>
        public static string ExternalStorageDirectory { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "callerix-sdcard");

        public static bool AppClosed { get; private set; }

        // ------------------------------------------------------------------ UI thread

        public static UiLooper Looper
        {
            get
            {
                if (_looper == null)
                {
                    Install();
                }
                return _looper;
            }
        }

        /// <summary>Makes the calling thread the UI thread and installs the UI SynchronizationContext on it.</summary>
        public static void Install()
        {
            if (_looper == null)
            {
                _looper = new UiLooper(Thread.CurrentThread);
            }
            else
            {
                _looper.Thread = Thread.CurrentThread;
            }
            SynchronizationContext.SetSynchronizationContext(_looper);
        }

        public static bool IsUiThread
        {
            get { return _looper == null || _looper.IsCurrentThread; }
        }

        public static void Post(Action action) => Looper.Post(action);

        /// <summary>Runs the action now when on the UI thread, else queues it there.</summary>
        public static void RunOnUi(Action action)
        {
            if (IsUiThread)
            {
                action();
            }
            else
            {
                Looper.Post(action);
            }
        }

        public static int RunPending() => Looper.RunPending();

        public static void Pump(int milliseconds) => Looper.Pump(milliseconds);

        public static bool PumpUntilIdle(int maxMilliseconds = 10000) => Looper.PumpUntilIdle(maxMilliseconds);

        /// <summary>Device work in flight (web page loads); PumpUntilIdle waits for it.</summary>
        public static int BusyCount
        {
            get { return Volatile.Read(ref _busy); }
        }

        internal static void BeginBusy() => Interlocked.Increment(ref _busy);

        internal static void EndBusy() => Interlocked.Decrement(ref _busy);

        // ------------------------------------------------------------------ reports

        public static IReadOnlyList<string> Messages
        {
            get
            {
                lock (_messages)
                {
                    return _messages.ToList();
                }
            }
        }

        public static IReadOnlyList<Exception> Errors
        {
            get
            {
                lock (_errors)
                {
                    return _errors.ToList();
                }
            }
        }

        public static void ClearReports()
        {
            lock (_messages)
            {
                _messages.Clear();
            }
            lock (_errors)
            {
                _errors.Clear();
            }
        }

        public static void Report(string message)
        {
            lock (_messages)
            {
                _messages.Add(message);
            }
            Reported?.Invoke(message);
        }

        public static void ReportError(Exception ex)
        {
            lock (_errors)
            {
                _errors.Add(ex);
            }
            Report("error: " + ex.GetType().Name + ": " + ex.Message);
        }

        // ------------------------------------------------------------------ resources

        /// <summary>Registers the app's generated Resource class (nested Layout, Id, Drawable, Color, String, Style, Menu,
        /// Mipmap classes of int constants) and the Resources folder holding layout/, menu/ and values/.</summary>
        public static void RegisterResources(Type resourceClass, string resourcesDir)
        {
            ResourceTable.Load(resourceClass, resourcesDir);
        }

        /// <summary>Name of an id (e.g. "txtTitle", or "android:home" for framework ids); null when unknown.</summary>
        public static string IdName(int id) => ResourceTable.NameOf("id", id);

        /// <summary>Id value of an id name; 0 when unknown.</summary>
        public static int IdOf(string name) => ResourceTable.ValueOf("id", name);

        // ------------------------------------------------------------------ start

        /// <summary>Creates the app's [Application] class and starts its [Activity(MainLauncher = true)] activity with the
        /// given intent extras; registers the Resource class and AppContext.BaseDirectory/Resources when not done yet.
        /// Runs the UI queue until the launcher has been created. Returns the launcher activity.</summary>
        public static Activity Start(Assembly appAssembly, Intent launchIntent = null)
        {
            if (_looper == null || !_looper.IsCurrentThread)
            {
                Install();
            }
            if (!ResourceTable.Loaded)
            {
                var resource = appAssembly.GetTypes().FirstOrDefault(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
                if (resource != null)
                {
                    RegisterResources(resource, System.IO.Path.Combine(AppContext.BaseDirectory, "Resources"));
                }
                else
                {
                    Report("no Resource class in " + appAssembly.GetName().Name);
                }
            }
            var appType = appAssembly.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null)
                ?? appAssembly.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract);
            if (appType != null && (Application == null || Application.GetType() != appType))
            {
                var ctor = appType.GetConstructor(new[] { typeof(IntPtr), typeof(JniHandleOwnership) });
                Application = ctor != null
                    ? (Application)ctor.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer })
                    : (Application)Activator.CreateInstance(appType);
                Application.OnCreate();
            }
            var launcher = appAssembly.GetTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>(false)?.MainLauncher == true);
            if (launcher == null)
            {
                Report("no [Activity(MainLauncher = true)] in " + appAssembly.GetName().Name);
                return null;
            }
            var intent = launchIntent ?? new Intent(Intent.ActionMain);
            intent.SetClassType(launcher);
            return StartActivity(launcher, intent);
        }

        /// <summary>Starts an activity on top of the stack (as the launcher would) and runs the UI queue until it is created.</summary>
        public static Activity StartActivity(Type activityType, Intent intent = null)
        {
            if (_looper == null)
            {
                Install();
            }
            intent = intent ?? new Intent();
            intent.SetClassType(activityType);
            Activity started = null;
            Looper.Post(() => started = Launch(null, intent, -1, null));
            RunPending();
            return started;
        }

        // ------------------------------------------------------------------ screen state

        public static Activity TopActivity
        {
            get { return _activities.Count == 0 ? null : _activities[_activities.Count - 1]; }
        }

        /// <summary>Open dialogs (AlertDialog, ProgressDialog, DatePickerDialog, BottomSheetDialog, DialogFragment's), oldest first.</summary>
        public static IReadOnlyList<Dialog> Dialogs
        {
            get { return _dialogs.ToList(); }
        }

        public static Dialog TopDialog
        {
            get { return _dialogs.Count == 0 ? null : _dialogs[_dialogs.Count - 1]; }
        }

        /// <summary>Returns the toasts shown so far and forgets them.</summary>
        public static IReadOnlyList<Toast> TakeToasts()
        {
            lock (_toasts)
            {
                var list = _toasts.ToList();
                _toasts.Clear();
                return list;
            }
        }

        /// <summary>Intents the app sent to outside apps (share, dialer, mail, browser, market, camera, gallery), oldest first.</summary>
        public static IReadOnlyList<Intent> OutsideIntents
        {
            get { return _outside.ToList(); }
        }

        /// <summary>The last outside request that waits for a result (camera, gallery, cropper); answered by PickFile/AnswerOutside.</summary>
        public static OutsideRequest PendingOutsideRequest { get; private set; }

        /// <summary>Depth-first walk of a view tree, root first.</summary>
        public static IEnumerable<View> Walk(View root)
        {
            if (root == null)
            {
                yield break;
            }
            var stack = new Stack<View>();
            stack.Push(root);
            while (stack.Count > 0)
            {
                var view = stack.Pop();
                yield return view;
                if (view is ViewGroup group)
                {
                    for (int i = group.ChildCount - 1; i >= 0; i--)
                    {
                        stack.Push(group.GetChildAt(i));
                    }
                }
            }
        }

        /// <summary>True when the view and all its parents are Visible.</summary>
        public static bool IsShown(View view)
        {
            for (var v = view; v != null; v = v.Parent as View)
            {
                if (v.Visibility != ViewStates.Visible || (v.Parent is ViewGroup parent && !parent.IsChildShown(v)))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>First view with this id name on the screen (top dialog, then top activity), shown views first.</summary>
        public static View Find(string idName)
        {
            int id = IdOf(idName);
            if (id == 0)
            {
                return null;
            }
            var roots = new List<View>();
            if (TopDialog != null)
            {
                roots.Add(TopDialog.DecorView);
            }
            if (TopActivity != null)
            {
                roots.Add(TopActivity.DecorView);
            }
            foreach (var root in roots)
            {
                var all = Walk(root).Where(v => v.Id == id).ToList();
                var found = all.FirstOrDefault(IsShown) ?? all.FirstOrDefault();
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        // ------------------------------------------------------------------ user actions

        /// <summary>The user taps the view: touch listener (down, up), then click (or checked toggle). False when the view is
        /// hidden or disabled.</summary>
        public static bool Tap(View view)
        {
            if (!CanAct(view))
            {
                return false;
            }
            return Act(() => TapNow(view));
        }

        /// <summary>True when the user can reach the view: shown, enabled and in the top window (the top dialog while one
        /// is open, else the top activity or its menu's action views). Refusals are reported.</summary>
        public static bool CanAct(View view)
        {
            if (view == null)
            {
                return false;
            }
            var root = view;
            while (root.Parent is View parent)
            {
                root = parent;
            }
            var activity = TopActivity;
            bool reachable = TopDialog != null
                ? root == TopDialog.DecorView
                : activity != null && (root == activity.DecorView || (activity.OptionsMenu?.Items.Any(i => i.ActionView == root) ?? false));
            string why = !reachable ? "not in the top window" : !IsShown(view) ? "not shown" : !view.Enabled ? "disabled" : null;
            if (why != null)
            {
                Report("cannot act on " + view + ": " + why);
            }
            return why == null;
        }

        /// <summary>Runs a user action on the UI thread: an exception it throws is reported (Errors), not thrown; the UI
        /// queue runs afterwards.</summary>
        private static bool Act(Func<bool> action)
        {
            bool result = false;
            try
            {
                result = action();
            }
            catch (Exception ex)
            {
                ReportError(ex);
            }
            RunPending();
            return result;
        }

        private static bool TapNow(View view)
        {
            if (view.TouchListener != null)
            {
                view.TouchListener.OnTouch(view, new MotionEvent(MotionEventActions.Down));
                if (view.TouchListener.OnTouch(view, new MotionEvent(MotionEventActions.Up)))
                {
                    return true;
                }
            }
            if (view.FocusableInTouchMode && !view.IsFocused)
            {
                view.RequestFocus();
                return true;
            }
            return view.PerformClick();
        }

        /// <summary>The user types into a text field: focus, then the text replaces the old one (TextChanged raised).</summary>
        public static bool Type(View view, string text)
        {
            if (!(view is TextView textView) || !CanAct(view))
            {
                return false;
            }
            return Act(() =>
            {
                view.RequestFocus();
                textView.Text = text;
                return true;
            });
        }

        /// <summary>Sets a CompoundButton (CheckBox, RadioButton, Switch) as the user would.</summary>
        public static bool SetChecked(View view, bool value)
        {
            if (!(view is CompoundButton button) || !CanAct(view))
            {
                return false;
            }
            return Act(() =>
            {
                if (button.Checked != value)
                {
                    button.PerformClick();
                }
                return true;
            });
        }

        /// <summary>Row views of a RecyclerView, ListView or ViewPager (pages), in position order.</summary>
        public static IReadOnlyList<View> Rows(View list)
        {
            if (list is Android.Support.V7.Widget.RecyclerView recycler)
            {
                return recycler.Rows;
            }
            if (list is ListView listView)
            {
                return listView.Rows;
            }
            if (list is Android.Support.V4.View.ViewPager pager)
            {
                return pager.Pages.Select(p => p.View).ToList();
            }
            if (list is ViewGroup group)
            {
                return Enumerable.Range(0, group.ChildCount).Select(group.GetChildAt).ToList();
            }
            return new List<View>();
        }

        /// <summary>The user taps row POS of a list (RecyclerView, ListView), or the view with childIdName inside that row.</summary>
        public static bool PickItem(View list, int position, string childIdName = null)
        {
            var rows = Rows(list);
            if (position < 0 || position >= rows.Count)
            {
                return false;
            }
            var row = rows[position];
            if (childIdName != null)
            {
                int id = IdOf(childIdName);
                var target = Walk(row).FirstOrDefault(v => v.Id == id && IsShown(v)) ?? Walk(row).FirstOrDefault(v => v.Id == id);
                return Tap(target);
            }
            var clickable = Walk(row).FirstOrDefault(v => v.HasClickHandlers && IsShown(v) && v.Enabled);
            if (clickable == null && list is ListView listView && listView.HasClickHandlers && CanAct(list))
            {
                return Act(() => listView.PerformItemClick(position));
            }
            return Tap(clickable ?? row);
        }

        /// <summary>Selects a page of a ViewPager (or a tab of a TabLayout) as a swipe would.</summary>
        public static bool SelectPage(View pager, int position)
        {
            if (!CanAct(pager))
            {
                return false;
            }
            if (pager is Android.Support.V4.View.ViewPager viewPager)
            {
                return Act(() =>
                {
                    viewPager.SetCurrentItem(position, true);
                    return true;
                });
            }
            if (pager is Android.Support.Design.Widget.TabLayout tabs && position >= 0 && position < tabs.TabCount)
            {
                return Act(() =>
                {
                    tabs.GetTabAt(position).Select();
                    return true;
                });
            }
            return false;
        }

        /// <summary>Scrolls a list to its end (scroll listeners get OnScrolled: the app's load-more).</summary>
        public static bool ScrollToEnd(View list)
        {
            if (!CanAct(list))
            {
                return false;
            }
            if (list is Android.Support.V7.Widget.RecyclerView recycler)
            {
                return Act(() =>
                {
                    recycler.ScrollToEnd();
                    return true;
                });
            }
            return false;
        }

        /// <summary>Pull to refresh on the view's SwipeRefreshLayout (the view itself or its nearest parent one).</summary>
        public static bool Refresh(View view)
        {
            if (!CanAct(view))
            {
                return false;
            }
            for (var v = view; v != null; v = v.Parent as View)
            {
                if (v is Android.Support.V4.Widget.SwipeRefreshLayout swipe)
                {
                    return Act(swipe.PerformRefresh);
                }
            }
            return false;
        }

        /// <summary>Options menu item (by id name) of the top activity: OnOptionsItemSelected. "home" is the up button.</summary>
        public static bool Menu(string idName)
        {
            var activity = TopActivity;
            if (activity == null || TopDialog != null)
            {
                return false;
            }
            if (idName == "home" || idName == "android:home")
            {
                return Up();
            }
            int id = IdOf(idName);
            var item = activity.OptionsMenu?.FindItem(id);
            if (item == null || !item.IsVisible)
            {
                return false;
            }
            if (item.ActionView != null && item.ActionView.HasClickHandlers)
            {
                return Act(() => TapNow(item.ActionView));
            }
            return Act(() =>
            {
                activity.DispatchOptionsItemSelected(item);
                return true;
            });
        }

        /// <summary>The up (home) button of the action bar.</summary>
        public static bool Up()
        {
            var activity = TopActivity;
            if (activity == null || TopDialog != null)
            {
                return false;
            }
            return Act(() =>
            {
                activity.DispatchOptionsItemSelected(new StandInMenuItem(activity.OptionsMenu, Android.Resource.Id.Home, "home"));
                return true;
            });
        }

        /// <summary>The back key: cancels the top dialog, else the top activity's OnBackPressed.</summary>
        public static void Back()
        {
            Act(() =>
            {
                var dialog = TopDialog;
                if (dialog != null)
                {
                    if (dialog.Cancelable)
                    {
                        dialog.Cancel();
                    }
                }
                else
                {
                    TopActivity?.OnBackPressed();
                }
                return true;
            });
        }

        /// <summary>Answers the pending camera/gallery/cropper request with this file (copied to the camera's output path).</summary>
        public static bool PickFile(string path)
        {
            var request = PendingOutsideRequest;
            if (request == null)
            {
                return false;
            }
            var asked = request.Intent.Action == Intent.ActionChooser ? request.Intent.GetParcelableExtra(Intent.ExtraIntent) as Intent ?? request.Intent : request.Intent;
            var output = asked.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) as Android.Net.Uri;
            Intent data = null;
            try
            {
                if (asked.Action == Android.Provider.MediaStore.ActionImageCapture && output != null)
                {
                    var target = System.IO.Path.GetFullPath(output.Path);
                    System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(target));
                    System.IO.File.Copy(path, target, true);
                }
                else
                {
                    data = new Intent();
                    data.SetData(Android.Net.Uri.FromFile(new Java.IO.File(System.IO.Path.GetFullPath(path))));
                }
            }
            catch (Exception ex)
            {
                ReportError(ex);
                return false;
            }
            return AnswerOutside(Result.Ok, data);
        }

        /// <summary>Answers the pending outside request with a result (Result.Canceled to give up).</summary>
        public static bool AnswerOutside(Result result, Intent data)
        {
            var request = PendingOutsideRequest;
            if (request == null)
            {
                return false;
            }
            PendingOutsideRequest = null;
            return Act(() =>
            {
                if (_activities.Contains(request.Caller))
                {
                    request.Caller.DispatchActivityResult(request.RequestCode, result, data);
                }
                return true;
            });
        }

        // ------------------------------------------------------------------ internals used by the stand-in

        internal static void AddDialog(Dialog dialog)
        {
            if (!_dialogs.Contains(dialog))
            {
                _dialogs.Add(dialog);
            }
        }

        internal static void RemoveDialog(Dialog dialog) => _dialogs.Remove(dialog);

        internal static void AddToast(Toast toast)
        {
            lock (_toasts)
            {
                _toasts.Add(toast);
            }
        }

        internal static void AddOutside(Intent intent, Activity caller, int requestCode)
        {
            _outside.Add(intent);
            if (requestCode >= 0 && caller != null)
            {
                PendingOutsideRequest = new OutsideRequest(caller, intent, requestCode);
            }
        }

        /// <summary>Starts the activity an intent names (queued, as Android does). Outside intents are recorded.</summary>
        internal static void RequestLaunch(Context from, Intent intent, int requestCode)
        {
            var caller = from as Activity;
            var copy = new Intent(intent);
            Looper.Post(() => Launch(caller, copy, requestCode, from));
        }

        private static Activity Launch(Activity caller, Intent intent, int requestCode, Context from)
        {
            var type = intent.ComponentType;
            // An intent without a component class is only recorded as outside and never fails.
            // Android resolves it through intent filters, the app's own activities included, and
            // throws ActivityNotFoundException when nothing handles it.
            if (type == null)
            {
                AddOutside(intent, caller ?? TopActivity, requestCode);
                return null;
            }
            if (!typeof(Activity).IsAssignableFrom(type))
            {
                Report("not an activity: " + type.FullName);
                return null;
            }
            AppClosed = false;
            var attribute = type.GetCustomAttribute<ActivityAttribute>(false);
            var flags = intent.Flags;
            bool singleTask = attribute != null && attribute.LaunchMode == Android.Content.PM.LaunchMode.SingleTask;
            bool singleInstance = attribute != null && attribute.LaunchMode == Android.Content.PM.LaunchMode.SingleInstance;
            bool singleTop = (attribute != null && attribute.LaunchMode == Android.Content.PM.LaunchMode.SingleTop) || flags.HasFlag(ActivityFlags.SingleTop);

            // ClearTask empties the whole stack on its own here; Android applies it only together
            // with ActivityFlags.NewTask.
            if (flags.HasFlag(ActivityFlags.ClearTask))
            {
                foreach (var a in _activities.ToList())
                {
                    a.IsFinishing = true;
                    Remove(a, false, false);
                }
            }

            var existing = _activities.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
            if (existing != null && singleInstance)
            {
                BringToFront(existing, intent);
                return existing;
            }
            if (existing != null && (flags.HasFlag(ActivityFlags.ClearTop) || singleTask))
            {
                foreach (var a in _activities.Skip(_activities.IndexOf(existing) + 1).Reverse().ToList())
                {
                    a.IsFinishing = true;
                    Remove(a, false, false);
                }
                if (singleTop || singleTask)
                {
                    BringToFront(existing, intent);
                    return existing;
                }
                existing.IsFinishing = true;
                Remove(existing, false, false);
            }
            else if (existing != null && flags.HasFlag(ActivityFlags.ReorderToFront))
            {
                BringToFront(existing, intent);
                return existing;
            }
            else if (existing != null && singleTop && existing == TopActivity)
            {
                BringToFront(existing, intent);
                return existing;
            }

            var previous = TopActivity;
            previous?.PerformPause();
            var activity = (Activity)Activator.CreateInstance(type);
            activity.Attach(intent, requestCode >= 0 ? caller : null, requestCode);
            _activities.Add(activity);
            AppClosed = false;
            try
            {
                activity.PerformCreate();
            }
            finally
            {
                if (previous != null && _activities.Contains(previous))
                {
                    previous.PerformStop();
                    var previousAttribute = previous.GetType().GetCustomAttribute<ActivityAttribute>(false);
                    if ((previousAttribute != null && previousAttribute.NoHistory) || previous.Intent.Flags.HasFlag(ActivityFlags.NoHistory))
                    {
                        previous.IsFinishing = true;
                        Remove(previous, false, false);
                    }
                }
            }
            return activity;
        }

        private static void BringToFront(Activity activity, Intent intent)
        {
            var top = TopActivity;
            if (top != activity)
            {
                top?.PerformPause();
                _activities.Remove(activity);
                _activities.Add(activity);
                activity.DispatchNewIntent(intent);
                activity.PerformRestart();
                top?.PerformStop();
            }
            else
            {
                activity.PerformPause();
                activity.DispatchNewIntent(intent);
                activity.PerformResume();
            }
        }

        /// <summary>Finishes an activity (queued, as Android does).</summary>
        internal static void RequestFinish(Activity activity)
        {
            Looper.Post(() => Remove(activity, true));
        }

        internal static void RequestFinishAffinity(Activity activity)
        {
            Looper.Post(() =>
            {
                int index = _activities.IndexOf(activity);
                if (index < 0)
                {
                    return;
                }
                foreach (var a in _activities.Take(index + 1).Reverse().ToList())
                {
                    a.IsFinishing = true;
                    Remove(a, true, false);
                }
                TopActivity?.PerformRestart();
            });
        }

        private static void Remove(Activity activity, bool deliverResult, bool resumeNext = true)
        {
            int index = _activities.IndexOf(activity);
            if (index < 0)
            {
                return;
            }
            bool wasTop = index == _activities.Count - 1;
            if (wasTop)
            {
                activity.PerformPause();
            }
            _activities.RemoveAt(index);
            foreach (var dialog in _dialogs.Where(d => d.OwnerActivity == activity).ToList())
            {
                _dialogs.Remove(dialog);
            }
            if (deliverResult && activity.ResultTo != null && _activities.Contains(activity.ResultTo))
            {
                activity.ResultTo.DispatchActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
            }
            if (wasTop && resumeNext && TopActivity != null)
            {
                TopActivity.PerformRestart();
            }
            activity.PerformStop();
            activity.PerformDestroy();
            if (_activities.Count == 0)
            {
                AppClosed = true;
            }
        }
    }
}
