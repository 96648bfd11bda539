// Stand-in for UnityEngine.Application: data folders, play state, quitting, frame rate and log stack-trace settings.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        /// <summary>
        /// Only exceptions start with ScriptOnly here, while in Unity every log type defaults to
        /// ScriptOnly, so other logs carry no stack trace until it is set.
        /// </summary>
        static readonly Dictionary<LogType, StackTraceLogType> stackTraceTypes = new Dictionary<LogType, StackTraceLogType>
        {
            { LogType.Exception, StackTraceLogType.ScriptOnly }
        };

        public static event Action quitting;
        public static bool quitRequested { get; private set; }
        public static bool isPlaying => true;
        public static int targetFrameRate { get; set; } = -1;

        public static string dataPath => Path.Combine(AppContext.BaseDirectory, "data");

        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("VALDANO_PERSISTENT_PATH") ?? Path.Combine(AppContext.BaseDirectory, "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void Quit()
        {
            quitRequested = true;
            quitting?.Invoke();
        }

        public static void SetStackTraceLogType(LogType logType, StackTraceLogType stackTraceType) => stackTraceTypes[logType] = stackTraceType;

        public static StackTraceLogType GetStackTraceLogType(LogType logType) =>
            stackTraceTypes.TryGetValue(logType, out var t) ? t : StackTraceLogType.None;
    }
}
