// Stand-in for UnityEngine.Debug logging: prints to stdout (warnings, errors and exceptions prefixed) and raises Debug.onLog.
using System;
using System.Diagnostics;

namespace UnityEngine
{
    /// <summary>
    /// Assert is missing, so Warning, Log and Exception take the values 1, 2 and 3 here instead of
    /// Unity's 2, 3 and 4.
    /// </summary>
    public enum LogType
    {
        Error,
        Warning,
        Log,
        Exception
    }

    public enum StackTraceLogType
    {
        None,
        ScriptOnly
    }

    public static class Debug
    {
        public static event Action<LogType, string> onLog;

        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);

        static void Write(LogType type, object message)
        {
            var trace = Application.GetStackTraceLogType(type);
            var text = message is Exception e
                ? (trace == StackTraceLogType.None ? e.GetType().Name + ": " + e.Message : e.ToString())
                : message?.ToString() ?? "Null";
            var prefix = type switch
            {
                LogType.Log => "",
                LogType.Warning => "[WARNING] ",
                LogType.Exception => "[EXCEPTION] ",
                _ => "[ERROR] "
            };
            var stack = trace != StackTraceLogType.None && !(message is Exception) ? Environment.NewLine + new StackTrace(2, true).ToString().TrimEnd() : "";
            Console.WriteLine(prefix + text + stack);
            onLog?.Invoke(type, text);
        }
    }
}
