using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Xunit;

namespace CalleRix.Tests
{
    /// <summary>
    /// Runs the app on the device runner (stubs/Android/Runner) against the server stand-in of the fixture, from a fresh
    /// install, typing the commands as a user would and reading the screen the runner prints after each.
    /// </summary>
    public class AppRunner : IDisposable
    {
        /// <summary>
        /// Each runner gets its own data folder, so every AppRunner starts as a fresh install.
        /// </summary>
        readonly string dataFolder = Path.Combine(Path.GetTempPath(), "callerix-app-" + Guid.NewGuid().ToString("N"));
        readonly StringBuilder output = new StringBuilder();
        Process process;

        public string Output => output.ToString();

        /// <summary>
        /// The screen printed after the last command.
        /// </summary>
        public string LastScreen { get; private set; } = string.Empty;

        /// <summary>
        /// The top activity after the last command.
        /// </summary>
        public string Screen => Regex.Match(LastScreen, @"^== (\w+)", RegexOptions.Multiline) is var match && match.Success ? match.Groups[1].Value : LastScreen;

        /// <summary>
        /// Types one command (the app starts with the first one) and returns the screen printed after it.
        /// </summary>
        public string Send(string command)
        {
            if (process == null)
            {
                // Finds the runner by swapping tests/CalleRix.Tests for stubs/Android/Runner in
                // this test's output path. Both projects must therefore build to matching
                // configuration and framework folders.
                var runner = Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "CalleRix.Tests"), Path.Combine("stubs", "Android", "Runner")), "Runner.dll");
                var start = new ProcessStartInfo("dotnet", $"\"{runner}\"") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
                // The app talks to the same server as the fixture.
                start.Environment["CALLERIX_API"] = Environment.GetEnvironmentVariable("CALLERIX_API");
                start.Environment["CALLERIX_DATA"] = dataFolder;
                process = Process.Start(start);
                // Standard error is read and discarded so a full pipe cannot stall the runner.
                process.ErrorDataReceived += (sender, e) => { };
                process.BeginErrorReadLine();
            }
            process.StandardInput.WriteLine(command);
            var screen = new StringBuilder();
            string line;
            // A screen ends at a blank line or end of output. If the runner never prints the blank
            // line, ReadLine blocks.
            while ((line = process.StandardOutput.ReadLine()) != null && line.Length > 0)
            {
                screen.AppendLine(line);
            }
            // Output keeps every screen, separated by blank lines.
            output.Append(screen).AppendLine();
            LastScreen = screen.ToString();
            // An exception that escaped the app's code into the device: a crash on a phone.
            var crash = Regex.Match(LastScreen, "^! error: .*$", RegexOptions.Multiline);
            Assert.False(crash.Success, $"the app crashed on '{command}': {crash.Value}\n{LastScreen}");
            return LastScreen;
        }

        /// <summary>
        /// Types the commands one after the other and closes the app.
        /// </summary>
        public string Run(params string[] commands)
        {
            foreach (var command in commands)
            {
                Send(command);
            }
            // Closing first means Output holds everything the runner printed.
            Dispose();
            return Output;
        }

        /// <summary>
        /// A value the app keeps in its settings (Plugin.Settings' file in the app data folder).
        /// </summary>
        public T Setting<T>(string name) => JsonConvert.DeserializeObject<T>(JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path.Combine(dataFolder, "settings.json")))[name]);

        public void Dispose()
        {
            if (process != null)
            {
                try
                {
                    // "exit" asks the runner to quit. The write throws IOException when the pipe
                    // is already closed.
                    process.StandardInput.WriteLine("exit");
                }
                catch (IOException)
                {
                    // the app closed itself (back on the last screen)
                }
                // If the runner is still up after 60 s, the test fails from Dispose.
                Assert.True(process.WaitForExit(60000), "the runner did not stop");
                process.Dispose();
                // A later Dispose does nothing. A later Send starts a new runner on the same data
                // folder, so the app sees the earlier install.
                process = null;
            }
        }
    }
}
