/*
 * Writes a formatted message and its arguments as one console line.
 */
using System;

namespace MachineManager.Helpers
{
    public static class Log
    {
        public static void WL(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }
    }
}
