// Stand-in for Android.Content.Res, Android.Util and Android.Resource (Mono.Android): resources read from the app's
// generated Resource class (ids) and its Resources/values/*.xml files (strings, colours, dimensions), display metrics.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.Graphics;
using Android.Runtime;

namespace Android
{
    /// <summary>Framework resource ids (android.R).</summary>
    public sealed partial class Resource
    {
        public sealed partial class Id
        {
            public const int Home = 16908332;
            public const int Content = 16908290;
            public const int Button1 = 16908313;
            public const int Button2 = 16908314;
            public const int Button3 = 16908315;
            public const int Message = 16908299;
            public const int Title = 16908310;
        }

        public sealed partial class Animation
        {
            public const int FadeIn = 17432576;
            public const int FadeOut = 17432577;
            public const int SlideInLeft = 17432578;
            public const int SlideOutRight = 17432579;
        }

        public sealed partial class Color
        {
            public const int Transparent = 17170445;
            public const int White = 17170443;
            public const int Black = 17170444;
        }
    }
}

namespace Android.Content.Res
{
    /// <summary>The app's resource names and values (internal registry behind Resources and LayoutInflater).</summary>
    internal static class ResourceTable
    {
        private static readonly Dictionary<string, Dictionary<string, int>> _byName = new Dictionary<string, Dictionary<string, int>>();
        private static readonly Dictionary<string, Dictionary<int, string>> _byValue = new Dictionary<string, Dictionary<int, string>>();
        private static readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private static readonly Dictionary<string, XDocument> _documents = new Dictionary<string, XDocument>();
        private static int _nextGenerated = 0x7f400000;

        public static bool Loaded { get; private set; }
        public static string Directory { get; private set; }

        static ResourceTable()
        {
            AddFramework();
        }

        private static void AddFramework()
        {
            Add("id", "android:home", Android.Resource.Id.Home);
            Add("id", "android:content", Android.Resource.Id.Content);
            Add("id", "android:button1", Android.Resource.Id.Button1);
            Add("id", "android:button2", Android.Resource.Id.Button2);
            Add("id", "android:button3", Android.Resource.Id.Button3);
            Add("id", "android:message", Android.Resource.Id.Message);
            Add("id", "android:title", Android.Resource.Id.Title);
            Add("color", "android:transparent", Android.Resource.Color.Transparent);
            Add("color", "android:white", Android.Resource.Color.White);
            Add("color", "android:black", Android.Resource.Color.Black);
            _values["color/android:transparent"] = "#00000000";
            _values["color/android:white"] = "#FFFFFFFF";
            _values["color/android:black"] = "#FF000000";
            _values["string/android:ok"] = "OK";
            _values["string/android:cancel"] = "Cancel";
        }

        private static void Add(string kind, string name, int value)
        {
            if (!_byName.TryGetValue(kind, out var names))
            {
                names = new Dictionary<string, int>(StringComparer.Ordinal);
                _byName[kind] = names;
                _byValue[kind] = new Dictionary<int, string>();
            }
            names[name] = value;
            if (!_byValue[kind].ContainsKey(value))
            {
                _byValue[kind][value] = name;
            }
        }

        public static void Load(Type resourceClass, string directory)
        {
            _byName.Clear();
            _byValue.Clear();
            _values.Clear();
            _documents.Clear();
            AddFramework();
            foreach (var nested in resourceClass.GetNestedTypes(BindingFlags.Public | BindingFlags.NonPublic))
            {
                string kind = nested.Name.ToLowerInvariant();
                foreach (var field in nested.GetFields(BindingFlags.Public | BindingFlags.Static))
                {
                    if (field.FieldType == typeof(int))
                    {
                        object raw = field.IsLiteral ? field.GetRawConstantValue() : field.GetValue(null);
                        Add(kind, field.Name, (int)raw);
                    }
                }
            }
            Directory = directory;
            string values = Path.Combine(directory ?? string.Empty, "values");
            if (directory != null && System.IO.Directory.Exists(values))
            {
                foreach (var file in System.IO.Directory.GetFiles(values, "*.xml").OrderBy(f => f, StringComparer.Ordinal))
                {
                    LoadValues(file);
                }
            }
            else
            {
                Device.Report("no values folder: " + values);
            }
            Loaded = true;
        }

        private static void LoadValues(string file)
        {
            XDocument document;
            try
            {
                document = XDocument.Load(file);
            }
            catch (Exception ex)
            {
                Device.Report("bad values file " + file + ": " + ex.Message);
                return;
            }
            foreach (var element in document.Root?.Elements() ?? Enumerable.Empty<XElement>())
            {
                string name = (string)element.Attribute("name");
                if (name == null)
                {
                    continue;
                }
                string kind = element.Name.LocalName;
                if (kind == "item")
                {
                    kind = (string)element.Attribute("type") ?? "item";
                }
                if (kind == "string" || kind == "color" || kind == "dimen" || kind == "bool" || kind == "integer")
                {
                    _values[kind + "/" + Normalize(name)] = element.Value.Trim();
                }
            }
        }

        private static string Normalize(string name) => name.Replace('.', '_');

        public static int ValueOf(string kind, string name)
        {
            if (name == null || !_byName.TryGetValue(kind, out var names))
            {
                return 0;
            }
            if (names.TryGetValue(name, out int value) || names.TryGetValue(Normalize(name), out value) || names.TryGetValue("android:" + name, out value))
            {
                return value;
            }
            var match = names.Keys.FirstOrDefault(k => string.Equals(k, Normalize(name), StringComparison.OrdinalIgnoreCase));
            return match == null ? 0 : names[match];
        }

        public static string NameOf(string kind, int value)
        {
            return _byValue.TryGetValue(kind, out var values) && values.TryGetValue(value, out var name) ? name : null;
        }

        /// <summary>Id for "@+id/x": the Resource.Id value, or a new one (reported) when the Resource class lacks it.</summary>
        public static int IdFor(string name)
        {
            int id = ValueOf("id", name);
            if (id == 0)
            {
                id = _nextGenerated++;
                Add("id", name, id);
                Device.Report("id not in Resource.Id: " + name);
            }
            return id;
        }

        /// <summary>Splits "@kind/name", "@+kind/name" or "@android:kind/name".</summary>
        public static bool TryParseReference(string text, out string kind, out string name)
        {
            kind = null;
            name = null;
            if (string.IsNullOrEmpty(text) || (text[0] != '@' && text[0] != '?'))
            {
                return false;
            }
            string body = text.Substring(1).TrimStart('+');
            bool framework = body.StartsWith("android:", StringComparison.Ordinal);
            if (framework)
            {
                body = body.Substring("android:".Length);
            }
            int slash = body.IndexOf('/');
            if (slash < 0)
            {
                return false;
            }
            kind = body.Substring(0, slash);
            name = (framework ? "android:" : string.Empty) + body.Substring(slash + 1);
            return true;
        }

        public static string GetValue(string kind, string name)
        {
            _values.TryGetValue(kind + "/" + Normalize(name), out var value);
            return value;
        }

        public static string GetString(int id)
        {
            string name = NameOf("string", id);
            if (name == null)
            {
                throw new Resources.NotFoundException("String resource ID #0x" + id.ToString("x"));
            }
            return ResolveText(GetValue("string", name) ?? name);
        }

        /// <summary>Text of an attribute or value: "@string/x" resolved, Android escapes removed.</summary>
        public static string ResolveText(string text)
        {
            for (int depth = 0; depth < 8 && text != null; depth++)
            {
                if (TryParseReference(text, out var kind, out var name) && kind == "string")
                {
                    var value = GetValue("string", name);
                    if (value == null)
                    {
                        Device.Report("string not in values: " + name);
                        return name;
                    }
                    text = value;
                    continue;
                }
                break;
            }
            if (text == null)
            {
                return null;
            }
            if (text.Length >= 2 && text[0] == '"' && text[text.Length - 1] == '"')
            {
                text = text.Substring(1, text.Length - 2);
            }
            return text.Replace("\\'", "'").Replace("\\\"", "\"").Replace("\\n", "\n").Replace("\\@", "@");
        }

        public static int GetColor(int id)
        {
            string name = NameOf("color", id);
            if (name == null)
            {
                Device.Report("unknown colour id 0x" + id.ToString("x"));
                // An unknown colour id gives opaque black and a report in this stub; Android's
                // Resources.GetColor throws Resources.NotFoundException instead.
                return unchecked((int)0xFF000000);
            }
            return ParseColor(GetValue("color", name) ?? ("@color/" + name));
        }

        /// <summary>"#RGB", "#ARGB", "#RRGGBB", "#AARRGGBB", "@color/x", "@android:color/x" to ARGB.</summary>
        public static int ParseColor(string text)
        {
            for (int depth = 0; depth < 8 && text != null; depth++)
            {
                text = text.Trim();
                if (text.StartsWith("#", StringComparison.Ordinal))
                {
                    return Android.Graphics.Color.ParseColor(text).ToArgb();
                }
                if (TryParseReference(text, out var kind, out var name) && kind == "color")
                {
                    var value = GetValue("color", name);
                    if (value == null)
                    {
                        Device.Report("colour not in values: " + name);
                        break;
                    }
                    text = value;
                    continue;
                }
                break;
            }
            return unchecked((int)0xFF000000);
        }

        /// <summary>"12dp", "14sp", "3px", "@dimen/x", "match_parent", "wrap_content" to pixels (layout constants kept).</summary>
        public static int ParseDimension(string text)
        {
            for (int depth = 0; depth < 8 && text != null; depth++)
            {
                text = text.Trim();
                if (text == "match_parent" || text == "fill_parent")
                {
                    return Views.ViewGroup.LayoutParams.MatchParent;
                }
                if (text == "wrap_content")
                {
                    return Views.ViewGroup.LayoutParams.WrapContent;
                }
                if (TryParseReference(text, out var kind, out var name) && kind == "dimen")
                {
                    text = GetValue("dimen", name);
                    continue;
                }
                string number = new string(text.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
                if (!float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
                {
                    return 0;
                }
                string unit = text.Substring(number.Length);
                // Every unit but px is multiplied by Density, so "14sp" and "14dp" both give 42 px
                // at density 3. Android scales sp by ScaledDensity, which follows the font size
                // setting, and converts pt, in and mm by their own factors; this stub treats all
                // three as dp.
                float scale = unit == "px" ? 1f : Android.Util.DisplayMetrics.Device.Density;
                return (int)Math.Round(value * scale);
            }
            return 0;
        }

        /// <summary>The XML file Resources/FOLDER/NAME.xml (name matched case-insensitively), parsed once.</summary>
        public static XDocument GetXml(string folder, string name)
        {
            string key = folder + "/" + name;
            if (_documents.TryGetValue(key, out var cached))
            {
                return cached;
            }
            XDocument document = null;
            string dir = Directory == null ? null : Path.Combine(Directory, folder);
            if (dir != null && System.IO.Directory.Exists(dir))
            {
                string file = System.IO.Directory.GetFiles(dir, "*.xml")
                    .FirstOrDefault(f => string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase));
                if (file != null)
                {
                    try
                    {
                        document = XDocument.Load(file, LoadOptions.None);
                    }
                    catch (Exception ex)
                    {
                        Device.Report("bad " + folder + " file " + file + ": " + ex.Message);
                    }
                }
            }
            _documents[key] = document;
            return document;
        }
    }

    /// <summary>
    /// Empty in this stub; Android's Configuration carries orientation, locale, font scale and
    /// screen size.
    /// </summary>
    public class Configuration : Java.Lang.Object
    {
    }

    /// <summary>Resources of the app: strings and colours from values/*.xml, display metrics of the device.</summary>
    public class Resources : Java.Lang.Object
    {
        internal static readonly Resources Instance = new Resources();

        public class NotFoundException : Exception
        {
            public NotFoundException(string message) : base(message)
            {
            }
        }

        public Android.Util.DisplayMetrics DisplayMetrics
        {
            get { return Android.Util.DisplayMetrics.Device; }
        }

        public string GetString(int id) => ResourceTable.GetString(id);

        public Color GetColor(int id) => new Color(ResourceTable.GetColor(id));
    }

    public class ColorStateList : Java.Lang.Object
    {
        public ColorStateList(Color color)
        {
            DefaultColor = color.ToArgb();
        }

        public int DefaultColor { get; }

        public static ColorStateList ValueOf(Color color) => new ColorStateList(color);

        public override string ToString() => "#" + DefaultColor.ToString("X8");
    }

    /// <summary>The app's Assets folder (copied to the output folder as Assets/).</summary>
    public class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();

        public static string Directory { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets");
    }
}


namespace Android.Util
{
    public enum ComplexUnitType
    {
        Sp = 2
    }

    /// <summary>The stand-in device's screen: 1080 x 1920 px at density 3.</summary>
    public class DisplayMetrics : Java.Lang.Object
    {
        internal static readonly DisplayMetrics Device = new DisplayMetrics();

        public float Density { get; set; } = 3f;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
    }

    /// <summary>The XML attributes of a view being inflated.</summary>
    public interface IAttributeSet
    {
    }
}
