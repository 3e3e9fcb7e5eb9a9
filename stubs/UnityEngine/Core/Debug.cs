/*
 * Stands in for UnityEngine.Debug: each log call prints one line to standard output.
 */
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }

        /// <summary>
        /// The exception's type and message, and the place it was thrown from, on one line.
        /// </summary>
        public static void LogException(Exception exception)
        {
            string where = "";
            if (exception.StackTrace != null)
            {
                where = " " + exception.StackTrace.Split('\n')[0].Trim();
            }
            Console.WriteLine("Exception: " + exception.GetType().Name + ": " + exception.Message + where);
        }
    }
}
