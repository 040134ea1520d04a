// Stand-in for the Android Support v4 libraries (Xamarin.Android.Support.Fragment, .Core.UI, .Compat, .Core.Utils):
// Fragment with its lifecycle, DialogFragment, FragmentActivity, FragmentManager and transactions with a back stack,
// pager adapters, ViewPager (pages instantiated around the current one), DrawerLayout, SwipeRefreshLayout, ContextCompat.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    /// <summary>A fragment; FragmentManager drives OnAttach, OnCreate, OnCreateView, OnViewCreated, OnActivityCreated,
    /// OnStart, OnResume and back (OnPause ... OnDetach) following its host activity.</summary>
    public class Fragment : Java.Lang.Object
    {
        internal const int Initial = 0;
        internal const int Created = 1;
        internal const int ActivityCreated = 2;
        internal const int Started = 3;
        internal const int Resumed = 4;

        internal int State;
        internal ViewGroup Container;
        private FragmentManager _children;

        public Fragment()
        {
        }

        public Bundle Arguments { get; set; }

        public FragmentActivity Activity { get; internal set; }

        public FragmentManager FragmentManager { get; internal set; }

        /// <summary>Fragments nested in this one (pager pages): they follow its lifecycle and go with its view.</summary>
        public FragmentManager ChildFragmentManager => _children ?? (_children = new FragmentManager(Activity, this));

        public View View { get; private set; }

        public string Tag { get; internal set; }

        public int Id { get; internal set; }

        public bool IsAdded => FragmentManager != null && State > Initial;

        /// <summary>The fragment takes part in the options menu: items the activity leaves unhandled reach OnOptionsItemSelected.</summary>
        public bool HasOptionsMenu { get; set; }

        public virtual bool OnOptionsItemSelected(Android.Views.IMenuItem item) => false;

        /// <summary>
        /// Without an activity this falls back to Resources.Instance, whereas Android's Fragment
        /// throws IllegalStateException when it is not attached.
        /// </summary>
        public Resources Resources => Activity?.Resources ?? Resources.Instance;

        public LayoutInflater LayoutInflater => new LayoutInflater(Activity);

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);

        public void StartActivityForResult(Intent intent, int requestCode) => Activity.StartActivityFromFragment(this, intent, requestCode);

        /// <summary>Permissions are granted: OnRequestPermissionsResult follows on the UI queue.</summary>
        public void RequestPermissions(string[] permissions, int requestCode)
        {
            // Every permission is granted without asking the user, unlike Android, which shows the
            // system prompt and may report Denied. The result is still delivered later through the
            // UI queue.
            var results = permissions.Select(_ => Permission.Granted).ToArray();
            Device.Post(() => OnRequestPermissionsResult(requestCode, permissions, results));
        }

        public virtual void OnAttach(Context context)
        {
        }

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnActivityCreated(Bundle savedInstanceState)
        {
        }

        public virtual void OnStart()
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnPause()
        {
        }

        public virtual void OnStop()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnDetach()
        {
        }

        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data)
        {
        }

        public virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
        }

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, [GeneratedEnum] Permission[] grantResults)
        {
        }

        // ---------------------------------------------------------------- state machine

        /// <summary>Brings the fragment up to the target state (never beyond its host's).</summary>
        internal void MoveUp(int target)
        {
            if (State < Created && target >= Created)
            {
                OnAttach(Activity);
                OnCreate(null);
                State = Created;
            }
            if (State < ActivityCreated && target >= ActivityCreated)
            {
                CreateView();
                State = ActivityCreated;
                _children?.DispatchHost(Lifecycle.Created);
            }
            if (State < Started && target >= Started)
            {
                OnStart();
                State = Started;
                _children?.DispatchHost(Lifecycle.Started);
                AfterStart();
            }
            if (State < Resumed && target >= Resumed)
            {
                OnResume();
                State = Resumed;
                _children?.DispatchHost(Lifecycle.Resumed);
            }
        }

        internal virtual void CreateView()
        {
            var view = OnCreateView(new LayoutInflater(Activity), Container, null);
            View = view;
            if (view != null)
            {
                if (Container != null)
                {
                    if (view.Parent is ViewGroup parent)
                    {
                        parent.RemoveView(view);
                    }
                    Container.AddView(view);
                }
                OnViewCreated(view, null);
            }
            OnActivityCreated(null);
        }

        internal virtual void AfterStart()
        {
        }

        /// <summary>Takes the fragment down to the target state (Initial: detached).</summary>
        internal void MoveDown(int target)
        {
            if (State == Resumed && target < Resumed)
            {
                _children?.DispatchHost(Lifecycle.Paused);
                OnPause();
                State = Started;
            }
            if (State == Started && target < Started)
            {
                _children?.DispatchHost(Lifecycle.Stopped);
                OnStop();
                State = ActivityCreated;
            }
            if (State == ActivityCreated && target < ActivityCreated)
            {
                _children?.DispatchHost(Lifecycle.Destroyed);
                _children = null;
                OnDestroyView();
                DestroyView();
                State = Created;
            }
            if (State == Created && target < Created)
            {
                OnDestroy();
                OnDetach();
                State = Initial;
            }
        }

        internal virtual void DestroyView()
        {
            if (View?.Parent is ViewGroup parent)
            {
                parent.RemoveView(View);
            }
            View = null;
        }

        public override string ToString() => GetType().Name + (Tag == null ? string.Empty : " (" + Tag + ")");
    }

    /// <summary>A fragment shown in its own Dialog (listed in Device.Dialogs) by Show(transaction, tag).</summary>
    public class DialogFragment : Fragment
    {
        private bool _dismissing;

        public DialogFragment()
        {
        }

        public Dialog Dialog { get; private set; }

        public bool ShowsDialog { get; set; } = true;

        public bool Cancelable { get; set; } = true;

        public int Theme { get; private set; }

        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity, Theme);

        public virtual void OnDismiss(IDialogInterface dialog)
        {
        }

        public void Show(FragmentTransaction transaction, string tag)
        {
            transaction.Add(this, tag);
            transaction.Commit();
        }

        internal override void CreateView()
        {
            if (!ShowsDialog)
            {
                base.CreateView();
                return;
            }
            _dismissing = false;
            Dialog = OnCreateDialog(null) ?? new Dialog(Activity, Theme);
            Dialog.SetCancelable(Cancelable);
            Dialog.OnDismissed = () =>
            {
                OnDismiss(Dialog);
                DismissInternal();
            };
            Container = null;
            base.CreateView();
            if (View != null)
            {
                Dialog.SetContentView(View);
            }
        }

        internal override void AfterStart()
        {
            if (ShowsDialog && Dialog != null && !Dialog.IsShowing)
            {
                Dialog.Show();
            }
        }

        internal override void DestroyView()
        {
            if (Dialog != null)
            {
                _dismissing = true;
                Dialog.OnDismissed = null;
                if (Dialog.IsShowing)
                {
                    Dialog.Dismiss();
                }
            }
            base.DestroyView();
        }

        private void DismissInternal()
        {
            if (_dismissing)
            {
                return;
            }
            _dismissing = true;
            if (Dialog != null && Dialog.IsShowing)
            {
                Dialog.OnDismissed = null;
                Dialog.Dismiss();
            }
            FragmentManager?.RemoveDialog(this);
        }
    }

    /// <summary>Holds the fragments of one activity, runs transactions (queued, as commit does) and the back stack.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity _host;
        private readonly Fragment _parent;
        private readonly List<Fragment> _active = new List<Fragment>();
        private readonly List<FragmentTransaction> _backStack = new List<FragmentTransaction>();

        internal FragmentManager(FragmentActivity host, Fragment parent = null)
        {
            _host = host;
            _parent = parent;
        }

        /// <summary>Fragments added (containers, dialogs and pager pages), in order.</summary>
        public IList<Fragment> Fragments => _active.ToList();

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        public Fragment FindFragmentByTag(string tag) => _active.LastOrDefault(f => f.Tag == tag && tag != null);

        public bool PopBackStackImmediate()
        {
            if (_backStack.Count == 0)
            {
                return false;
            }
            var record = _backStack[_backStack.Count - 1];
            _backStack.RemoveAt(_backStack.Count - 1);
            Undo(record);
            return true;
        }

        private int HostState
        {
            get
            {
                if (_parent != null)
                {
                    return _parent.State;
                }
                if (_host.IsDestroyed || _host.IsFinishing && !_host.IsResumed)
                {
                    return Fragment.Created;
                }
                return _host.IsResumed ? Fragment.Resumed : Fragment.Started;
            }
        }

        internal void Execute(FragmentTransaction transaction)
        {
            // Android's commit already throws IllegalStateException when the activity is
            // destroyed. This stub accepts such a commit and drops the transaction silently here.
            if (_host.IsDestroyed)
            {
                return;
            }
            foreach (var op in transaction.Ops)
            {
                switch (op.Kind)
                {
                    case FragmentTransaction.OpKind.Add:
                        Attach(op.Fragment, op.ContainerId, op.Tag);
                        break;
                    case FragmentTransaction.OpKind.Replace:
                        foreach (var old in _active.Where(f => f.Id == op.ContainerId && op.ContainerId != 0 && !(f is DialogFragment)).ToList())
                        {
                            Detach(old);
                            op.Replaced.Add(old);
                        }
                        Attach(op.Fragment, op.ContainerId, op.Tag);
                        break;
                    case FragmentTransaction.OpKind.Remove:
                        if (_active.Contains(op.Fragment))
                        {
                            Detach(op.Fragment);
                        }
                        break;
                }
            }
            if (transaction.AddedToBackStack)
            {
                _backStack.Add(transaction);
            }
        }

        private void Undo(FragmentTransaction transaction)
        {
            foreach (var op in transaction.Ops.AsEnumerable().Reverse())
            {
                switch (op.Kind)
                {
                    case FragmentTransaction.OpKind.Add:
                        Detach(op.Fragment);
                        break;
                    case FragmentTransaction.OpKind.Replace:
                        Detach(op.Fragment);
                        foreach (var old in op.Replaced)
                        {
                            Attach(old, op.ContainerId, old.Tag);
                        }
                        break;
                    case FragmentTransaction.OpKind.Remove:
                        Attach(op.Fragment, op.ContainerId, op.Fragment.Tag);
                        break;
                }
            }
        }

        private void Attach(Fragment fragment, int containerId, string tag)
        {
            if (fragment == null || _active.Contains(fragment))
            {
                return;
            }
            fragment.Tag = tag ?? fragment.Tag;
            fragment.Id = containerId;
            fragment.Activity = _host;
            fragment.FragmentManager = this;
            fragment.Container = null;
            if (containerId != 0)
            {
                fragment.Container = _host.FindViewById(containerId) as ViewGroup;
                // A missing container is only reported, and the fragment is still added without a
                // view parent. Android's FragmentManager throws IllegalArgumentException ("No view
                // found for id") instead.
                if (fragment.Container == null)
                {
                    Device.Report("no view found for id " + (Device.IdName(containerId) ?? containerId.ToString()) + " for fragment " + fragment.GetType().Name);
                }
            }
            _active.Add(fragment);
            fragment.MoveUp(HostState);
        }

        private void Detach(Fragment fragment)
        {
            if (!_active.Remove(fragment))
            {
                return;
            }
            fragment.MoveDown(Fragment.Initial);
            fragment.FragmentManager = null;
        }

        internal void RemoveDialog(DialogFragment fragment)
        {
            var record = _backStack.LastOrDefault(t => t.Ops.Any(o => o.Fragment == fragment && o.Kind == FragmentTransaction.OpKind.Add));
            if (record != null)
            {
                _backStack.Remove(record);
                Undo(record);
            }
            else
            {
                Detach(fragment);
            }
        }

        /// <summary>A page of a FragmentStatePagerAdapter: its view goes into the pager.</summary>
        internal void AttachPage(Fragment fragment, ViewGroup container)
        {
            if (_active.Contains(fragment))
            {
                return;
            }
            fragment.Activity = _host;
            fragment.FragmentManager = this;
            fragment.Id = container?.Id ?? 0;
            fragment.Container = container;
            _active.Add(fragment);
            fragment.MoveUp(HostState);
        }

        internal void DetachPage(Fragment fragment) => Detach(fragment);

        internal void DispatchHost(Lifecycle phase)
        {
            foreach (var fragment in _active.ToList())
            {
                switch (phase)
                {
                    case Lifecycle.Created:
                        fragment.MoveUp(Fragment.ActivityCreated);
                        break;
                    case Lifecycle.Started:
                        fragment.MoveUp(Fragment.Started);
                        break;
                    case Lifecycle.Resumed:
                        fragment.MoveUp(Fragment.Resumed);
                        break;
                    case Lifecycle.Paused:
                        fragment.MoveDown(Fragment.Started);
                        break;
                    case Lifecycle.Stopped:
                        fragment.MoveDown(Fragment.ActivityCreated);
                        break;
                    case Lifecycle.Destroyed:
                        fragment.MoveDown(Fragment.Initial);
                        break;
                }
            }
        }
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager _manager;
        private bool _committed;

        internal enum OpKind
        {
            Add,
            Replace,
            Remove
        }

        internal sealed class Op
        {
            public OpKind Kind;
            public Fragment Fragment;
            public int ContainerId;
            public string Tag;
            public readonly List<Fragment> Replaced = new List<Fragment>();
        }

        internal FragmentTransaction(FragmentManager manager)
        {
            _manager = manager;
        }

        internal List<Op> Ops { get; } = new List<Op>();

        internal bool AddedToBackStack { get; private set; }

        public FragmentTransaction Add(Fragment fragment, string tag) => AddOp(OpKind.Add, fragment, 0, tag);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => AddOp(OpKind.Replace, fragment, containerViewId, null);

        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => AddOp(OpKind.Replace, fragment, containerViewId, tag);

        public FragmentTransaction Remove(Fragment fragment) => AddOp(OpKind.Remove, fragment, fragment?.Id ?? 0, fragment?.Tag);

        public FragmentTransaction AddToBackStack(string name)
        {
            // The name is ignored here, whereas Android keeps it on the back stack entry so it can
            // be popped by name.
            AddedToBackStack = true;
            return this;
        }

        private FragmentTransaction AddOp(OpKind kind, Fragment fragment, int containerId, string tag)
        {
            if (fragment != null)
            {
                Ops.Add(new Op { Kind = kind, Fragment = fragment, ContainerId = containerId, Tag = tag });
            }
            return this;
        }

        /// <summary>Runs the transaction on the UI queue (as Android's commit does).</summary>
        public int Commit()
        {
            if (_committed)
            {
                throw new InvalidOperationException("commit already called");
            }
            _committed = true;
            Device.Post(() => _manager.Execute(this));
            // This always returns 0. Android returns the back stack entry id when AddToBackStack
            // was called, and a negative number otherwise.
            return 0;
        }
    }

    /// <summary>An activity with fragments (SupportFragmentManager).</summary>
    public class FragmentActivity : Android.App.Activity
    {
        private FragmentManager _fragments;
        private readonly Dictionary<int, Fragment> _fragmentRequests = new Dictionary<int, Fragment>();
        private int _nextRequestIndex = 1;

        public FragmentActivity()
        {
        }

        public FragmentManager SupportFragmentManager => _fragments ?? (_fragments = new FragmentManager(this));

        internal override void DispatchToFragments(Lifecycle phase) => _fragments?.DispatchHost(phase);

        internal override bool DispatchOptionsItemSelected(Android.Views.IMenuItem item)
        {
            return base.DispatchOptionsItemSelected(item) || (_fragments != null && _fragments.Fragments.Any(f => f.IsAdded && f.HasOptionsMenu && f.OnOptionsItemSelected(item)));
        }

        public override void OnBackPressed()
        {
            if (_fragments != null && _fragments.PopBackStackImmediate())
            {
                return;
            }
            base.OnBackPressed();
        }

        /// <summary>Results of requests a fragment made come back to it (request code encoded as Android does).</summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            int index = (requestCode >> 16) & 0xffff;
            if (index != 0 && _fragmentRequests.TryGetValue(index, out var fragment))
            {
                _fragmentRequests.Remove(index);
                fragment.OnActivityResult(requestCode & 0xffff, (int)resultCode, data);
                fragment.OnActivityResult(requestCode & 0xffff, resultCode, data);
                return;
            }
            base.OnActivityResult(requestCode, resultCode, data);
        }

        internal void StartActivityFromFragment(Fragment fragment, Intent intent, int requestCode)
        {
            if (requestCode < 0)
            {
                StartActivity(intent);
                return;
            }
            int index = _nextRequestIndex++;
            _fragmentRequests[index] = fragment;
            // Request codes wider than 16 bits are masked silently, so 0x10005 arrives as 5.
            // Android's FragmentActivity throws IllegalArgumentException, because only the lower
            // 16 bits may be used.
            StartActivityForResult(intent, (index << 16) + (requestCode & 0xffff));
        }
    }

    /// <summary>The page fragments of a fragment pager adapter, kept by position while the pager shows them.</summary>
    internal sealed class FragmentPages
    {
        private readonly FragmentManager _manager;
        private readonly Dictionary<int, Fragment> _fragments = new Dictionary<int, Fragment>();

        public FragmentPages(FragmentManager manager)
        {
            _manager = manager;
        }

        public Java.Lang.Object Instantiate(ViewGroup container, int position, Func<int, Fragment> getItem)
        {
            if (_fragments.TryGetValue(position, out var existing))
            {
                return existing;
            }
            var fragment = getItem(position);
            _fragments[position] = fragment;
            _manager.AttachPage(fragment, container);
            return fragment;
        }

        public void Destroy(int position, Java.Lang.Object item)
        {
            // A page that is let go is forgotten entirely, so if it is instantiated again it comes
            // fresh from GetItem. Android's FragmentStatePagerAdapter saves the fragment's state
            // and restores it into the new instance.
            _fragments.Remove(position);
            if (item is Fragment fragment)
            {
                _manager.DetachPage(fragment);
            }
        }
    }

    /// <summary>Pages are fragments from GetItem, created when the pager needs them and removed when it lets them go.</summary>
    public abstract class FragmentStatePagerAdapter : PagerAdapter
    {
        private readonly FragmentPages _pages;

        protected FragmentStatePagerAdapter(FragmentManager fm)
        {
            _pages = new FragmentPages(fm);
        }

        public abstract Fragment GetItem(int position);

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position) => _pages.Instantiate(container, position, GetItem);

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) => _pages.Destroy(position, @object);

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => @object is Fragment fragment && fragment.View == view;
    }
}

namespace Android.Support.V4.Content
{
    public static class ContextCompat
    {
        /// <summary>ARGB of a colour resource (values/colors.xml).</summary>
        public static int GetColor(Context context, int id) => ResourceTable.GetColor(id);

        public static Drawable GetDrawable(Context context, int id) => Drawable.FromResource(id);
    }
}

namespace Android.Support.V4.Content.Res
{
    /// <summary>Placeholder: CalleRix.Droid imports Android.Support.V4.Content.Res but uses nothing from it.</summary>
    public static class NamespacePlaceholder
    {
    }
}


namespace Android.Support.V4.View
{
    /// <summary>Base of pager adapters: Count, InstantiateItem, DestroyItem, IsViewFromObject; NotifyDataSetChanged re-populates.</summary>
    public abstract class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        private readonly List<ViewPager> _observers = new List<ViewPager>();

        public abstract int Count { get; }

        public abstract bool IsViewFromObject(Android.Views.View view, Java.Lang.Object @object);

        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            throw new NotSupportedException("Required method instantiateItem was not overridden");
        }

        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            throw new NotSupportedException("Required method destroyItem was not overridden");
        }

        public virtual void StartUpdate(ViewGroup container)
        {
        }

        public virtual void FinishUpdate(ViewGroup container)
        {
        }

        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
        }

        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;

        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        public virtual float GetPageWidth(int position) => 1f;

        public virtual void NotifyDataSetChanged()
        {
            foreach (var pager in _observers.ToList())
            {
                pager.DataSetChanged();
            }
        }

        internal void Register(ViewPager pager) => _observers.Add(pager);

        internal void Unregister(ViewPager pager) => _observers.Remove(pager);
    }

    /// <summary>Pages: the adapter's items around the current one (OffscreenPageLimit each side), as views in the pager.</summary>
    public class ViewPager : ViewGroup
    {
        private PagerAdapter _adapter;
        private int _current;
        private readonly SortedDictionary<int, Java.Lang.Object> _items = new SortedDictionary<int, Java.Lang.Object>();
        private readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();

        public interface IOnPageChangeListener
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }

        public ViewPager(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public int OffscreenPageLimit { get; set; } = 1;

        /// <summary>
        /// This value is only stored; nothing in this pager reads it, whereas on Android it spaces
        /// the pages apart.
        /// </summary>
        public int PageMargin { get; set; }

        public bool ClipToPadding { get; private set; } = true;

        public void SetClipToPadding(bool clipToPadding) => ClipToPadding = clipToPadding;

        public PagerAdapter Adapter
        {
            get { return _adapter; }
            set
            {
                if (_adapter != null)
                {
                    _adapter.StartUpdate(this);
                    foreach (var pair in _items.ToList())
                    {
                        _adapter.DestroyItem(this, pair.Key, pair.Value);
                    }
                    _adapter.FinishUpdate(this);
                    _adapter.Unregister(this);
                }
                _items.Clear();
                RemoveAllViews();
                _adapter = value;
                _current = 0;
                _adapter?.Register(this);
                Populate();
            }
        }

        public int CurrentItem
        {
            get { return _current; }
            set { SetCurrentItem(value, true); }
        }

        /// <summary>Selects a page: the pages around it are instantiated, PageSelected raised when it changed.</summary>
        public void SetCurrentItem(int item, bool smoothScroll)
        {
            // smoothScroll is ignored and the change takes effect at once. Only OnPageSelected and
            // PageSelected are raised, never OnPageScrolled or OnPageScrollStateChanged, which
            // Android's ViewPager sends while it scrolls.
            if (_adapter == null || _adapter.Count == 0)
            {
                _current = 0;
                return;
            }
            int target = Math.Max(0, Math.Min(item, _adapter.Count - 1));
            bool changed = target != _current;
            _current = target;
            Populate();
            if (changed)
            {
                foreach (var listener in _listeners.ToList())
                {
                    listener.OnPageSelected(target);
                }
                PageSelected?.Invoke(this, new PageSelectedEventArgs(target));
            }
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Add(listener);

        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Remove(listener);

        /// <summary>The page views instantiated now, by position.</summary>
        public IReadOnlyList<(int Position, Android.Views.View View)> Pages
        {
            get
            {
                var pages = new List<(int, Android.Views.View)>();
                foreach (var pair in _items)
                {
                    var view = ViewFor(pair.Value);
                    if (view != null)
                    {
                        pages.Add((pair.Key, view));
                    }
                }
                return pages;
            }
        }

        public Android.Views.View CurrentPageView => _items.TryGetValue(_current, out var item) ? ViewFor(item) : null;

        private Android.Views.View ViewFor(Java.Lang.Object item)
        {
            for (int i = 0; i < ChildCount; i++)
            {
                if (_adapter != null && _adapter.IsViewFromObject(GetChildAt(i), item))
                {
                    return GetChildAt(i);
                }
            }
            return null;
        }

        internal override bool IsChildShown(Android.Views.View child) => child == CurrentPageView;

        internal void DataSetChanged()
        {
            if (_adapter == null)
            {
                return;
            }
            _adapter.StartUpdate(this);
            foreach (var pair in _items.ToList())
            {
                if (_adapter.GetItemPosition(pair.Value) == PagerAdapter.PositionNone || pair.Key >= _adapter.Count)
                {
                    _items.Remove(pair.Key);
                    _adapter.DestroyItem(this, pair.Key, pair.Value);
                }
            }
            _adapter.FinishUpdate(this);
            if (_current >= _adapter.Count)
            {
                _current = Math.Max(0, _adapter.Count - 1);
            }
            Populate();
        }

        private void Populate()
        {
            if (_adapter == null)
            {
                return;
            }
            int count = _adapter.Count;
            int first = Math.Max(0, _current - OffscreenPageLimit);
            int last = Math.Min(count - 1, _current + OffscreenPageLimit);
            _adapter.StartUpdate(this);
            foreach (var pair in _items.ToList())
            {
                if (pair.Key < first || pair.Key > last)
                {
                    _items.Remove(pair.Key);
                    _adapter.DestroyItem(this, pair.Key, pair.Value);
                }
            }
            for (int position = first; position <= last; position++)
            {
                if (!_items.ContainsKey(position))
                {
                    _items[position] = _adapter.InstantiateItem(this, position);
                }
            }
            if (_items.TryGetValue(_current, out var primary))
            {
                _adapter.SetPrimaryItem(this, _current, primary);
            }
            _adapter.FinishUpdate(this);
        }
    }
}

namespace Android.Support.V4.Widget
{
    /// <summary>Content (first child) and drawers (the other children), shown only while open.</summary>
    public class DrawerLayout : ViewGroup
    {
        private readonly List<IDrawerListener> _listeners = new List<IDrawerListener>();
        private IDrawerListener _listener;

        public interface IDrawerListener
        {
            void OnDrawerClosed(Android.Views.View drawerView);
            void OnDrawerOpened(Android.Views.View drawerView);
            void OnDrawerSlide(Android.Views.View drawerView, float slideOffset);
            void OnDrawerStateChanged(int newState);
        }

        public DrawerLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public bool IsOpen { get; private set; }

        public void AddDrawerListener(IDrawerListener listener) => _listeners.Add(listener);

        public void SetDrawerListener(IDrawerListener listener) => _listener = listener;

        /// <summary>
        /// The gravity is ignored and the single drawer closes, whereas Android's DrawerLayout
        /// closes only the drawer on the given side.
        /// </summary>
        public void CloseDrawer(int gravity) => SetOpen(false);

        /// <summary>Opens or closes the drawer (listeners told), as the drawer toggle does.</summary>
        public void SetOpen(bool open)
        {
            if (IsOpen == open)
            {
                return;
            }
            IsOpen = open;
            var drawer = GetChildAt(1);
            // Opening and closing happen instantly, so listeners get only OnDrawerOpened or
            // OnDrawerClosed. They never get OnDrawerSlide or OnDrawerStateChanged, which Android
            // sends while the drawer animates.
            foreach (var listener in _listeners.Concat(_listener == null ? Enumerable.Empty<IDrawerListener>() : new[] { _listener }).ToList())
            {
                if (open)
                {
                    listener.OnDrawerOpened(drawer);
                }
                else
                {
                    listener.OnDrawerClosed(drawer);
                }
            }
        }

        internal override bool IsChildShown(Android.Views.View child) => IndexOfChild(child) == 0 || IsOpen;
    }

    /// <summary>Pull to refresh: Device.Refresh sets Refreshing and raises Refresh.</summary>
    public class SwipeRefreshLayout : ViewGroup
    {
        public SwipeRefreshLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler Refresh;

        public bool Refreshing { get; set; }

        public int[] ColorScheme { get; private set; }

        public void SetColorSchemeColors(params int[] colors) => ColorScheme = colors;

        /// <summary>The user pulls to refresh (ignored while disabled).</summary>
        public bool PerformRefresh()
        {
            if (!Enabled)
            {
                return false;
            }
            Refreshing = true;
            Refresh?.Invoke(this, EventArgs.Empty);
            return true;
        }
    }
}
