// Stand-in for Mosaic.Logs, the maker's logging package, which can't be had here: a small working
// logger with what FeatherLogs and FeatherSettingsConfig use. It writes to standard output.
using System;
using Mosaic.Logs.Runtime.Abstractions;

namespace Mosaic.Logs.Runtime.Abstractions
{
    public enum LogLevel { Info, Warning, Error }

    /// <summary>
    /// From least to most important.
    /// </summary>
    public enum LogImportance { Informative, Low, Regular, High }

    public interface IHasLogLevelAndImportance
    {
        LogLevel LogLevel { get; }
        LogImportance LogImportance { get; }
    }

    public interface ILogger
    {
        void LogInfo(string message, LogImportance importance, params object[] args);
        void LogWarning(string message, LogImportance importance, params object[] args);
        void LogError(string message, LogImportance importance, params object[] args);
        void LogException(Exception exception, LogImportance importance);
        void LogException(Exception exception, UnityEngine.Object obj, LogImportance importance);
    }
}

namespace Mosaic.Logs.Runtime
{
    /// <summary>
    /// Writes a message only when its level and its importance are at or above the logger's.
    /// </summary>
    public class Logger : ILogger
    {
        private readonly LogLevel _logLevel;
        private readonly LogImportance _logImportance;

        public Logger(LogLevel logLevel, LogImportance logImportance)
        {
            _logLevel = logLevel;
            _logImportance = logImportance;
        }

        public void LogInfo(string message, LogImportance importance, params object[] args) => Write(LogLevel.Info, importance, message, args);
        public void LogWarning(string message, LogImportance importance, params object[] args) => Write(LogLevel.Warning, importance, message, args);
        public void LogError(string message, LogImportance importance, params object[] args) => Write(LogLevel.Error, importance, message, args);
        public void LogException(Exception exception, LogImportance importance) => Write(LogLevel.Error, importance, exception.ToString(), null);

        public void LogException(Exception exception, UnityEngine.Object obj, LogImportance importance) =>
            Write(LogLevel.Error, importance, obj is null ? exception.ToString() : $"{obj.name}: {exception}", null);

        private void Write(LogLevel level, LogImportance importance, string message, object[] args)
        {
            if (level < _logLevel || importance < _logImportance)
                return;

            Console.WriteLine($"[{level}] " + (args is { Length: > 0 } ? string.Format(message, args) : message));
        }
    }
}
