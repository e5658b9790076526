using System;

namespace Dorvimex.Core.Libraries
{
    /// <summary>
    /// Logger of the Dorvimex libraries. The game points the three delegates at its engine's log
    /// functions (Debug.Log, Debug.LogError, Debug.LogWarning); until then, or when a delegate is
    /// cleared, messages go to the console.
    /// </summary>
    public class DorvimexLogger
    {
        /// <summary>
        /// Log function signature.
        /// </summary>
        public delegate void LogMsg(object message);

        /// <summary>
        /// Any of the three may be left null; that kind of message then goes to the console, with
        /// an "Error: " or "Warning: " prefix and none for Log.
        /// </summary>
        public static LogMsg m_logger = null;
        public static LogMsg m_errorLogger = null;
        public static LogMsg m_warnLogger = null;

        /// <summary>
        /// Log a normal message.
        /// </summary>
        public static void Log(object message)
        {
            // The field is read once into a local, so clearing it between the null check and the
            // call cannot cause a NullReferenceException.
            LogMsg logger = m_logger;
            if (logger != null)
            {
                logger(message);
            }
            else
            {
                Console.WriteLine(message);
            }
        }

        /// <summary>
        /// Log an error message.
        /// </summary>
        public static void LogError(object message)
        {
            LogMsg logger = m_errorLogger;
            if (logger != null)
            {
                logger(message);
            }
            else
            {
                Console.WriteLine("Error: " + message);
            }
        }

        /// <summary>
        /// Log a warning message.
        /// </summary>
        public static void LogWarning(object message)
        {
            LogMsg logger = m_warnLogger;
            if (logger != null)
            {
                logger(message);
            }
            else
            {
                Console.WriteLine("Warning: " + message);
            }
        }
    }
}
