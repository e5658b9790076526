/*
 * Exception that records the runtime type name of the display action that failed, or "NULL" when
 * none is given, plus a reason string. Message and ToString both render these two values as one
 * formatted line.
 */
using System;

namespace FenleLin
{
    public class DAExecuteExcetion : Exception
    {
        public string cmdType = string.Empty;
        public string reason = string.Empty;

        public DAExecuteExcetion(DisplayActionBase cmd, string reason)
        {
            cmdType = "NULL";
            if (cmd != null)
            {
                cmdType = cmd.GetType().ToString();
            }
            this.reason = reason;
        }

        public override string Message
        {
            get
            {
                return String.Format("DAExecuteExcetion at cmd={0},reason={1}", cmdType, reason);
            }
        }

        public override string ToString()
        {
            return this.Message;
        }
    }
}
