/*
 * Prints an error message and beeps, but only in DEBUG builds with a debugger attached.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace prepDATA20.Utility
{
    internal static class DebugHelper
    {
        [Conditional("DEBUG")]
        public static void ShowError(string message)
        {
            if (Debugger.IsAttached)
            {
                Console.WriteLine("Error: " + message);
                // A separate thread keeps the 200 ms beep from blocking the caller.
                new Thread(() =>
                {
                    Console.Beep(3000, 200);
                }).Start();
            }
        }
    }
}
