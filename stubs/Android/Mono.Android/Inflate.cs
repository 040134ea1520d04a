// Stand-in for Android's layout inflation (LayoutInflater internals, Mono.Android): builds views from the app's
// Resources/layout XML. Tag name -> type: a name without a dot in Android.Widget, Android.Views, Android.Webkit; a dotted
// name matched case-insensitively against the full names of loaded types (then by class name); unknown tags become a
// plain View/ViewGroup and are reported through Device.Report.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    /// <summary>
    /// Builds view trees from layout XML for Inflate. Each element becomes a view, either from a
    /// resolved type or as a plain View or FrameLayout. Its attributes are then applied and its
    /// children are added recursively, with include and merge handled along the way. Tag-to-type
    /// lookups are cached, and the cache is cleared whenever the count of loaded assemblies
    /// changes.
    /// </summary>
    internal static class LayoutBuilder
    {
        public static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        public static readonly XNamespace AppNs = "http://schemas.android.com/apk/res-auto";
        private static readonly string[] PlainNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit" };
        private static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        private static readonly HashSet<string> _reportedTags = new HashSet<string>();
        private static Dictionary<string, Type> _viewTypes;
        private static int _assemblyCount;

        /// <summary>Value of android:NAME (or app:NAME, or NAME without namespace).</summary>
        public static string Attr(XElement element, string name)
        {
            // Namespaces are interchangeable here: android:, app: and unprefixed names all match.
            // Android reads android: and app: attributes separately.
            return (string)element.Attribute(AndroidNs + name) ?? (string)element.Attribute(AppNs + name) ?? (string)element.Attribute(name);
        }

        public static View Inflate(Context context, int resource, ViewGroup root, bool attachToRoot)
        {
            string name = ResourceTable.NameOf("layout", resource);
            var document = name == null ? null : ResourceTable.GetXml("layout", name);
            // A missing layout is reported and gives an empty FrameLayout, whereas Android throws
            // Resources.NotFoundException.
            if (document?.Root == null)
            {
                Device.Report("layout not found: " + (name ?? "0x" + resource.ToString("x")));
                var empty = new FrameLayout(context) { LayoutTag = "missing:" + (name ?? resource.ToString()) };
                if (root != null && attachToRoot)
                {
                    root.AddView(empty);
                    return root;
                }
                return empty;
            }
            var element = document.Root;
            if (element.Name.LocalName == "merge")
            {
                if (root == null || !attachToRoot)
                {
                    throw new InvalidOperationException("<merge /> can be used only with a valid ViewGroup root and attachToRoot=true (" + name + ")");
                }
                AddChildren(context, element, root);
                return root;
            }
            var view = Build(context, element, root);
            AddChildrenIfGroup(context, element, view);
            if (root != null && attachToRoot)
            {
                root.AddView(view);
                return root;
            }
            return view;
        }

        private static void AddChildrenIfGroup(Context context, XElement element, View view)
        {
            if (!element.Elements().Any())
            {
                return;
            }
            if (view is ViewGroup group)
            {
                AddChildren(context, element, group);
            }
            else
            {
                // Children under a view that is not a ViewGroup are dropped with a report, whereas
                // Android's inflation fails on them.
                Device.Report("<" + element.Name.LocalName + "> is not a ViewGroup; its children are left out");
            }
        }

        private static void AddChildren(Context context, XElement parentElement, ViewGroup parent)
        {
            foreach (var element in parentElement.Elements())
            {
                string tag = element.Name.LocalName;
                // The requestFocus and tag elements are skipped. Android gives the view focus, or
                // sets a keyed tag, for these elements.
                if (tag == "requestFocus" || tag == "tag")
                {
                    continue;
                }
                if (tag == "include")
                {
                    Include(context, element, parent);
                    continue;
                }
                var view = Build(context, element, parent);
                AddChildrenIfGroup(context, element, view);
                parent.AddView(view);
            }
        }

        private static void Include(Context context, XElement element, ViewGroup parent)
        {
            string layout = (string)element.Attribute("layout") ?? Attr(element, "layout");
            if (layout == null || !ResourceTable.TryParseReference(layout, out _, out var layoutName))
            {
                // An include without a layout is reported and skipped; Android throws
                // InflateException for it.
                Device.Report("<include> without layout");
                return;
            }
            int before = parent.ChildCount;
            Inflate(context, ResourceTable.ValueOf("layout", layoutName), parent, true);
            if (parent.ChildCount != before + 1)
            {
                return;
            }
            var included = parent.GetChildAt(parent.ChildCount - 1);
            string id = Attr(element, "id");
            if (id != null && ResourceTable.TryParseReference(id, out _, out var idName))
            {
                included.Id = ResourceTable.IdFor(idName);
            }
            string visibility = Attr(element, "visibility");
            if (visibility != null)
            {
                included.Visibility = ParseVisibility(visibility);
            }
            string width = Attr(element, "layout_width");
            string height = Attr(element, "layout_height");
            if (width != null && height != null)
            {
                included.LayoutParameters = parent.GenerateLayoutParams(ResourceTable.ParseDimension(width), ResourceTable.ParseDimension(height));
            }
        }

        private static View Build(Context context, XElement element, ViewGroup parent)
        {
            string tag = element.Name.LocalName;
            if (tag == "view")
            {
                tag = (string)element.Attribute("class") ?? tag;
            }
            var attrs = new XmlAttributeSet(element);
            var type = ResolveType(tag);
            View view = null;
            if (type != null)
            {
                view = Construct(type, context, attrs, tag);
            }
            // An unresolved tag gives a plain View or FrameLayout here, whereas Android throws
            // InflateException.
            if (view == null)
            {
                if (_reportedTags.Add(tag))
                {
                    Device.Report("unknown layout tag <" + tag + ">: shown as a plain " + (element.Elements().Any() ? "FrameLayout" : "View"));
                }
                view = element.Elements().Any() ? new FrameLayout(context) : new View(context);
            }
            view.LayoutTag = tag;
            Apply(view, element, parent);
            return view;
        }

        private static View Construct(Type type, Context context, IAttributeSet attrs, string tag)
        {
            try
            {
                var withAttrs = type.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
                if (withAttrs != null)
                {
                    return (View)withAttrs.Invoke(new object[] { context, attrs });
                }
                // A view type without a (Context, IAttributeSet) constructor falls back to one
                // taking only (Context), so the view never sees its attributes. Android requires
                // the two-argument constructor.
                var plain = type.GetConstructor(new[] { typeof(Context) });
                if (plain != null)
                {
                    return (View)plain.Invoke(new object[] { context });
                }
                Device.Report("<" + tag + ">: " + type.FullName + " has no (Context, IAttributeSet) or (Context) constructor");
            }
            catch (TargetInvocationException ex)
            {
                Device.ReportError(ex.InnerException ?? ex);
            }
            return null;
        }

        /// <summary>The view type for a layout tag, or null.</summary>
        public static Type ResolveType(string tag)
        {
            lock (_types)
            {
                if (_types.TryGetValue(tag, out var cached))
                {
                    return cached;
                }
                Type found = null;
                if (tag.IndexOf('.') < 0)
                {
                    var assembly = typeof(View).Assembly;
                    found = assembly.GetType("Android.Support.V7.Widget.AppCompat" + tag, false, false);
                    foreach (var ns in found != null ? new string[0] : PlainNamespaces)
                    {
                        // The final true makes this lookup ignore case, as does the dotted-name
                        // dictionary; Android class names are case-sensitive.
                        found = assembly.GetType(ns + "." + tag, false, true);
                        if (found != null && typeof(View).IsAssignableFrom(found))
                        {
                            break;
                        }
                        found = null;
                    }
                }
                else
                {
                    var all = ViewTypes();
                    if (!all.TryGetValue(tag, out found))
                    {
                        string simple = tag.Substring(tag.LastIndexOf('.') + 1);
                        var bySimple = all.Values.Distinct().Where(t => string.Equals(t.Name, simple, StringComparison.OrdinalIgnoreCase)).ToList();
                        found = bySimple.Count == 1 ? bySimple[0] : null;
                    }
                }
                _types[tag] = found;
                return found;
            }
        }

        private static Dictionary<string, Type> ViewTypes()
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            if (_viewTypes != null && assemblies.Length == _assemblyCount)
            {
                return _viewTypes;
            }
            var result = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
            foreach (var assembly in assemblies)
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                foreach (var type in types)
                {
                    if (typeof(View).IsAssignableFrom(type) && !type.IsAbstract && type.FullName != null)
                    {
                        result[type.FullName.Replace('+', '.')] = type;
                    }
                }
            }
            _viewTypes = result;
            _assemblyCount = assemblies.Length;
            _types.Clear();
            return result;
        }

        internal static ViewStates ParseVisibility(string value)
        {
            switch (value)
            {
                case "gone": return ViewStates.Gone;
                case "invisible": return ViewStates.Invisible;
                default: return ViewStates.Visible;
            }
        }

        private static void Apply(View view, XElement element, ViewGroup parent)
        {
            string value;
            if ((value = Attr(element, "id")) != null && ResourceTable.TryParseReference(value, out _, out var idName))
            {
                view.Id = ResourceTable.IdFor(idName);
            }
            if (parent != null)
            {
                // A missing layout_width or layout_height defaults to wrap_content here, whereas
                // Android throws for it.
                string width = Attr(element, "layout_width") ?? "wrap_content";
                string height = Attr(element, "layout_height") ?? "wrap_content";
                var lp = parent.GenerateLayoutParams(ResourceTable.ParseDimension(width), ResourceTable.ParseDimension(height));
                if (lp is ViewGroup.MarginLayoutParams margins)
                {
                    int all = Dimension(element, "layout_margin", 0);
                    margins.SetMargins(
                        Dimension(element, "layout_marginLeft", Dimension(element, "layout_marginStart", all)),
                        Dimension(element, "layout_marginTop", all),
                        Dimension(element, "layout_marginRight", Dimension(element, "layout_marginEnd", all)),
                        Dimension(element, "layout_marginBottom", all));
                }
                if (lp is LinearLayout.LayoutParams linear && (value = Attr(element, "layout_weight")) != null)
                {
                    float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float weight);
                    linear.Weight = weight;
                }
                view.LayoutParameters = lp;
            }
            if ((value = Attr(element, "visibility")) != null)
            {
                view.Visibility = ParseVisibility(value);
            }
            if ((value = Attr(element, "enabled")) != null)
            {
                view.Enabled = value != "false";
            }
            if ((value = Attr(element, "clickable")) != null)
            {
                view.Clickable = value == "true";
            }
            if ((value = Attr(element, "focusable")) != null)
            {
                view.Focusable = value == "true";
            }
            if ((value = Attr(element, "focusableInTouchMode")) != null)
            {
                view.FocusableInTouchMode = value == "true";
            }
            if ((value = Attr(element, "tag")) != null)
            {
                view.Tag = ResourceTable.ResolveText(value);
            }
            if ((value = Attr(element, "alpha")) != null && float.TryParse(value, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float alpha))
            {
                view.Alpha = alpha;
            }
            if ((value = Attr(element, "background")) != null)
            {
                view.Background = ParseDrawable(value);
            }
            if (view is TextView text)
            {
                if ((value = Attr(element, "text")) != null)
                {
                    text.SetTextFromLayout(ResourceTable.ResolveText(value));
                }
                if ((value = Attr(element, "hint")) != null)
                {
                    text.Hint = ResourceTable.ResolveText(value);
                }
                if ((value = Attr(element, "textColor")) != null && !value.StartsWith("@drawable", StringComparison.Ordinal))
                {
                    text.SetTextColor(new Color(ResourceTable.ParseColor(value)));
                }
                if ((value = Attr(element, "inputType")) != null && value.IndexOf("Password", StringComparison.OrdinalIgnoreCase) >= 0)
                {
                    text.TransformationMethod = Android.Text.Method.PasswordTransformationMethod.Instance;
                }
                if (view is CompoundButton compound && Attr(element, "checked") == "true")
                {
                    compound.SetCheckedFromLayout(true);
                }
            }
            if (view is ImageView image && ((value = Attr(element, "src")) ?? (value = Attr(element, "srcCompat"))) != null)
            {
                image.SetImageDrawable(ParseDrawable(value));
            }
            if (view is LinearLayout linearLayout && (value = Attr(element, "orientation")) != null)
            {
                linearLayout.Orientation = value == "horizontal" ? Orientation.Horizontal : Orientation.Vertical;
            }
        }

        private static int Dimension(XElement element, string name, int fallback)
        {
            string value = Attr(element, name);
            return value == null ? fallback : ResourceTable.ParseDimension(value);
        }

        private static Drawable ParseDrawable(string value)
        {
            if (value.StartsWith("#", StringComparison.Ordinal) || value.StartsWith("@color/", StringComparison.Ordinal) || value.StartsWith("@android:color/", StringComparison.Ordinal))
            {
                return new ColorDrawable(new Color(ResourceTable.ParseColor(value)));
            }
            if (ResourceTable.TryParseReference(value, out var kind, out var name))
            {
                return Drawable.FromName(kind + "/" + name);
            }
            return Drawable.FromName(value);
        }

        /// <summary>The attributes of one layout element.</summary>
        private sealed class XmlAttributeSet : Java.Lang.Object, IAttributeSet
        {
            private readonly List<XAttribute> _attributes;

            public XmlAttributeSet(XElement element)
            {
                _attributes = element.Attributes().Where(a => !a.IsNamespaceDeclaration).ToList();
            }
        }
    }
}
