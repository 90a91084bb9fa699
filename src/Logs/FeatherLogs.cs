/*
 * Routes Feather's log calls to one shared logger, built on first access from the level and
 * importance in FeatherSettings. Each method forwards its arguments unchanged, and importance
 * defaults to Regular.
 */
using System;
using Mosaic.Feather.Runtime.Settings;
using Mosaic.Logs.Runtime;
using Mosaic.Logs.Runtime.Abstractions;

namespace Mosaic.Feather.Runtime.Logs
{
    public static class FeatherLogs
    {
        public static ILogger Logger { get; }

        /// <summary>
        /// Reading FeatherSettings here runs its static constructor, which loads the settings
        /// asset, so the first log call depends on that asset loading.
        /// </summary>
        static FeatherLogs()
        {
            Logger = new Logger(FeatherSettings.LogLevel, FeatherSettings.LogImportance);
        }

        public static void LogInfo(string message, LogImportance importance = LogImportance.Regular)
        {
            Logger.LogInfo(message, importance);
        }

        /// <summary>
        /// Because the optional importance comes before params, a call with only a message picks
        /// the overload without args, and passing format arguments positionally needs an explicit
        /// importance.
        /// </summary>
        public static void LogInfo(string message, LogImportance importance = LogImportance.Regular, params object[] args)
        {
           Logger.LogInfo(message, importance, args);
        }

        public static void LogWarning(string message, LogImportance importance = LogImportance.Regular)
        {
            Logger.LogWarning(message, importance);
        }

        public static void LogWarning(string message, LogImportance importance = LogImportance.Regular, params object[] args)
        {
            Logger.LogWarning(message, importance, args);
        }

        public static void LogError(string message, LogImportance importance = LogImportance.Regular)
        {
            Logger.LogError(message, importance);
        }

        public static void LogError(string message, LogImportance importance = LogImportance.Regular, params object[] args)
        {
            Logger.LogError(message, importance, args);
        }

        public static void LogException(Exception exception, LogImportance importance = LogImportance.Regular)
        {
            Logger.LogException(exception, importance);
        }

        /// <summary>
        /// Passes the UnityEngine.Object along as context for the exception.
        /// </summary>
        public static void LogException(Exception exception, UnityEngine.Object obj, LogImportance importance = LogImportance.Regular)
        {
            Logger.LogException(exception, obj, importance);
        }
    }
}
