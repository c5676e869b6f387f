/*
 * Logging and assert helpers for Android. LogC, LogW and LogD pass their level to Log, which
 * filters by Level, adds the time, thread id and caller, and writes to the Android log under the
 * tag MOB. Assert passes its condition to Debug.Assert.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Android.Util;

namespace Common.Util
{
    public enum LogLevel
    {
        /// <summary>
        /// The values are single bits (1, 2 and 4), and Log compares them by shifting right by
        /// Level's numeric value.
        /// </summary>
        Debug = 1 << 0,
        Warning = 1 << 1,
        Critical = 1 << 2,
    }

    public static class D
    {
        /// <summary>
        /// Show informatio about class name and line number
        /// </summary>
        public static bool NeedClassInfo = true;
        /// <summary>
        /// Null or duplication condition check.
        /// </summary>
        /// <param name="condition"></param>
        public static void Assert(bool condition)
        {
            Debug.Assert(condition);
        }

        /// <summary>
        /// Show critical log message
        /// </summary>
        /// <param name="message">message</param>
        public static void LogC(string message, params object[] args)
        {
            D.Log(LogLevel.Critical, message, args);
        }

        /// <summary>
        /// Show warning log message
        /// </summary>
        /// <param name="message">message</param>
        public static void LogW(string message, params object[] args)
        {
            D.Log(LogLevel.Warning, message, args);
        }

        /// <summary>
        /// Show debug log message
        /// </summary>
        /// <param name="message">message</param>
        public static void LogD(string message, params object[] args)
        {
            D.Log(LogLevel.Debug, message, args);
        }

        /// <summary>
        /// With the default of Warning, Debug messages are dropped and Warning and Critical
        /// messages are kept.
        /// </summary>
        public static LogLevel Level = LogLevel.Warning;

        private static void Log(LogLevel level, string message, params object[] args)
        {
            // Example with Level Warning (2): Debug gives 1>>2 = 0 and is not equal, so it is
            // dropped. Warning gives 2>>2 = 0 but is equal, so it is kept. Critical gives 4>>2 =
            // 1, so it is kept.
            if (((int) level >> (int) D.Level) > 0 || (level == D.Level))
            {
                string currentDate = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.ffff", CultureInfo.InvariantCulture);
                string msg = String.Format("{0} [{1}] {2}: ", currentDate, Thread.CurrentThread.ManagedThreadId, GetInvoker());
                // args are passed only when present, so the formatting overload is chosen only in
                // that case.
                if (args.Length > 0)
                {
                    Android.Util.Log.WriteLine (ConvertLogLevel (level), "MOB", msg + message, args);
                }
                else
                {
                    Android.Util.Log.WriteLine (ConvertLogLevel (level), "MOB", msg + message);
                }
            }
        }


        private static string GetInvoker()
        {
            if (NeedClassInfo)
            {
                // Frame 3 skips GetInvoker, Log and the LogC, LogW or LogD wrapper, so it names
                // the code that called the wrapper. The line number is 0 when no symbol
                // information is available.
                StackFrame stackFrame = new StackFrame(3, true);
                global::System.Reflection.MethodBase method = stackFrame.GetMethod();
                return String.Format("[{0}.{1}({2})]", method.DeclaringType.FullName, method.Name, stackFrame.GetFileLineNumber());
            }
            return String.Empty;
        }

        /// <summary>
        /// Any value other than the three levels maps to Verbose.
        /// </summary>
        private static LogPriority ConvertLogLevel (LogLevel logLevel)
        {
            switch (logLevel) {
            case LogLevel.Critical:
                return LogPriority.Error;
            case LogLevel.Warning:
                return LogPriority.Warn;
            case LogLevel.Debug:
                return LogPriority.Debug;
            default:
                return LogPriority.Verbose;
            }
        }
    }
}
