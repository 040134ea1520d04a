// Stand-in for Android.Widget (Mono.Android): text, buttons, checkable buttons, images, layouts, ListView with
// BaseAdapter (rows built by GetView and rebuilt on NotifyDataSetChanged), Toast (kept for Device.TakeToasts), DatePicker.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Text.Style;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1
    }

    public enum ToastLength
    {
        Short = 0,
        Long = 1
    }

    /// <summary>Text with its colour, size, typeface and spans; setting Text raises TextChanged.</summary>
    public class TextView : View
    {
        private string _text = string.Empty;
        private Java.Lang.ICharSequence _formatted;

        public TextView(Context context)
            : base(context)
        {
        }

        public TextView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public string Text
        {
            get { return _text; }
            set
            {
                _formatted = null;
                SetTextInternal(value ?? string.Empty, true);
            }
        }

        /// <summary>Text with spans (SpannableString, Html.FromHtml); Text is its plain string.</summary>
        public Java.Lang.ICharSequence TextFormatted
        {
            get { return _formatted ?? new SpannableString(_text); }
            set
            {
                SetTextInternal(value?.ToString() ?? string.Empty, true);
                _formatted = value;
            }
        }

        public string Hint { get; set; }

        /// <summary>ARGB of the text colour last set (null: theme default).</summary>
        public int? CurrentTextColor { get; private set; }

        public float TextSize { get; set; } = 14f;

        public Typeface Typeface { get; set; }

        public TypefaceStyle TypefaceStyle { get; private set; }

        public TextUtils.TruncateAt Ellipsize { get; set; }

        public IMovementMethod MovementMethod { get; set; }

        public ITransformationMethod TransformationMethod { get; set; }

        public PaintFlags PaintFlags { get; set; } = PaintFlags.AntiAlias;

        public int MaxLines { get; private set; } = int.MaxValue;

        public override bool HasClickHandlers => base.HasClickHandlers || ClickableSpans.Any();

        /// <summary>The ClickableSpans of TextFormatted (links in the text).</summary>
        public IReadOnlyList<ClickableSpan> ClickableSpans
        {
            get
            {
                return _formatted is SpannableString spannable ? spannable.Spans.Select(s => s.Span).OfType<ClickableSpan>().ToList() : new List<ClickableSpan>();
            }
        }

        private void SetTextInternal(string value, bool notify)
        {
            string old = _text;
            _text = value;
            if (notify)
            {
                TextChanged?.Invoke(this, new TextChangedEventArgs(value, 0, old.Length, value.Length));
            }
        }

        internal void SetTextFromLayout(string text)
        {
            _formatted = null;
            SetTextInternal(text ?? string.Empty, false);
        }

        public void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();

        /// <summary>
        /// The unit is ignored and the number is stored as given. Android converts it to pixels
        /// with the unit, and TextSize reads back that pixel size.
        /// </summary>
        public void SetTextSize(ComplexUnitType unit, float size) => TextSize = size;

        public void SetTypeface(Typeface tf, TypefaceStyle style)
        {
            Typeface = tf;
            TypefaceStyle = style;
        }

        public void SetMaxLines(int maxLines) => MaxLines = maxLines;

        /// <summary>A tap on text with links (and no Click handler) follows the first link.</summary>
        public override bool PerformClick()
        {
            // Android's PerformClick does not follow links. A link is opened through the
            // MovementMethod at the touched position. Here a click with no Click handler opens the
            // first link.
            if (!base.HasClickHandlers && ClickableSpans.Count > 0)
            {
                ClickableSpans[0].OnClick(this);
                return true;
            }
            return base.PerformClick();
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Init();
        }

        private void Init()
        {
            Focusable = true;
            FocusableInTouchMode = true;
            Clickable = true;
        }

        public int SelectionStart { get; private set; }

        public void SetSelection(int index)
        {
            SelectionStart = index;
        }
    }

    public class Button : TextView
    {
        public Button(Context context)
            : base(context)
        {
            Clickable = true;
            Focusable = true;
        }

        public Button(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Clickable = true;
            Focusable = true;
        }
    }

    /// <summary>A two-state button: a tap toggles Checked and raises CheckedChange, then Click.</summary>
    public class CompoundButton : Button
    {
        private bool _checked;

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked)
            {
                IsChecked = isChecked;
            }

            public bool IsChecked { get; }
        }

        public CompoundButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public ColorStateList ButtonTintList { get; set; }

        public virtual bool Checked
        {
            get { return _checked; }
            set
            {
                if (_checked == value)
                {
                    return;
                }
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                OnCheckedSet(value);
            }
        }

        internal void SetCheckedFromLayout(bool value) => _checked = value;

        internal virtual void OnCheckedSet(bool value)
        {
        }

        public override bool HasClickHandlers => true;

        public virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            Toggle();
            return base.PerformClick();
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    /// <summary>A tap only checks it; inside a RadioGroup the others get unchecked.</summary>
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public override void Toggle()
        {
            if (!Checked)
            {
                Checked = true;
            }
        }

        internal override void OnCheckedSet(bool value)
        {
            if (value && Parent is RadioGroup group)
            {
                group.OnChildChecked(this);
            }
        }
    }

    public class RadioGroup : LinearLayout
    {
        private IOnCheckedChangeListener _listener;

        public interface IOnCheckedChangeListener
        {
            void OnCheckedChanged(RadioGroup group, int checkedId);
        }

        public RadioGroup(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public int CheckedRadioButtonId { get; private set; } = -1;

        public void SetOnCheckedChangeListener(IOnCheckedChangeListener listener) => _listener = listener;

        internal void OnChildChecked(RadioButton checkedButton)
        {
            for (int i = 0; i < ChildCount; i++)
            {
                if (GetChildAt(i) is RadioButton other && other != checkedButton)
                {
                    other.Checked = false;
                }
            }
            CheckedRadioButtonId = checkedButton.Id;
            _listener?.OnCheckedChanged(this, checkedButton.Id);
        }
    }

    /// <summary>An image: what it shows (resource name, bitmap source or URL asked for) and its colour filter.</summary>
    public class ImageView : View
    {
        public ImageView(Context context)
            : base(context)
        {
        }

        public ImageView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public Drawable Drawable { get; private set; }

        /// <summary>"drawable/x", a file, or "url:..." (Picasso), for screen dumps.</summary>
        public string Image { get; internal set; }

        public int? ColorFilter { get; private set; }

        public void SetImageResource(int resId)
        {
            Drawable = Drawable.FromResource(resId);
            Image = Drawable.Description;
        }

        public void SetImageDrawable(Drawable drawable)
        {
            Drawable = drawable;
            Image = drawable?.Description;
        }

        public void SetColorFilter(Color color) => ColorFilter = color.ToArgb();

        public void ClearColorFilter() => ColorFilter = null;
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context)
            : base(context)
        {
        }

        public ProgressBar(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public Drawable IndeterminateDrawable { get; set; } = Drawable.FromName("progress");

        public ColorStateList IndeterminateTintList { get; set; }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context)
            : base(context)
        {
        }

        public FrameLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }
        }

        internal override ViewGroup.LayoutParams GenerateLayoutParams(int width, int height) => new LayoutParams(width, height);
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context)
            : base(context)
        {
        }

        public LinearLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public Orientation Orientation { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }

            public float Weight { get; set; }
        }

        internal override ViewGroup.LayoutParams GenerateLayoutParams(int width, int height) => new LayoutParams(width, height);
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height)
                : base(width, height)
            {
            }
        }

        internal override ViewGroup.LayoutParams GenerateLayoutParams(int width, int height) => new LayoutParams(width, height);
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    public class AdapterView : ViewGroup
    {
        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Parent = parent;
                View = view;
                Position = position;
                Id = id;
            }

            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }

        public AdapterView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }
    }

    /// <summary>Rows come from the adapter's GetView (convert views reused) and are rebuilt on NotifyDataSetChanged.</summary>
    public class ListView : AdapterView
    {
        private BaseAdapter _adapter;
        private readonly List<View> _rows = new List<View>();

        public ListView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public BaseAdapter Adapter
        {
            get { return _adapter; }
            set
            {
                _adapter?.Unregister(this);
                _adapter = value;
                _adapter?.Register(this);
                _rows.Clear();
                // Rows are built at once when the adapter is set. Android builds them later,
                // during layout.
                Populate();
            }
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public IReadOnlyList<View> Rows => _rows.ToList();

        public override bool HasClickHandlers => ItemClick != null;

        /// <summary>A tap on row POS (no child took it): ItemClick. False without a handler.</summary>
        public bool PerformItemClick(int position)
        {
            if (ItemClick == null || position < 0 || position >= _rows.Count)
            {
                return false;
            }
            ItemClick(this, new ItemClickEventArgs(this, _rows[position], position, _adapter?.GetItemId(position) ?? position));
            return true;
        }

        internal void Populate()
        {
            var old = _rows.ToList();
            RemoveAllViews();
            _rows.Clear();
            if (_adapter == null)
            {
                return;
            }
            // Every item gets a row here, with the old row at the same position offered as the
            // convert view. Android builds rows only for the visible items and recycles views by
            // view type.
            int count = _adapter.Count;
            for (int i = 0; i < count; i++)
            {
                var convert = i < old.Count ? old[i] : null;
                var row = _adapter.GetView(i, convert, this);
                if (row == null)
                {
                    continue;
                }
                if (row.Parent is ViewGroup parent && parent != this)
                {
                    parent.RemoveView(row);
                }
                if (row.Parent == null)
                {
                    AddView(row);
                }
                _rows.Add(row);
            }
        }
    }

    /// <summary>Base of list adapters: NotifyDataSetChanged rebuilds the rows of the lists showing it.</summary>
    public abstract class BaseAdapter : Java.Lang.Object
    {
        private readonly List<ListView> _observers = new List<ListView>();

        protected BaseAdapter()
        {
        }

        public abstract int Count { get; }

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        public virtual void NotifyDataSetChanged()
        {
            // Each list showing the adapter rebuilds its rows before this returns. Android only
            // marks the lists for a new layout.
            foreach (var list in _observers.ToList())
            {
                list.Populate();
            }
        }

        internal void Register(ListView list) => _observers.Add(list);

        internal void Unregister(ListView list) => _observers.Remove(list);
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
    }

    /// <summary>A toast: kept from Show until Device.TakeToasts.</summary>
    public class Toast : Java.Lang.Object
    {
        private Toast(Context context, string text, ToastLength duration)
        {
            Context = context;
            Text = text;
            Duration = duration;
        }

        public Context Context { get; }
        public string Text { get; private set; }
        public ToastLength Duration { get; set; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context, text, duration);

        public void Show() => Device.RunOnUi(() => Device.AddToast(this));

        public override string ToString() => Text;
    }

    /// <summary>A date (month 0-based, as Java) with limits in milliseconds.</summary>
    public class DatePicker : FrameLayout
    {
        public DatePicker(Context context)
            : base(context)
        {
            var today = DateTime.Today;
            UpdateDate(today.Year, today.Month - 1, today.Day);
        }

        public int Year { get; private set; }
        public int Month { get; private set; }
        public int DayOfMonth { get; private set; }
        public long MinDate { get; set; }
        public long MaxDate { get; set; }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            // The date is stored as given, without checking it against MinDate and MaxDate.
            // Android clamps it into that range.
            Year = year;
            Month = month;
            DayOfMonth = dayOfMonth;
        }
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(IEnumerable<char> text, int start, int before, int after)
        {
            Text = text;
            Start = start;
            BeforeCount = before;
            AfterCount = after;
        }

        /// <summary>The text (a string: Text.ToString() gives it).</summary>
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    [Flags]
    public enum SpanTypes
    {
        ExclusiveExclusive = 33,
        ExclusiveInclusive = 34
    }

    public interface ISpanned : Java.Lang.ICharSequence
    {
    }

    /// <summary>Text with spans (colour, size, clickable) kept as (span, start, end).</summary>
    public class SpannableString : Java.Lang.Object, ISpanned
    {
        private readonly string _text;
        private readonly List<(Java.Lang.Object Span, int Start, int End)> _spans = new List<(Java.Lang.Object, int, int)>();

        public SpannableString(string source)
        {
            _text = source ?? string.Empty;
        }

        public IReadOnlyList<(Java.Lang.Object Span, int Start, int End)> Spans => _spans;

        public int Length() => _text.Length;

        public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
        {
            if (start < 0 || end > _text.Length || start > end)
            {
                throw new IndexOutOfRangeException("setSpan (" + start + " ... " + end + ") ends beyond length " + _text.Length);
            }
            // The flags are not kept in this stub. Android stores them with the span.
            _spans.Add((what, start, end));
        }

        public override string ToString() => _text;
    }

    public static class Html
    {
        /// <summary>The text of HTML: tags dropped (br and p become line breaks), entities decoded.</summary>
        public static ISpanned FromHtml(string source)
        {
            string text = source ?? string.Empty;
            // Only the plain text is produced: all tags are dropped, no spans are made and the
            // result is trimmed. Android turns tags such as b, i and a into styling and link
            // spans.
            text = System.Text.RegularExpressions.Regex.Replace(text, @"<\s*(br|/p)\s*/?>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            text = System.Text.RegularExpressions.Regex.Replace(text, "<[^>]*>", string.Empty);
            return new SpannableString(System.Net.WebUtility.HtmlDecode(text).Trim());
        }
    }

    public class TextUtils : Java.Lang.Object
    {
        public enum TruncateAt
        {
            End = 2
        }
    }

    public class TextPaint : Paint
    {
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod
    {
    }

    public interface ITransformationMethod
    {
    }

    public class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
    }

    public class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        public static PasswordTransformationMethod Instance { get; } = new PasswordTransformationMethod();
    }
}

namespace Android.Text.Style
{
    public abstract class CharacterStyle : Java.Lang.Object
    {
    }

    /// <summary>A link in text: a tap on the TextView calls OnClick.</summary>
    public abstract class ClickableSpan : CharacterStyle
    {
        public abstract void OnClick(View widget);

        public virtual void UpdateDrawState(TextPaint ds)
        {
            // Only the underline is set here. Android also sets the paint colour to the link
            // colour.
            ds.UnderlineText = true;
        }
    }

    public class ForegroundColorSpan : CharacterStyle
    {
        public ForegroundColorSpan(int color)
        {
            ForegroundColor = color;
        }

        public int ForegroundColor { get; }
    }

    public class RelativeSizeSpan : CharacterStyle
    {
        public RelativeSizeSpan(float proportion)
        {
            SizeChange = proportion;
        }

        public float SizeChange { get; }
    }
}
