using System;
using System.Globalization;

namespace Dorvimex.Core
{
    /// <summary>
    /// The game's clock. After login it follows the server's clock: the difference between the
    /// server time given at login and the local clock is kept and added to the local time.
    /// Before login it is the local time. The local clock is the system time at the first use plus the
    /// time the player has run since (Time.realtimeSinceStartup).
    /// </summary>
    public static class TimeControl
    {
        /// <summary>
        /// Server time minus local time, in ticks; it stays 0 until SetServerDatetime is called.
        /// Interlocked keeps the 64-bit read and write whole on 32-bit platforms.
        /// </summary>
        private static long s_serverOffsetTicks = 0;
        /// <summary>
        /// Fixed at first use of the class, so later changes to the system clock do not move
        /// LocalNow.
        /// </summary>
        private static readonly DateTime s_localStart = DateTime.Now.AddSeconds(-UnityEngine.Time.realtimeSinceStartup);

        /// <summary>
        /// Now, on the server's clock (the local clock before login).
        /// </summary>
        public static DateTime GetNowTime()
        {
            return LocalNow().AddTicks(System.Threading.Interlocked.Read(ref s_serverOffsetTicks));
        }

        /// <summary>
        /// Takes the server's current time (sent with the login response).
        /// </summary>
        public static void SetServerDatetime(DateTime serverNow)
        {
            // Example: the server says 12:00:30 while LocalNow is 12:00:00, giving an offset of
            // +30 s that is added to every later GetNowTime.
            long offset = (serverNow - LocalNow()).Ticks;
            System.Threading.Interlocked.Exchange(ref s_serverOffsetTicks, offset);
        }

        private static DateTime LocalNow()
        {
            return s_localStart.AddSeconds(UnityEngine.Time.realtimeSinceStartup);
        }

        /// <summary>
        /// The two largest units of a duration: "2d 5h", "5h 20m", "20m 8s", "8s".
        /// With enableFinishTimeCornerText (a running countdown) the seconds are rounded up, so the text
        /// reaches "0s" only when the time is over; otherwise they are cut.
        /// </summary>
        public static string GetTimeFormatShort(TimeSpan span, bool enableFinishTimeCornerText = false)
        {
            // Example: 93784 s is 1 day, 2 h, 3 min and 4 s, shown as "1d 2h"; GetTimeFormatLong
            // gives "1d 2h 3m 4s".
            long total = TotalSeconds(span, enableFinishTimeCornerText);
            long days = total / 86400;
            long hours = (total / 3600) % 24;
            long minutes = (total / 60) % 60;
            long seconds = total % 60;

            if (days > 0)
            {
                return string.Format("{0}d {1}h", days, hours);
            }
            if (hours > 0)
            {
                return string.Format("{0}h {1}m", hours, minutes);
            }
            if (minutes > 0)
            {
                return string.Format("{0}m {1}s", minutes, seconds);
            }
            return string.Format("{0}s", seconds);
        }

        /// <summary>
        /// Every unit from the largest one down to the seconds: "1d 2h 0m 5s", "3h 0m 0s", "45s".
        /// enableFinishTimeCornerText rounds the seconds as in GetTimeFormatShort.
        /// </summary>
        public static string GetTimeFormatLong(TimeSpan span, bool enableFinishTimeCornerText = false)
        {
            long total = TotalSeconds(span, enableFinishTimeCornerText);
            long days = total / 86400;
            long hours = (total / 3600) % 24;
            long minutes = (total / 60) % 60;
            long seconds = total % 60;

            if (days > 0)
            {
                return string.Format("{0}d {1}h {2}m {3}s", days, hours, minutes, seconds);
            }
            if (hours > 0)
            {
                return string.Format("{0}h {1}m {2}s", hours, minutes, seconds);
            }
            if (minutes > 0)
            {
                return string.Format("{0}m {1}s", minutes, seconds);
            }
            return string.Format("{0}s", seconds);
        }

        /// <summary>
        /// A clock display with leading zeros: "05:09", or "1:05:09" from one hour on.
        /// </summary>
        public static string GetTimeFormat0(TimeSpan span)
        {
            long total = TotalSeconds(span, false);
            long hours = total / 3600;
            long minutes = (total / 60) % 60;
            long seconds = total % 60;

            // Hours do not wrap at 24: 90000 s gives "25:00:00".
            if (hours > 0)
            {
                return string.Format(CultureInfo.InvariantCulture, "{0}:{1:00}:{2:00}", hours, minutes, seconds);
            }
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}", minutes, seconds);
        }

        private static long TotalSeconds(TimeSpan span, bool roundUp)
        {
            // Zero and negative spans show as 0 seconds.
            if (span <= TimeSpan.Zero)
            {
                return 0;
            }

            long seconds = span.Ticks / TimeSpan.TicksPerSecond;
            // With rounding up, 4.2 s gives 5 and 4.0 s gives 4; without it, 4.2 s gives 4.
            if (roundUp && span.Ticks % TimeSpan.TicksPerSecond != 0)
            {
                seconds++;
            }
            return seconds;
        }
    }
}
