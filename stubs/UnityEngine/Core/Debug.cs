// Stand-in for UnityEngine.Debug: every log is one line on standard output.
using System;

namespace UnityEngine
{
    public static class Debug
    {
        static void Write(string prefix, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.Out.WriteLine(prefix + text.Replace("\r\n", "\\n").Replace("\n", "\\n"));
        }

        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogWarningFormat(string format, params object[] args) { Write("Warning: ", string.Format(format, args)); }
        public static void LogError(object message) { Write("Error: ", message); }

        // As Unity prints an exception: its type and message, then where it was thrown, on one line: the frames down to the
        // first one outside the .NET library.
        public static void LogException(Exception exception, Object context)
        {
            string at = "";
            if (exception.StackTrace != null)
            {
                var frames = new System.Collections.Generic.List<string>();
                foreach (string line in exception.StackTrace.Split('\n'))
                {
                    frames.Add(line.Trim());
                    if (!line.Trim().StartsWith("at System.")) break;
                }
                at = " (" + string.Join(" <- ", frames) + ")";
            }
            Write("Exception: ", exception.GetType().Name + ": " + exception.Message + at);
        }
    }
}
