using System;
using System.IO;
using System.Runtime.CompilerServices;

namespace CalleRix.Tests
{
    static class TestEnvironment
    {
        /// <summary>
        /// The app data folder (SQLite file, settings) of the test run: a fresh temporary folder.
        /// </summary>
        [ModuleInitializer]
        internal static void Initialize()
        {
            // Runs before any test, so each run starts without data left by an earlier one.
            Environment.SetEnvironmentVariable("CALLERIX_DATA", Path.Combine(Path.GetTempPath(), "callerix-tests-" + Guid.NewGuid().ToString("N")));
        }
    }
}
