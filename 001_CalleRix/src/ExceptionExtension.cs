/*
 * Writes an exception to standard error, prefixed with the calling file, member and line, which
 * the compiler fills in at each call site.
 */
using System;
using System.Runtime.CompilerServices;

namespace CalleRix
{
    public static class ExceptionExtension
    {
        public static void LogException(this Exception ex, [CallerFilePath] string file = "", [CallerMemberName] string member = "", [CallerLineNumber] int line = 0)
        {
            Console.Error.WriteLine($"[CalleRix] {file} {member} {line}: {ex}");
        }
    }
}
