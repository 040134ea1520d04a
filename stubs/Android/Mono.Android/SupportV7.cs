// Stand-in for the Android Support v7 and Design libraries (Xamarin.Android.Support.v7.AppCompat, .v7.RecyclerView,
// .v7.CardView, .Design): AppCompatActivity with its action bar, RecyclerView that really calls its adapter (a holder
// created and bound per item, rows as child views), layout managers, Toolbar, CardView, TabLayout, AppBarLayout,
// BottomSheetDialog and friends.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.App
{
    using View = Android.Views.View;

    /// <summary>The action bar: title and the up button (Device.Up) as set.</summary>
    public class ActionBar : Java.Lang.Object
    {
        internal ActionBar()
        {
        }

        public string Title { get; set; }
        public bool DisplayHomeAsUp { get; private set; }
        public bool HomeButtonEnabled { get; private set; }
        public string HomeAsUpIndicator { get; private set; }
        public Android.Support.V7.Widget.Toolbar Toolbar { get; internal set; }

        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUp = showHomeAsUp;

        public void SetHomeButtonEnabled(bool enabled) => HomeButtonEnabled = enabled;

        /// <summary>
        /// Keeps only the drawable's Description and draws nothing, whereas the library shows the
        /// drawable as the up indicator.
        /// </summary>
        public void SetHomeAsUpIndicator(int resId) => HomeAsUpIndicator = Drawable.FromResource(resId).Description;
    }

    public class AppCompatActivity : FragmentActivity
    {
        private readonly ActionBar _actionBar = new ActionBar();

        public AppCompatActivity()
        {
        }

        /// <summary>Never null here (the stand-in has no theme without action bar).</summary>
        public ActionBar SupportActionBar => _actionBar;

        public override string Title
        {
            get { return _actionBar.Title ?? base.Title; }
            set
            {
                base.Title = value;
                _actionBar.Title = value;
            }
        }

        /// <summary>Set by ActionBarDrawerToggle: what the toolbar's navigation button does instead of OnOptionsItemSelected(home).</summary>
        internal Action NavigationClick { get; set; }

        /// <summary>
        /// Only records the toolbar here; the library makes the toolbar act as the action bar, so
        /// the title and menu items appear on it.
        /// </summary>
        public void SetSupportActionBar(Android.Support.V7.Widget.Toolbar toolbar) => _actionBar.Toolbar = toolbar;

        public void SupportInvalidateOptionsMenu() => InvalidateOptionsMenu();

        internal override bool DispatchOptionsItemSelected(IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home && NavigationClick != null)
            {
                NavigationClick();
                return true;
            }
            return base.DispatchOptionsItemSelected(item);
        }
    }

    /// <summary>Ties the up button of the toolbar to the drawer: Device.Up opens or closes it.</summary>
    public class ActionBarDrawerToggle : Java.Lang.Object, DrawerLayout.IDrawerListener
    {
        private readonly DrawerLayout _drawer;

        public ActionBarDrawerToggle(Android.App.Activity activity, DrawerLayout drawerLayout, Android.Support.V7.Widget.Toolbar toolbar, int openDrawerContentDescRes, int closeDrawerContentDescRes)
        {
            _drawer = drawerLayout;
            // In this stub the toolbar's navigation button toggles the drawer only when the
            // activity is an AppCompatActivity, through NavigationClick; the library sets a
            // navigation click listener on the toolbar itself.
            if (toolbar != null && activity is AppCompatActivity compat)
            {
                compat.NavigationClick = Toggle;
            }
        }

        private void Toggle()
        {
            _drawer?.SetOpen(!_drawer.IsOpen);
        }

        /// <summary>
        /// Empty here; the library syncs the drawer indicator icon with the drawer's open state.
        /// </summary>
        public void SyncState()
        {
        }

        public void OnConfigurationChanged(Configuration newConfig)
        {
        }

        /// <summary>
        /// These drawer callbacks are empty here; the library updates the indicator as the drawer
        /// opens, closes and slides.
        /// </summary>
        public void OnDrawerClosed(View drawerView)
        {
        }

        public void OnDrawerOpened(View drawerView)
        {
        }

        public void OnDrawerSlide(View drawerView, float slideOffset)
        {
        }

        public void OnDrawerStateChanged(int newState)
        {
        }
    }

    public class AppCompatDialog : Dialog
    {
        public AppCompatDialog(Context context, int theme)
            : base(context, theme)
        {
        }
    }
}

namespace Android.Support.V7.Widget
{
    using View = Android.Views.View;

    /// <summary>A list: every item gets a holder (OnCreateViewHolder by view type) bound by OnBindViewHolder; the rows are
    /// its children in position order; NotifyDataSetChanged and friends rebind (holders of the same type reused).</summary>
    public class RecyclerView : ViewGroup
    {
        /// <summary>How many rows count as on screen (for the layout managers' visible positions and scrolling).</summary>
        public static int VisibleRowCount { get; set; } = 8;

        /// <summary>
        /// Every row is a fixed 100 px high; the library measures each child.
        /// </summary>
        private const int RowHeight = 100;

        private Adapter _adapter;
        private LayoutManager _layout;
        private List<ViewHolder> _holders = new List<ViewHolder>();
        private readonly List<OnScrollListener> _scrollListeners = new List<OnScrollListener>();
        private bool _binding;
        private bool _rebindQueued;

        public RecyclerView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public bool NestedScrollingEnabled { get; set; } = true;

        public ItemAnimator Animator { get; private set; }

        /// <summary>Position of the first row on screen.</summary>
        public int ScrollPosition { get; private set; }

        public IReadOnlyList<View> Rows => _holders.Select(h => h.ItemView).ToList();

        public void SetAdapter(Adapter adapter)
        {
            _adapter?.Unregister(this);
            foreach (var holder in _holders)
            {
                RemoveView(holder.ItemView);
            }
            _holders = new List<ViewHolder>();
            _adapter = adapter;
            _adapter?.Register(this);
            ScrollPosition = 0;
            Rebind();
        }

        public Adapter GetAdapter() => _adapter;

        public void SetLayoutManager(LayoutManager layout)
        {
            _layout = layout;
            if (layout != null)
            {
                layout.Owner = this;
            }
            Rebind();
        }

        public LayoutManager GetLayoutManager() => _layout;

        public void SetItemAnimator(ItemAnimator animator) => Animator = animator;

        public void AddOnScrollListener(OnScrollListener listener) => _scrollListeners.Add(listener);

        public int GetChildAdapterPosition(View child) => _holders.FirstOrDefault(h => h.ItemView == child)?.AdapterPosition ?? -1;

        /// <summary>Scrolls so that the last rows are on screen; scroll listeners get OnScrolled (the app's load-more).</summary>
        public void ScrollToEnd() => ScrollTo(Math.Max(0, (_adapter?.ItemCount ?? 0) - VisibleRowCount), true);

        private void ScrollTo(int position, bool notify)
        {
            int count = _adapter?.ItemCount ?? 0;
            int old = ScrollPosition;
            ScrollPosition = Math.Max(0, Math.Min(position, Math.Max(0, count - 1)));
            PlaceRows();
            if (notify)
            {
                foreach (var listener in _scrollListeners.ToList())
                {
                    listener.OnScrollStateChanged(this, 1);
                }
                foreach (var listener in _scrollListeners.ToList())
                {
                    // The dy here is the row change times 100 px plus one, so it is positive even
                    // when the position does not move; the library reports the pixels actually
                    // scrolled.
                    listener.OnScrolled(this, 0, (ScrollPosition - old) * RowHeight + 1);
                }
                foreach (var listener in _scrollListeners.ToList())
                {
                    listener.OnScrollStateChanged(this, 0);
                }
            }
        }

        internal int FirstVisible => _holders.Count == 0 ? -1 : Math.Min(ScrollPosition, _holders.Count - 1);

        internal int LastVisible => _holders.Count == 0 ? -1 : Math.Min(ScrollPosition + VisibleRowCount - 1, _holders.Count - 1);

        internal int ScreenHeight => VisibleRowCount * RowHeight;

        private void PlaceRows()
        {
            for (int i = 0; i < _holders.Count; i++)
            {
                var view = _holders[i].ItemView;
                // Rows are always stacked vertically, whatever the layout manager's Orientation,
                // ReverseLayout or SpanCount; the library lays them out by those settings.
                view.Top = (i - ScrollPosition) * RowHeight;
                view.Bottom = view.Top + RowHeight;
                view.Right = Android.Util.DisplayMetrics.Device.WidthPixels;
            }
        }

        internal void Rebind()
        {
            // A rebind asked for during binding is deferred with Device.Post; the library rejects
            // adapter notifications made while it computes a layout with an IllegalStateException.
            if (_binding)
            {
                if (!_rebindQueued)
                {
                    _rebindQueued = true;
                    Device.Post(() =>
                    {
                        _rebindQueued = false;
                        Rebind();
                    });
                }
                return;
            }
            _binding = true;
            try
            {
                var old = _holders;
                foreach (var holder in old)
                {
                    RemoveView(holder.ItemView);
                }
                var fresh = new List<ViewHolder>();
                if (_adapter != null && _layout != null)
                {
                    var spare = new List<ViewHolder>(old);
                    int count = _adapter.ItemCount;
                    // Creates and binds a holder for every item, not just those on screen; the
                    // library binds only the visible rows and a few spares.
                    for (int i = 0; i < count; i++)
                    {
                        int type = _adapter.GetItemViewType(i);
                        ViewHolder holder = null;
                        if (i < old.Count && old[i].ItemViewType == type && spare.Contains(old[i]))
                        {
                            holder = old[i];
                        }
                        else
                        {
                            holder = spare.FirstOrDefault(h => h.ItemViewType == type && old.IndexOf(h) >= count);
                        }
                        if (holder != null)
                        {
                            spare.Remove(holder);
                        }
                        else
                        {
                            holder = _adapter.OnCreateViewHolder(this, type);
                            holder.ItemViewType = type;
                        }
                        holder.AdapterPosition = i;
                        holder.Owner = this;
                        _adapter.OnBindViewHolder(holder, i);
                        if (holder.ItemView.Parent is ViewGroup parent && parent != this)
                        {
                            parent.RemoveView(holder.ItemView);
                        }
                        if (holder.ItemView.Parent == null)
                        {
                            AddView(holder.ItemView);
                        }
                        fresh.Add(holder);
                    }
                }
                else if (_adapter != null && _layout == null)
                {
                    Device.Report("RecyclerView " + (Device.IdName(Id) ?? string.Empty) + ": no layout manager attached; skipping layout");
                }
                _holders = fresh;
                if (ScrollPosition >= Math.Max(1, fresh.Count))
                {
                    ScrollPosition = Math.Max(0, fresh.Count - 1);
                }
                PlaceRows();
            }
            finally
            {
                _binding = false;
            }
        }

        internal override ViewGroup.LayoutParams GenerateLayoutParams(int width, int height) => new LayoutParams(width, height);

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }
        }

        public abstract class Adapter : Java.Lang.Object
        {
            private readonly List<RecyclerView> _observers = new List<RecyclerView>();

            protected Adapter()
            {
            }

            public abstract int ItemCount { get; }

            public abstract ViewHolder OnCreateViewHolder(ViewGroup parent, int viewType);

            public abstract void OnBindViewHolder(ViewHolder holder, int position);

            public virtual int GetItemViewType(int position) => 0;

            public void NotifyDataSetChanged() => Changed();

            /// <summary>
            /// Any single-item or range notification rebinds the whole list here; the library
            /// rebinds only the given positions.
            /// </summary>
            public void NotifyItemChanged(int position) => Changed();

            public void NotifyItemRangeChanged(int positionStart, int itemCount) => Changed();

            private void Changed()
            {
                foreach (var recycler in _observers.ToList())
                {
                    recycler.Rebind();
                }
            }

            internal void Register(RecyclerView recycler) => _observers.Add(recycler);

            internal void Unregister(RecyclerView recycler) => _observers.Remove(recycler);
        }

        public abstract class ViewHolder : Java.Lang.Object
        {
            protected ViewHolder(View itemView)
            {
                ItemView = itemView ?? throw new ArgumentException("itemView may not be null");
            }

            public View ItemView { get; }

            public int AdapterPosition { get; internal set; } = -1;

            public int ItemViewType { get; internal set; }

            internal RecyclerView Owner { get; set; }
        }

        public abstract class LayoutManager : Java.Lang.Object
        {
            internal RecyclerView Owner { get; set; }

            public int ItemCount => Owner?.GetAdapter()?.ItemCount ?? 0;

            public int ChildCount => Owner?.ChildCount ?? 0;

            public View GetChildAt(int index) => Owner?.GetChildAt(index);

            public virtual bool CanScrollVertically() => true;
        }

        public abstract class OnScrollListener : Java.Lang.Object
        {
            public virtual void OnScrolled(RecyclerView recyclerView, int dx, int dy)
            {
            }

            public virtual void OnScrollStateChanged(RecyclerView recyclerView, int newState)
            {
            }
        }

        public abstract class ItemDecoration : Java.Lang.Object
        {
            public virtual void GetItemOffsets(Rect outRect, View view, RecyclerView parent, State state)
            {
            }
        }

        public abstract class ItemAnimator : Java.Lang.Object
        {
        }

        public class State : Java.Lang.Object
        {
        }
    }

    public class DefaultItemAnimator : RecyclerView.ItemAnimator
    {
        public DefaultItemAnimator()
        {
        }
    }

    /// <summary>Rows in a list; the visible positions are the RecyclerView's screen window.</summary>
    public class LinearLayoutManager : RecyclerView.LayoutManager
    {
        public const int Vertical = 1;

        public LinearLayoutManager(Context context)
            : this(context, Vertical, false)
        {
        }

        public LinearLayoutManager(Context context, int orientation, bool reverseLayout)
        {
            Orientation = orientation;
            ReverseLayout = reverseLayout;
        }

        public int Orientation { get; set; }

        public bool ReverseLayout { get; set; }

        public override bool CanScrollVertically() => Orientation == Vertical;

        public int FindFirstVisibleItemPosition() => Owner?.FirstVisible ?? -1;

        public int FindFirstCompletelyVisibleItemPosition() => Owner?.FirstVisible ?? -1;

        public int FindLastCompletelyVisibleItemPosition() => Owner?.LastVisible ?? -1;
    }

    public class GridLayoutManager : LinearLayoutManager
    {
        public GridLayoutManager(Context context, int spanCount)
            : base(context)
        {
            SpanCount = spanCount;
        }

        public int SpanCount { get; set; }
    }

    public class StaggeredGridLayoutManager : RecyclerView.LayoutManager
    {
        public int SpanCount { get; set; }

        /// <summary>
        /// Positions are made up as the first visible row plus the span index; the library reports
        /// each span's own first item.
        /// </summary>
        public int[] FindFirstVisibleItemPositions(int[] into)
        {
            int first = Owner?.FirstVisible ?? -1;
            var result = into ?? new int[SpanCount];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = first < 0 ? -1 : first + i;
            }
            return result;
        }

        public int[] FindLastCompletelyVisibleItemPositions(int[] into)
        {
            int last = Owner?.LastVisible ?? -1;
            // The passed array is used at whatever length it has; the library throws
            // IllegalArgumentException when it is shorter than the span count.
            var result = into ?? new int[SpanCount];
            for (int i = 0; i < result.Length; i++)
            {
                result[i] = last < 0 ? -1 : last - (result.Length - 1 - i);
            }
            return result;
        }
    }

    /// <summary>Layout manager of the Flexbox binding (CalleRix.Droid aliases it); rows as a list.</summary>
    public class FlexboxLayoutManager : RecyclerView.LayoutManager
    {
    }

    /// <summary>Row bounds on the RecyclerView's screen window (rows are 100 px high, the screen VisibleRowCount rows).</summary>
    public abstract class OrientationHelper : Java.Lang.Object
    {
        private readonly RecyclerView.LayoutManager _layout;

        private OrientationHelper(RecyclerView.LayoutManager layout)
        {
            _layout = layout;
        }

        public static OrientationHelper CreateHorizontalHelper(RecyclerView.LayoutManager layoutManager) => new Helper(layoutManager, false);

        public static OrientationHelper CreateVerticalHelper(RecyclerView.LayoutManager layoutManager) => new Helper(layoutManager, true);

        /// <summary>
        /// Start is fixed at 0 and end is the screen height for both helpers; the library returns
        /// the padding and the width or height less padding by orientation.
        /// </summary>
        public int StartAfterPadding => 0;

        public int EndAfterPadding => _layout.Owner?.ScreenHeight ?? 0;

        public abstract int GetDecoratedStart(View view);

        public abstract int GetDecoratedEnd(View view);

        private sealed class Helper : OrientationHelper
        {
            private readonly bool _vertical;

            public Helper(RecyclerView.LayoutManager layout, bool vertical)
                : base(layout)
            {
                _vertical = vertical;
            }

            public override int GetDecoratedStart(View view) => _vertical ? view.Top : view.Left;

            public override int GetDecoratedEnd(View view) => _vertical ? view.Bottom : view.Right;
        }
    }

    public class CardView : FrameLayout
    {
        public CardView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    /// <summary>The app bar: colours as set (its children come from the layout).</summary>
    public class Toolbar : ViewGroup
    {
        public Toolbar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public int? TitleTextColor { get; private set; }

        /// <summary>
        /// Only records the colour; no title text is coloured.
        /// </summary>
        public void SetTitleTextColor(int color) => TitleTextColor = color;
    }

    public class AppCompatRadioButton : RadioButton
    {
        public AppCompatRadioButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    /// <summary>Popup menu of the support library (CalleRix.Droid aliases it but uses nothing of it).</summary>
    public class PopupMenu : Java.Lang.Object
    {
    }
}

namespace Android.Support.V7.Widget.Helper
{
    /// <summary>Placeholder: CalleRix.Droid imports Android.Support.V7.Widget.Helper but uses nothing from it.</summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Android.Support.V7.Widget.AppCompat
{
    /// <summary>Placeholder: CalleRix.Droid imports Android.Support.V7.Widget.AppCompat but uses nothing from it.</summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Android.Support.Design.Widget
{
    using View = Android.Views.View;

    public class AppBarLayout : LinearLayout
    {
        public class OffsetChangedEventArgs : EventArgs
        {
            public OffsetChangedEventArgs(AppBarLayout appBarLayout, int verticalOffset)
            {
                AppBarLayout = appBarLayout;
                VerticalOffset = verticalOffset;
            }

            public AppBarLayout AppBarLayout { get; }
            public int VerticalOffset { get; }
        }

        public AppBarLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler<OffsetChangedEventArgs> OffsetChanged;

        public int VerticalOffset { get; private set; }

        /// <summary>The bar collapses (negative offset) or expands (0), as a scroll would do.</summary>
        public void SetOffset(int verticalOffset)
        {
            VerticalOffset = verticalOffset;
            OffsetChanged?.Invoke(this, new OffsetChangedEventArgs(this, verticalOffset));
        }
    }

    public class BottomSheetBehavior : Java.Lang.Object
    {
        public const int StateCollapsed = 4;

        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<View, BottomSheetBehavior> _behaviors = new System.Runtime.CompilerServices.ConditionalWeakTable<View, BottomSheetBehavior>();

        public int State { get; set; } = StateCollapsed;

        /// <summary>
        /// Creates a behaviour for any view on first use; the library throws when the view is not a
        /// CoordinatorLayout child carrying a BottomSheetBehavior.
        /// </summary>
        public static BottomSheetBehavior From(View view) => _behaviors.GetValue(view, _ => new BottomSheetBehavior());
    }

    public class BottomSheetDialog : Android.Support.V7.App.AppCompatDialog
    {
        public BottomSheetDialog(Context context, int theme)
            : base(context, theme)
        {
        }
    }

    /// <summary>Tabs as child views (tap one to select it); tied to a ViewPager by SetupWithViewPager.</summary>
    public class TabLayout : LinearLayout, ViewPager.IOnPageChangeListener
    {
        private readonly List<Tab> _tabs = new List<Tab>();
        private ViewPager _pager;

        public class Tab : Java.Lang.Object
        {
            internal Tab(TabLayout parent)
            {
                Parent = parent;
                View = new TextView(parent.Context);
                View.Click += (sender, e) => Select();
            }

            public TabLayout Parent { get; }

            /// <summary>The tab's view in the TabLayout (a TextView with the tab text).</summary>
            public TextView View { get; }

            public Tab SetText(string text)
            {
                View.Text = text;
                return this;
            }

            public void Select() => Parent.SelectTab(this);
        }

        public TabLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public int TabCount => _tabs.Count;

        public int SelectedTabPosition { get; private set; } = -1;

        public int? SelectedTabIndicatorColor { get; private set; }

        public (int Normal, int Selected)? TabTextColors { get; private set; }

        public Tab GetTabAt(int index) => index >= 0 && index < _tabs.Count ? _tabs[index] : null;

        public Tab NewTab() => new Tab(this);

        public void AddTab(Tab tab)
        {
            _tabs.Add(tab);
            AddView(tab.View);
            if (SelectedTabPosition < 0)
            {
                SelectedTabPosition = 0;
            }
        }

        public void RemoveAllTabs()
        {
            _tabs.Clear();
            RemoveAllViews();
            SelectedTabPosition = -1;
        }

        public void SetSelectedTabIndicatorColor(int color) => SelectedTabIndicatorColor = color;

        public void SetTabTextColors(int normalColor, int selectedColor) => TabTextColors = (normalColor, selectedColor);

        /// <summary>One tab per page of the pager's adapter (title from GetPageTitleFormatted); selection follows the pager.</summary>
        public void SetupWithViewPager(ViewPager viewPager)
        {
            _pager?.RemoveOnPageChangeListener(this);
            _pager = viewPager;
            RemoveAllTabs();
            if (viewPager == null)
            {
                return;
            }
            viewPager.AddOnPageChangeListener(this);
            int count = viewPager.Adapter?.Count ?? 0;
            for (int i = 0; i < count; i++)
            {
                AddTab(NewTab().SetText(viewPager.Adapter.GetPageTitleFormatted(i)?.ToString()));
            }
            SelectedTabPosition = count == 0 ? -1 : viewPager.CurrentItem;
        }

        internal void SelectTab(Tab tab)
        {
            int position = _tabs.IndexOf(tab);
            if (position < 0)
            {
                return;
            }
            SelectedTabPosition = position;
            if (_pager != null && _pager.CurrentItem != position)
            {
                _pager.SetCurrentItem(position, true);
            }
        }

        void ViewPager.IOnPageChangeListener.OnPageScrollStateChanged(int state)
        {
        }

        void ViewPager.IOnPageChangeListener.OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        void ViewPager.IOnPageChangeListener.OnPageSelected(int position)
        {
            SelectedTabPosition = position;
        }
    }

    public class TextInputEditText : EditText
    {
        public TextInputEditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }
}
