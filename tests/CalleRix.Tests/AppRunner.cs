using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Xunit;

namespace CalleRix.Tests
{
    /// <summary>
    /// Runs the app on the device runner (stubs/Android/Runner) against the server stand-in of the fixture, from a fresh
    /// install, typing the commands as a user would; returns what the runner printed.
    /// </summary>
    public class AppRunner
    {
        readonly string dataFolder = Path.Combine(Path.GetTempPath(), "callerix-app-" + Guid.NewGuid().ToString("N"));

        public string Output { get; private set; } = string.Empty;

        public string Run(params string[] commands)
        {
            var runner = Path.Combine(AppContext.BaseDirectory.Replace(Path.Combine("tests", "CalleRix.Tests"), Path.Combine("stubs", "Android", "Runner")), "Runner.dll");
            var start = new ProcessStartInfo("dotnet", $"\"{runner}\"") { RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true };
            start.Environment["CALLERIX_API"] = Environment.GetEnvironmentVariable("CALLERIX_API");
            start.Environment["CALLERIX_DATA"] = dataFolder;
            using (var process = Process.Start(start))
            {
                process.ErrorDataReceived += (sender, e) => { };
                process.BeginErrorReadLine();
                process.StandardInput.Write(string.Join("\n", commands) + "\nexit\n");
                process.StandardInput.Close();
                Output = process.StandardOutput.ReadToEnd();
                Assert.True(process.WaitForExit(120000), "the runner did not stop");
            }
            return Output;
        }

        /// <summary>
        /// The screen printed after the last command.
        /// </summary>
        public string LastScreen => Output.Substring(Output.LastIndexOf("\n> ", StringComparison.Ordinal) + 1);

        /// <summary>
        /// The top activity after the last command.
        /// </summary>
        public string Screen => Regex.Match(LastScreen, @"^== (\w+)", RegexOptions.Multiline) is var match && match.Success ? match.Groups[1].Value : Output;

        /// <summary>
        /// A value the app keeps in its settings (Plugin.Settings' file in the app data folder).
        /// </summary>
        public T Setting<T>(string name) => JsonConvert.DeserializeObject<T>(JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path.Combine(dataFolder, "settings.json")))[name]);
    }
}
