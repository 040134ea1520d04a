// Stand-in for Android.Views and Android.Views.InputMethods (Mono.Android): View and ViewGroup keep their state
// (id, visibility, enabled, tag, background, focus) and raise their events when Device acts on them; menus, windows.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8
    }

    [Flags]
    public enum GravityFlags
    {
        Left = 3
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Mask = 255
    }

    public class MotionEvent : Java.Lang.Object
    {
        public MotionEvent(MotionEventActions action, float x = 0, float y = 0)
        {
            Action = action;
            _x = x;
            _y = y;
        }

        private readonly float _x;
        private readonly float _y;

        public MotionEventActions Action { get; }
    }

    public interface IViewParent
    {
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    /// <summary>A view: state kept as set, events raised by PerformClick, RequestFocus and the Device's actions.</summary>
    public class View : Java.Lang.Object
    {
        private static View _focused;
        private ViewStates _visibility;
        private bool _focusable;
        private Drawable _background;

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus)
            {
                HasFocus = hasFocus;
            }

            public bool HasFocus { get; }
        }

        public View(Context context)
        {
            Context = context;
        }

        public View(Context context, IAttributeSet attrs)
            : this(context)
        {
        }

        public event EventHandler Click;
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        public Context Context { get; internal set; }

        public int Id { get; set; } = -1;

        /// <summary>The XML tag the view was inflated from (null when built in code).</summary>
        public string LayoutTag { get; internal set; }

        public virtual ViewStates Visibility
        {
            get { return _visibility; }
            set { _visibility = value; }
        }

        public virtual bool Enabled { get; set; } = true;

        public bool Clickable { get; set; }

        public bool Focusable
        {
            get { return _focusable; }
            set
            {
                _focusable = value;
                if (!value)
                {
                    FocusableInTouchMode = false;
                }
            }
        }

        /// <summary>A tap on such a view first only gives it focus (as on a touch screen); EditText has it.</summary>
        public bool FocusableInTouchMode { get; set; }

        public Java.Lang.Object Tag { get; set; }

        public float Alpha { get; set; } = 1f;

        public float RotationX { get; set; }

        public int Left { get; set; }
        public int Top { get; set; }
        public int Right { get; set; }
        public int Bottom { get; set; }

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public Drawable Background
        {
            get { return _background; }
            set
            {
                _background = value;
                BackgroundColor = value is ColorDrawable cd ? cd.Color.ToArgb() : (int?)null;
            }
        }

        /// <summary>The colour last set as background (SetBackgroundColor or a ColorDrawable), for screen dumps.</summary>
        public int? BackgroundColor { get; private set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public IViewParent Parent { get; internal set; }

        /// <summary>
        /// Each view gets its own token at construction in this stub. Android gives null while the
        /// view is not attached to a window, and the same token to every view in one window.
        /// </summary>
        public Android.OS.IBinder WindowToken { get; } = new Binder();

        /// <summary>The touch listener set with SetOnTouchListener.</summary>
        public IOnTouchListener TouchListener { get; private set; }

        /// <summary>True when a tap does something (a Click handler).</summary>
        public virtual bool HasClickHandlers => Click != null;

        public bool IsFocused => _focused == this;

        public void SetBackgroundColor(Color color)
        {
            _background = new ColorDrawable(color);
            BackgroundColor = color.ToArgb();
        }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }

        public void SetOnTouchListener(IOnTouchListener listener)
        {
            TouchListener = listener;
        }

        /// <summary>Raises Click (as a tap does); CompoundButtons toggle first. True when someone listened.</summary>
        public virtual bool PerformClick()
        {
            bool handled = HasClickHandlers;
            Click?.Invoke(this, EventArgs.Empty);
            return handled;
        }

        /// <summary>Gives the view focus: FocusChange(false) on the old focused view, FocusChange(true) on this one.</summary>
        public bool RequestFocus()
        {
            // Focus is always taken and true returned here, whatever Focusable, Enabled or
            // Visibility say, and one static field holds the focus for all windows. Android
            // returns false and leaves focus where it was for a view that cannot take focus, and
            // tracks focus per window.
            if (_focused == this)
            {
                return true;
            }
            var old = _focused;
            _focused = this;
            old?.FocusChange?.Invoke(old, new FocusChangeEventArgs(false));
            FocusChange?.Invoke(this, new FocusChangeEventArgs(true));
            return true;
        }

        public View FindViewById(int id)
        {
            if (id == -1)
            {
                return null;
            }
            return Device.Walk(this).FirstOrDefault(v => v.Id == id);
        }

        public T FindViewById<T>(int id) where T : View
        {
            var view = FindViewById(id);
            if (view == null)
            {
                return null;
            }
            if (view is T typed)
            {
                return typed;
            }
            throw new InvalidCastException("View " + (Device.IdName(id) ?? id.ToString()) + " is " + view.GetType().FullName + ", not " + typeof(T).FullName);
        }

        /// <summary>
        /// Does nothing in this stub; Android schedules a redraw of the view.
        /// </summary>
        public void Invalidate()
        {
        }

        public override string ToString()
        {
            string name = Device.IdName(Id);
            return GetType().Name + (name == null ? string.Empty : " #" + name);
        }

        private sealed class Binder : Java.Lang.Object, Android.OS.IBinder
        {
        }
    }

    /// <summary>A view holding child views; unknown layout tags with children become one.</summary>
    public class ViewGroup : View, IViewParent
    {
        private readonly List<View> _children = new List<View>();

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }

        public ViewGroup(Context context)
            : base(context)
        {
        }

        public ViewGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public int ChildCount => _children.Count;

        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;

        public int IndexOfChild(View child) => _children.IndexOf(child);

        /// <summary>
        /// Ignored in this stub; Android records the flag and passes the request up to its own
        /// parent.
        /// </summary>
        public void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
        }

        public void AddView(View child) => AddView(child, -1, null);

        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child == null)
            {
                throw new ArgumentNullException(nameof(child));
            }
            if (child.Parent != null)
            {
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            if (@params != null)
            {
                child.LayoutParameters = @params;
            }
            else if (child.LayoutParameters == null)
            {
                child.LayoutParameters = GenerateDefaultLayoutParams();
            }
            child.Parent = this;
            // An index below zero or past the end appends here. Android appends only for a
            // negative index and throws IndexOutOfBoundsException for one greater than the child
            // count.
            if (index < 0 || index > _children.Count)
            {
                _children.Add(child);
            }
            else
            {
                _children.Insert(index, child);
            }
        }

        public virtual void RemoveView(View view)
        {
            if (view != null && _children.Remove(view))
            {
                view.Parent = null;
            }
        }

        public virtual void RemoveAllViews()
        {
            foreach (var child in _children)
            {
                child.Parent = null;
            }
            _children.Clear();
        }

        /// <summary>False for a child the group does not show now (pages of a ViewPager other than the current one, closed drawers).</summary>
        internal virtual bool IsChildShown(View child) => true;

        /// <summary>Layout params a child of this group gets from its XML (layout_width, layout_height).</summary>
        internal virtual LayoutParams GenerateLayoutParams(int width, int height) => new MarginLayoutParams(width, height);

        internal virtual LayoutParams GenerateDefaultLayoutParams() => GenerateLayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
    }

    public enum SoftInput
    {
        AdjustResize = 16,
        AdjustPan = 32,
        AdjustNothing = 48
    }

    [Flags]
    public enum WindowManagerFlags
    {
        TranslucentStatus = 0x04000000,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000)
    }

    public enum WindowFeatures
    {
        NoTitle = 1
    }

    public class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams()
            : base(MatchParent, MatchParent)
        {
        }
    }

    /// <summary>The window of an activity or a dialog: flags, colours and size kept as set.</summary>
    public class Window : Java.Lang.Object
    {
        private readonly Func<View> _decor;

        internal Window(Func<View> decor)
        {
            _decor = decor;
        }

        public WindowManagerFlags Flags { get; private set; }
        public Drawable Background { get; private set; }
        public int? StatusBarColor { get; private set; }
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();

        public void AddFlags(WindowManagerFlags flags) => Flags |= flags;

        public void ClearFlags(WindowManagerFlags flags) => Flags &= ~flags;

        public void SetBackgroundDrawable(Drawable drawable) => Background = drawable;

        public void SetLayout(int width, int height)
        {
            Attributes.Width = width;
            Attributes.Height = height;
        }

        public void SetStatusBarColor(Color color) => StatusBarColor = color.ToArgb();
    }

    public interface IMenuItem
    {
        int ItemId { get; }
        View ActionView { get; }
        bool IsVisible { get; }
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetTitle(Java.Lang.ICharSequence title);
        IMenuItem SetVisible(bool visible);
    }

    public interface IMenu
    {
        IMenuItem FindItem(int id);
        IMenuItem GetItem(int index);
        int Size();
        IMenuItem Add(int groupId, int itemId, int order, string title);
    }

    /// <summary>An options-menu item (from menu XML or the up button).</summary>
    public class StandInMenuItem : Java.Lang.Object, IMenuItem
    {
        public StandInMenuItem(IMenu menu, int id, string title)
        {
            Menu = menu;
            ItemId = id;
            Title = title;
        }

        public IMenu Menu { get; }
        public int ItemId { get; }
        public string Title { get; private set; }
        public string Icon { get; private set; }
        public View ActionView { get; private set; }
        public bool IsVisible { get; private set; } = true;

        public IMenuItem SetIcon(int iconRes)
        {
            Icon = Drawable.FromResource(iconRes).Description;
            return this;
        }

        public IMenuItem SetTitle(Java.Lang.ICharSequence title)
        {
            Title = title?.ToString();
            return this;
        }

        public IMenuItem SetVisible(bool visible)
        {
            IsVisible = visible;
            return this;
        }

        public IMenuItem SetActionView(View view)
        {
            ActionView = view;
            return this;
        }

        internal void SetIconName(string icon) => Icon = icon;

        public override string ToString() => (Device.IdName(ItemId) ?? ItemId.ToString()) + " \"" + Title + "\"";
    }

    /// <summary>An options menu: the items OnCreateOptionsMenu inflated or added.</summary>
    public class StandInMenu : Java.Lang.Object, IMenu
    {
        private readonly List<StandInMenuItem> _items = new List<StandInMenuItem>();

        public IReadOnlyList<StandInMenuItem> Items => _items;

        public IMenuItem FindItem(int id) => _items.FirstOrDefault(i => i.ItemId == id);

        public IMenuItem GetItem(int index) => _items[index];

        public int Size() => _items.Count;

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            // groupId and order are ignored and items keep the order of the calls. Android places
            // items by their order value.
            var item = new StandInMenuItem(this, itemId, title);
            _items.Add(item);
            return item;
        }

        internal StandInMenuItem AddItem(int id, string title)
        {
            var item = new StandInMenuItem(this, id, title);
            _items.Add(item);
            return item;
        }
    }

    /// <summary>Reads Resources/menu/NAME.xml: item id, title, icon, visible, actionLayout.</summary>
    public class MenuInflater : Java.Lang.Object
    {
        private readonly Context _context;

        public MenuInflater(Context context)
        {
            _context = context;
        }

        public void Inflate(int menuRes, IMenu menu)
        {
            string name = Content.Res.ResourceTable.NameOf("menu", menuRes);
            var document = name == null ? null : Content.Res.ResourceTable.GetXml("menu", name);
            // A missing menu resource is only reported here and the menu stays as it was. Android
            // throws Resources.NotFoundException.
            if (document == null)
            {
                Device.Report("menu not found: " + (name ?? "0x" + menuRes.ToString("x")));
                return;
            }
            foreach (var element in document.Root.Descendants().Where(e => e.Name.LocalName == "item"))
            {
                string id = LayoutBuilder.Attr(element, "id");
                int itemId = 0;
                if (id != null && Content.Res.ResourceTable.TryParseReference(id, out _, out var idName))
                {
                    itemId = Content.Res.ResourceTable.IdFor(idName);
                }
                var item = menu is StandInMenu standIn
                    ? standIn.AddItem(itemId, Content.Res.ResourceTable.ResolveText(LayoutBuilder.Attr(element, "title")))
                    : (StandInMenuItem)menu.Add(0, itemId, 0, Content.Res.ResourceTable.ResolveText(LayoutBuilder.Attr(element, "title")));
                item.SetIconName(LayoutBuilder.Attr(element, "icon"));
                if (LayoutBuilder.Attr(element, "visible") == "false")
                {
                    item.SetVisible(false);
                }
                string actionLayout = LayoutBuilder.Attr(element, "actionLayout");
                if (actionLayout != null && Content.Res.ResourceTable.TryParseReference(actionLayout, out _, out var layoutName))
                {
                    int layoutId = Content.Res.ResourceTable.ValueOf("layout", layoutName);
                    item.SetActionView(new LayoutInflater(_context).Inflate(layoutId, null, false));
                }
            }
        }
    }

    /// <summary>Builds view trees from the app's Resources/layout/NAME.xml.</summary>
    public class LayoutInflater : Java.Lang.Object
    {
        internal LayoutInflater(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public static LayoutInflater FromContext(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot) => LayoutBuilder.Inflate(Context, resource, root, attachToRoot);
    }
}

namespace Android.OS
{
    public interface IBinder
    {
    }
}

namespace Android.Views.InputMethods
{
    public enum HideSoftInputFlags
    {
        None = 0
    }

    /// <summary>The soft keyboard: only whether it is shown.</summary>
    public class InputMethodManager : Java.Lang.Object
    {
        internal static readonly InputMethodManager Instance = new InputMethodManager();

        public bool KeyboardShown { get; private set; }

        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
        {
            // Both arguments are ignored and the keyboard always counts as hidden. Android acts
            // only when the token belongs to the window that currently has input.
            KeyboardShown = false;
            return true;
        }
    }
}

namespace Android.Views.Animations
{
    /// <summary>Placeholder: CalleRix.Droid imports Android.Views.Animations but uses nothing from it.</summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Android.Animation
{
    /// <summary>Placeholder: CalleRix.Droid imports Android.Animation but uses nothing from it.</summary>
    public static class NamespacePlaceholder
    {
    }
}
