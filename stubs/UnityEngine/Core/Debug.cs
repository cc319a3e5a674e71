// Stands in for UnityEngine.Debug: messages go to the console, warnings and errors to standard error.
using System;

namespace UnityEngine
{
    /// <summary>Logging.</summary>
    public static class Debug
    {
        #region Logging
        public static void Log(object message)
        {
            Console.WriteLine(Text(message));
        }

        public static void LogWarning(object message)
        {
            // Unity adds no "Warning: " text; it marks the log type instead.
            Console.Error.WriteLine("Warning: " + Text(message));
        }

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + Text(message));
        }

        public static void LogException(Exception exception)
        {
            Console.Error.WriteLine("Exception: " + exception);
        }

        private static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }
        #endregion
    }
}
