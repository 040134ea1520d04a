using System;

namespace CalleRix
{
    public static class ExceptionExtension
    {
        public static void LogException(this Exception ex)
        {
            Console.Error.WriteLine($"[CalleRix] {ex}");
        }
    }
}
