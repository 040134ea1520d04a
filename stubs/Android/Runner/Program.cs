// Stand-in for the Android device and its user: starts CalleRix.Droid on the device stand-in (stubs/Android/Mono.Android),
// reads commands (one a line, from standard input or the file named as the first argument) and prints the screen after each.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace CalleRix.Runner
{
    /// <summary>
    /// Reads one command per line from the named file or standard input, skipping blank lines and
    /// lines that start with #, and stops at exit, at the end of input or once the app closes. An
    /// intent line only adds extras, or data for data=, to the launch intent, and the app is
    /// started with that intent just before the first other command. Every other command goes
    /// through Run, and an exception from it is printed after "! ". After each such command the
    /// device is pumped until idle for up to 5000 ms. Then the screen is printed: the top
    /// activity's tree, dialogs, toasts, outside intents not yet shown, messages and errors, after
    /// which the reports are cleared.
    /// </summary>
    public static class Program
    {
        const string Help = "commands: screen | tap ID | type ID TEXT | item LIST POS [ID] | menu ID | link WEBVIEW TEXT | up | back | check ID on|off | page PAGER POS | refresh ID | more LIST | drag SLIDER MIN MAX | date YYYY-MM-DD | pick FILE | wait [MS] | intent EXTRA=VALUE... (data=URI) | exit";

        static Intent launchIntent = new Intent(Intent.ActionMain);
        static bool started;
        static int outsideShown;

        public static int Main(string[] args)
        {
            Console.OutputEncoding = Encoding.UTF8;
            // The device's locale, as a phone always has one.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("en-US");
            var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
            Device.Install();
            string line;
            while ((line = input.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words[0] == "exit")
                {
                    break;
                }
                Console.WriteLine("> " + line);
                if (words[0] == "intent")
                {
                    AddExtras(words.Skip(1));
                    Console.WriteLine();
                    continue;
                }
                if (!started)
                {
                    Start();
                }
                try
                {
                    Run(words, line);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("! " + ex.Message);
                }
                Device.PumpUntilIdle(5000);
                PrintScreen();
                Console.WriteLine();
                if (Device.AppClosed)
                {
                    Console.WriteLine("(the app is closed)");
                    break;
                }
            }
            return 0;
        }

        static void AddExtras(System.Collections.Generic.IEnumerable<string> pairs)
        {
            foreach (var pair in pairs)
            {
                var parts = pair.Split('=', 2);
                if (parts.Length != 2)
                {
                    Console.WriteLine("! intent takes EXTRA=VALUE, not " + pair);
                }
                else if (parts[0] == "data")
                {
                    launchIntent.SetData(Android.Net.Uri.Parse(parts[1]));
                }
                else
                {
                    launchIntent.PutExtra(parts[0], parts[1]);
                }
            }
        }

        static void Start()
        {
            started = true;
            Device.Start(typeof(CalleRix.Droid.MainApplication).Assembly, launchIntent);
        }

        static void Run(string[] words, string line)
        {
            bool done = true;
            switch (words[0])
            {
                case "screen":
                    break;
                case "tap":
                    done = Need(words, 2) && Device.Tap(View(words[1]));
                    break;
                case "type":
                    done = Need(words, 2) && Device.Type(View(words[1]), line.Substring(line.IndexOf(words[1], line.IndexOf(' ')) + words[1].Length).Trim());
                    break;
                case "item":
                    done = Need(words, 3) && Device.PickItem(View(words[1]), int.Parse(words[2]), words.Length > 3 ? words[3] : null);
                    break;
                case "menu":
                    done = Need(words, 2) && Device.Menu(words[1]);
                    break;
                case "link":
                    done = Need(words, 3) && View(words[1]) is Android.Webkit.WebView web && Device.CanAct(web) && web.ClickLink(line.Substring(line.IndexOf(words[1], line.IndexOf(' ')) + words[1].Length).Trim());
                    break;
                case "up":
                    done = Device.Up();
                    break;
                case "back":
                    Device.Back();
                    break;
                case "check":
                    done = Need(words, 3) && Device.SetChecked(View(words[1]), words[2] == "on");
                    break;
                case "page":
                    done = Need(words, 3) && Device.SelectPage(View(words[1]), int.Parse(words[2]));
                    break;
                case "refresh":
                    done = Need(words, 2) && Device.Refresh(View(words[1]));
                    break;
                case "more":
                    done = Need(words, 2) && Device.ScrollToEnd(View(words[1]));
                    break;
                case "drag":
                    if (Need(words, 4) && View(words[1]) is Xamarin.RangeSlider.RangeSliderControl slider && Device.CanAct(slider))
                    {
                        slider.Drag(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        done = false;
                    }
                    break;
                case "date":
                    DateTime date = default;
                    done = Need(words, 2) && Device.TopDialog is DatePickerDialog && DateTime.TryParse(words[1], CultureInfo.InvariantCulture, DateTimeStyles.None, out date);
                    if (done)
                    {
                        ((DatePickerDialog)Device.TopDialog).PickDate(date.Year, date.Month - 1, date.Day);
                    }
                    break;
                case "pick":
                    done = Need(words, 2) && Device.PickFile(words[1]);
                    break;
                case "wait":
                    Device.Pump(words.Length > 1 ? int.Parse(words[1]) : 2500);
                    break;
                default:
                    Console.WriteLine("! unknown command; " + Help);
                    return;
            }
            if (!done)
            {
                Console.WriteLine("! not done: " + line);
            }
        }

        static bool Need(string[] words, int count)
        {
            if (words.Length < count)
            {
                Console.WriteLine("! too few words; " + Help);
                return false;
            }
            return true;
        }

        static View View(string idName)
        {
            var view = Device.Find(idName);
            if (view == null)
            {
                throw new InvalidOperationException("no view #" + idName + " on the screen");
            }
            return view;
        }

        static void PrintScreen()
        {
            var activity = Device.TopActivity;
            Console.WriteLine(activity == null ? "== (no activity)" : $"== {activity.GetType().Name} \"{activity.Title}\"");
            if (activity != null)
            {
                PrintTree(activity.DecorView, "  ");
            }
            foreach (var dialog in Device.Dialogs)
            {
                Console.WriteLine($"== dialog {dialog}" + (dialog is AlertDialog alert && alert.Message != null ? $": {alert.Message.Replace("\n", "\\n")}" : string.Empty));
                PrintTree(dialog.DecorView, "  ");
            }
            foreach (var toast in Device.TakeToasts())
            {
                Console.WriteLine($"toast: {toast.Text?.Replace("\n", "\\n")}");
            }
            foreach (var intent in Device.OutsideIntents.Skip(outsideShown))
            {
                Console.WriteLine($"outside: {intent}");
            }
            outsideShown = Device.OutsideIntents.Count;
            foreach (var message in Device.Messages)
            {
                Console.WriteLine("! " + message);
            }
            foreach (var error in Device.Errors)
            {
                Console.WriteLine("! error: " + error.Message);
            }
            Device.ClearReports();
        }

        static void PrintTree(View view, string indent)
        {
            if (!Device.IsShown(view))
            {
                return;
            }
            var line = Describe(view);
            if (line != null)
            {
                Console.WriteLine(indent + line);
                indent += "  ";
            }
            if (view is Android.Support.V7.Widget.RecyclerView || view is ListView)
            {
                var rows = Device.Rows(view);
                for (int i = 0; i < rows.Count; i++)
                {
                    Console.WriteLine($"{indent}[{i}] " + string.Join(" | ", Device.Walk(rows[i]).Where(Device.IsShown).Select(Describe).Where(x => x != null)));
                }
                return;
            }
            if (view is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    PrintTree(group.GetChildAt(i), indent);
                }
            }
        }

        static string Describe(View view)
        {
            var name = Device.IdName(view.Id);
            var text = (view as TextView)?.Text ?? (view as Android.Webkit.WebView)?.Text;
            if (name == null && string.IsNullOrEmpty(text))
            {
                return null;
            }
            var line = new StringBuilder(view.GetType().Name);
            if (name != null)
            {
                line.Append(" #").Append(name);
            }
            if (!string.IsNullOrEmpty(text))
            {
                line.Append(" \"").Append(text.Replace("\n", "\\n")).Append('"');
            }
            if (view is CompoundButton button && button.Checked)
            {
                line.Append(" [checked]");
            }
            if (!view.Enabled)
            {
                line.Append(" [disabled]");
            }
            return line.ToString();
        }
    }
}
