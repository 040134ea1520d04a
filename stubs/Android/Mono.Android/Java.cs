// Stand-in for the Java.* bindings of Mono.Android (Java.Lang, Java.IO, Java.Util, Java.Net, Java.Nio, Java.Interop):
// the few Java classes CalleRix.Droid uses, on plain .NET types.
using System;
using System.Globalization;

namespace Java.Lang
{
    /// <summary>Base of every Java-side object. Values boxed from int/string/... keep their .NET value.</summary>
    public class Object : IDisposable
    {
        /// <summary>
        /// Backs the Java types the app uses with .NET: Object boxes int and string values, File
        /// wraps System.IO, Date counts Unix milliseconds and Calendar works on a local DateTime.
        /// </summary>
        public Object()
        {
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public static implicit operator Object(int value) => new Boxed(value);
        public static implicit operator Object(string value) => value == null ? null : new Boxed(value);

        public static explicit operator int(Object value) => Convert.ToInt32(ValueOf(value), CultureInfo.InvariantCulture);

        private static object ValueOf(Object value)
        {
            if (value is Boxed boxed)
            {
                return boxed.Value;
            }
            throw new InvalidCastException("Java.Lang.Object " + (value == null ? "null" : value.GetType().Name) + " holds no primitive value");
        }

        private sealed class Boxed : Object
        {
            public readonly object Value;

            public Boxed(object value)
            {
                Value = value;
            }

            public override string ToString() => Convert.ToString(Value, CultureInfo.InvariantCulture);
            public override bool Equals(object obj) => obj is Boxed other ? Equals(Value, other.Value) : Equals(Value, obj);
            public override int GetHashCode() => Value == null ? 0 : Value.GetHashCode();
        }
    }

    /// <summary>Text that Java hands around (TextView.TextFormatted, spans).</summary>
    public interface ICharSequence
    {
        string ToString();
    }

    public static class Integer
    {
        public static int ParseInt(string s)
        {
            // NumberStyles.Integer accepts leading and trailing white space and throws
            // FormatException, whereas Java's parseInt rejects any white space with
            // NumberFormatException.
            return int.Parse(s, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }
    }

    public class NullPointerException : System.Exception
    {
        public NullPointerException(string message) : base(message)
        {
        }
    }
}

namespace Java.IO
{
    /// <summary>A path on the machine's file system.</summary>
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string AbsolutePath
        {
            // GetFullPath also resolves "." and ".." segments, which Java's getAbsolutePath leaves
            // in place.
            get { return System.IO.Path.GetFullPath(Path); }
        }

        public bool Exists()
        {
            return System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        }

        public bool Mkdirs()
        {
            if (System.IO.Directory.Exists(Path))
            {
                return false;
            }
            // Java's mkdirs returns false when creation fails; CreateDirectory throws instead, for
            // example when the path names an existing file.
            System.IO.Directory.CreateDirectory(Path);
            return true;
        }

        public override string ToString() => Path;
    }
}

namespace Java.Util
{
    public enum CalendarField
    {
        Year = 1,
        Month = 2,
        Date = 5,
        HourOfDay = 11,
        Minute = 12,
        Second = 13
    }

    /// <summary>A point in time, in milliseconds since 1970 (UTC).</summary>
    public class Date : Java.Lang.Object
    {
        public Date(long milliseconds)
        {
            Time = milliseconds;
        }

        public long Time { get; set; }

        public DateTime ToDateTime() => DateTimeOffset.FromUnixTimeMilliseconds(Time).LocalDateTime;

        public override string ToString() => ToDateTime().ToString("ddd MMM dd HH:mm:ss yyyy", CultureInfo.InvariantCulture);
    }

    /// <summary>Gregorian calendar in local time; months are 0-based as in Java.</summary>
    public class Calendar : Java.Lang.Object
    {
        private DateTime _value = DateTime.Now;

        public static Calendar Instance
        {
            get { return new Calendar(); }
        }

        public Date Time
        {
            get { return new Date(TimeInMillis); }
            set { TimeInMillis = value.Time; }
        }

        public long TimeInMillis
        {
            get { return new DateTimeOffset(_value).ToUnixTimeMilliseconds(); }
            set { _value = DateTimeOffset.FromUnixTimeMilliseconds(value).LocalDateTime; }
        }

        public int Get(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.Year: return _value.Year;
                case CalendarField.Month: return _value.Month - 1;
                case CalendarField.Date: return _value.Day;
                case CalendarField.HourOfDay: return _value.Hour;
                case CalendarField.Minute: return _value.Minute;
                case CalendarField.Second: return _value.Second;
                default: return 0;
            }
        }

        public void Set(int year, int month, int date)
        {
            int y = year + month / 12;
            int m = month % 12;
            if (m < 0)
            {
                m += 12;
                y--;
            }
            _value = new DateTime(y, m + 1, 1, _value.Hour, _value.Minute, _value.Second, DateTimeKind.Local).AddDays(date - 1);
        }

        public void Add(CalendarField field, int amount)
        {
            switch (field)
            {
                case CalendarField.Year: _value = _value.AddYears(amount); break;
                case CalendarField.Month: _value = _value.AddMonths(amount); break;
                case CalendarField.Date: _value = _value.AddDays(amount); break;
                case CalendarField.HourOfDay: _value = _value.AddHours(amount); break;
                case CalendarField.Minute: _value = _value.AddMinutes(amount); break;
                case CalendarField.Second: _value = _value.AddSeconds(amount); break;
            }
        }

        public int GetActualMaximum(CalendarField field)
        {
            switch (field)
            {
                case CalendarField.Date: return DateTime.DaysInMonth(_value.Year, _value.Month);
                case CalendarField.Month: return 11;
                case CalendarField.HourOfDay: return 23;
                case CalendarField.Minute:
                case CalendarField.Second: return 59;
                default: return int.MaxValue;
            }
        }
    }
}

namespace Java.Net
{
    public static class URLEncoder
    {
        /// <summary>application/x-www-form-urlencoded, as java.net.URLEncoder (space becomes '+').</summary>
        public static string Encode(string s, string encoding)
        {
            // The encoding argument is ignored and UTF-8 is always used, and null gives an empty
            // string, where Java throws on an unknown charset or a null string.
            return System.Net.WebUtility.UrlEncode(s ?? string.Empty);
        }
    }
}

namespace Java.Nio
{
    /// <summary>Placeholder: CalleRix.Droid imports Java.Nio but uses nothing from it.</summary>
    public static class NamespacePlaceholder
    {
    }
}

namespace Java.Interop
{
    /// <summary>Placeholder: CalleRix.Droid imports Java.Interop but uses nothing from it.</summary>
    public static class NamespacePlaceholder
    {
    }
}
